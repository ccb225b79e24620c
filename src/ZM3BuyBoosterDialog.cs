/*
 * Offers a booster bundle for gems. Init stores the booster id and a result callback, then fills
 * the UI from the booster table. Buying sends a gem check-and-cost event; on success it adds the
 * boosters, reports success with the gem cost, and pops the dialog. Closing reports failure with
 * zero cost. The callback fires at most once.
 */
using System;
using TaldaVel;
using UnityEngine;
using UnityEngine.UI;

public class ZM3BuyBoosterDialog : FennoDorDialogBase
{
    public Text title;
    public Text boosterNum;
    public Text price;
    public Image icon;
    public Text desc;

    protected string _id;
    /// <summary>
    /// Receives whether the purchase succeeded and how many gems it cost.
    /// </summary>
    protected Action<bool, int> _callback;

    public void Init(string id, Action<bool, int> callback)
    {
        _id = id;
        _callback = callback;
        InitUI();
    }

    protected virtual void InitUI()
    {
        ZTableBooster.Entry booster = ZTableManager.Instance.GetBoosterByID(_id);
        if (booster == null)
        {
            return;
        }
        // Shows the bundle size with an x prefix, for example x3.
        boosterNum.text = string.Concat("x", booster.BuyNum);
        price.text = booster.BuyPrice.ToString();
        ZLocalizeLabel.SetText(desc, booster.Desc);
        ZLocalizeLabel.SetText(title, booster.Title);
        if (!string.IsNullOrEmpty(booster.ResourcePck))
        {
            icon.overrideSprite = ZResourceManager.Instance.CreateSync<Sprite>(booster.ResourcePck);
        }
    }

    public void OnBuy()
    {
        ZTableBooster.Entry booster = ZTableManager.Instance.GetBoosterByID(_id);
        if (booster == null)
        {
            return;
        }
        BuyBooster(booster.BuyNum, booster.BuyPrice);
    }

    protected void BuyBooster(int buyNum, int gemCost)
    {
        // Count and dialog changes happen only inside the callback, after the gem check succeeds;
        // on failure the dialog stays open and nothing is reported.
        GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, gemCost, ((success) =>
        {
            if (!success)
            {
                return;
            }
            ZM3UserData m3data = FennoDorRuntime.Instance.userData.m3UserData;
            m3data.AddBoosterCount(_id, buyNum);
            FinishBuy(true, gemCost);
            Singleton<ZUIManager>.Instance.PopDialog(this);
        }), _id));
    }

    public override void OnClose()
    {
        base.OnClose();
        // Reports failure with zero cost; if the callback already fired for a success, it has been
        // cleared and nothing more is sent.
        FinishBuy(false, 0);
    }

    protected void FinishBuy(bool success, int costGem)
    {
        if(_callback != null)
        {
            _callback(success, costGem);
            // Clearing the callback makes any later FinishBuy call a no-op.
            _callback = null;
        }
    }
}
