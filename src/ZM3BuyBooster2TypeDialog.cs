/*
 * Buy dialog variant that adds a single-unit purchase next to the base bundle offer. It shows the
 * one-unit price and the cost of buying the bundle's count one by one.
 */
using TaldaVel;
using UnityEngine;
using UnityEngine.UI;

public class ZM3BuyBooster2TypeDialog : ZM3BuyBoosterDialog
{
    public Image oneImage;
    public Text onePrice;
    public Text originalPrice;

    protected override void InitUI()
    {
        base.InitUI();

        ZTableBooster.Entry booster = ZTableManager.Instance.GetBoosterByID(_id);
        if(booster == null)
        {
            return;
        }
        onePrice.text = booster.BuyPriceS.ToString();
        // Example: a single price of 30 and a bundle of 3 shows 90.
        originalPrice.text = (booster.BuyPriceS * booster.BuyNum).ToString();
        if(!string.IsNullOrEmpty(booster.Resource))
        {
            oneImage.overrideSprite = ZResourceManager.Instance.CreateSync<Sprite>(booster.Resource);
        }
    }

    public void OnBuyOne()
    {
        ZTableBooster.Entry booster = ZTableManager.Instance.GetBoosterByID(_id);
        if (booster == null)
        {
            return;
        }
        // Buys exactly one unit at the single price, through the same gem check and callback path
        // as the bundle.
        BuyBooster(1, booster.BuyPriceS);
    }
}
