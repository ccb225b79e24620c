/*
 * Mirrors the mail count from MailCount events: a count of zero hides the number's root object,
 * and any other count shows it with the count as its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMailCountLabel : ZComponentBase
{
    public Text numLabel;
    public GameObject numRoot;

    // Use this for initialization
    void Start()
    {
        var ec = GetEventComp();
        ec.Listen<GameEvents.MailCount>(evt =>
        {
            if(evt.count == 0)
            {
                // hide the number label
                numRoot.SetActive(false);
            }
            else
            {
                numRoot.SetActive(true);
                numLabel.text = evt.count.ToString();
            }
        });
    }
}
