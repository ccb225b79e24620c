/*
 * Shows a new-feature entry's icon, title and description and plays a sound on Init. Close
 * requests are ignored until the appear animation has finished. After that, closing sends
 * NewFeatureShown with the entry before the base close runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainNewFeatureDialog : FennoDorDialogBase
{
    public Image iconImage;
    public Text titleLabel;
    public Text descLabel;

    ZTableNewFeature.Entry _entry;
    bool _appearFinished;

    public void Init(ZTableNewFeature.Entry entry)
    {
        _entry = entry;

        iconImage.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.FeatureIcon);
        ZLocalizeLabel.SetText(titleLabel, entry.FeatureTitle);
        ZLocalizeLabel.SetText(descLabel, entry.FeatureDesc);
        GetEventComp().Send(GameEvents.PlaySound.Create("ui_new_feature"));
    }

    public override void OnClose()
    {
        if (!_appearFinished)
        {
            // appearing animation not finished yet
            return;
        }

        // The entry stored in Init goes out before the base close, so listeners receive it while
        // the dialog is still open.
        GetEventComp().Send(GameEvents.NewFeatureShown.Create(_entry));
        base.OnClose();
    }

    protected override void OnAppearFinished()
    {
        base.OnAppearFinished();
        _appearFinished = true;
    }
}
