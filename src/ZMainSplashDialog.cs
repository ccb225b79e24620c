/*
 * Runs the splash screen. It limits autorotation to landscape, picks a starting orientation, and
 * keeps its root object across the scene change. It fades the logo in, starts loading the Main
 * scene after two seconds, then fades logo and background out and destroys the root.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ZMainSplashDialog : MonoBehaviour
{
    public Image logo;
    public Image bg;
    public GameObject rootObj;

    void Start()
    {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;

        if (Application.platform == RuntimePlatform.Android)
        {
			var acc = Input.acceleration;
			// On Android the landscape side comes from the sign of the accelerometer's y; other
			// platforms use AutoRotation, which the flags above limit to landscape.
			if (acc.y > 0)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }
            else
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
        }
        else
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
        }

        Debug.LogFormat("acceler: {0}", Input.acceleration.ToString());

        // Keeps the splash on screen over Main while it loads and until the fade-out ends.
        GameObject.DontDestroyOnLoad(rootObj);

        logo.color = new Color(1, 1, 1, 0);
        StartCoroutine(LoadAsyncScene());
    }

    IEnumerator LoadAsyncScene()
    {
        logo.DOFade(1.0f, 0.5f).SetDelay(0.3f).SetEase(Ease.OutSine);
        // The 2 s wait covers the 0.3 s delay plus the 0.5 s fade-in, so the logo stays fully
        // shown for 1.2 s before loading starts.
        yield return new WaitForSeconds(2);

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("Main");

        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        logo.DOFade(0, 0.5f).SetEase(Ease.OutSine);
        bg.DOFade(0, 0.5f).SetEase(Ease.OutSine);
        yield return new WaitForSeconds(0.5f);
        Object.Destroy(rootObj);
    }
}
