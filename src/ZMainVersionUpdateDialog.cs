/*
 * Update prompt: one handler opens the configured update URL, and the other plays the close
 * animation and destroys the dialog when it ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainVersionUpdateDialog : ZComponentBase
{
    public AnimationClip animClose;

    public void OnUpdate()
    {
        Application.OpenURL(FennoDorConfig.ShopUpdateUrl);
    }

    public void OnClose()
    {
        PlayAnimation(animClose.name, () =>
        {
            GameObject.Destroy(gameObject);
        });
    }
}
