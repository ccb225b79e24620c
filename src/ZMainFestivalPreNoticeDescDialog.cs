/*
 * Description dialog for a festival pre-notice, filled by its caller with localized text and a
 * header image loaded from a resource path.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainFestivalPreNoticeDescDialog : FennoDorDialogBase
{
    public Text TextDescription;
    public Image ImageHeader;

    public void SetDescription(string description)
    {
        ZLocalizeLabel.SetText(TextDescription, description);
    }

    public void SetImage(string imagePath)
    { 
        ImageHeader.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(imagePath);
    }
}
