/*
 * Entry widget in the festival pre-notice dialog: sets its image from a resource path, its
 * localized name, and a click action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZMainFestivalPreNoticeActivity : ZComponentBase
{
    public Image ImageActivity;
    public Button ButtonActivity;
    public Text TextActivity;

    public void SetActivityImage(string imagePath)
    {
        ImageActivity.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(imagePath);
    }

    public void SetActivityName(string activityName)
    {
        ZLocalizeLabel.SetText(TextActivity, activityName);
    }

    public void SetClickCallback(Action callback)
    {
        // Each call adds another listener, so calling this twice makes a click run both callbacks.
        ButtonActivity.onClick.AddListener(() =>
        {
            callback.Invoke();
        });
    }

}
