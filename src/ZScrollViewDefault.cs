/*
 * Snaps a ScrollRect on the same object to its top or bottom at startup. Movement is stopped in
 * both Awake and Start. Start sets the vertical normalized position, and a coroutine then keeps
 * reapplying it for several frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ZScrollViewDefault : MonoBehaviour {
    public enum Pos
    {
        TOP,
        BOTTOM,
    }

    public Pos defaultPos = Pos.TOP;

    void Awake()
    {
        ScrollRect scrollView = GetComponent<ScrollRect>();

        if(scrollView != null)
        {
            scrollView.StopMovement();
        }
    }

	// Use this for initialization
	void Start () {
        ScrollRect scrollView = GetComponent<ScrollRect>();

        if (scrollView != null)
        {
            scrollView.StopMovement();

            ResetScrollView(scrollView);

            StartCoroutine(ForceResetScrollView(scrollView));
        }
    }

    void ResetScrollView(ScrollRect scrollView)
    {
        switch (defaultPos)
        {
            case Pos.TOP:
                // In ScrollRect, a vertical normalized position of 1 is the top and 0 is the
                // bottom.
                scrollView.verticalNormalizedPosition = 1;
                break;
            case Pos.BOTTOM:
                scrollView.verticalNormalizedPosition = 0;
                break;
        }
    }

    IEnumerator ForceResetScrollView(ScrollRect scrollView)
    {
        // Ten passes in total. The first runs inside StartCoroutine during Start, and the rest run
        // on the following nine frames, overwriting any position change made meanwhile.
        for(int i = 0; i < 10; i ++)
        {
            ResetScrollView(scrollView);
            yield return 0;
        }
    }
}
