using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the picture of the weekly challenge progress that ZShareLogic rendered.
/// </summary>
public class ZMainWeeklyChallengeProgressDialog : FennoDorDialogBase
{
    public RawImage imgPicture;

    public void Init(RenderTexture picture)
    {
        if (imgPicture != null)
        {
            imgPicture.texture = picture;
        }
    }
}
