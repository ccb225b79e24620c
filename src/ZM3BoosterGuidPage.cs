/*
 * Fills the booster guide panel with the booster's localized title, its usage text and its icon; a
 * null entry leaves the panel unchanged.
 */
using TaldaVel;
using UnityEngine;
using UnityEngine.UI;

public class ZM3BoosterGuidPage : ZComponentBase 
{
    public Text boosterName;
    public Text boosterDesc;
    public Image icon;

    public void Init(ZTableBooster.Entry entry)
    {
        if(entry != null)
        {
            ZLocalizeLabel.SetText(boosterName, entry.Title);
            ZLocalizeLabel.SetText(boosterDesc, entry.UseDesc);
            icon.overrideSprite = ZResourceManager.Instance.CreateSync<Sprite>(entry.Resource);
        }
    }
}
