using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog shown when the player lacks coins; it re-sends the blocked request once a coin top-up,
/// or the coins that Buy gets for gems, cover the amount needed.
/// </summary>
public class ZMainNoCoinDialog : FennoDorDialogBase
{
    public Text txtCoin;
    public Text txtGem;
    public Color clrCurrent = Color.red;

    private const int COINS_PER_GEM = 10;

    private FennoDorEvent _requestEvent;
    private long _costGem;
    private ZEventListener _elistener;
    private long _need;

    public void Init(long current, long need, FennoDorEvent request)
    {
        // The listener handle is kept so OnClose can remove it; without that, coin events would
        // keep reaching a closed dialog.
        _elistener = GetEventComp().Listen<GameEvents.UserAddItem>(UserAddItem);
        _need = need;
        _requestEvent = request;
        Refresh(current, need);
    }

    public void BtnBuy_OnClick()
    {
        var userData = FennoDorRuntime.Instance.userData;
        // When gems fall short of _costGem it opens the shop on the "no_gem" slot; otherwise the
        // gems buy the missing coins and the stored request is sent again.
        if (userData.GetGems() < _costGem)
        {
            var dlg = ZUIManager.Instance.PushDialog("Main_Shop_Dialog") as ZMainShopDialog;
            dlg.SetSlot("no_gem");
        }
        else
        {
            GetEventComp().Send(GameEvents.Gem2Coin.Create(userData.GetCoins() + _costGem * COINS_PER_GEM, userData.GetGems() - _costGem));
            Trigger();
        }
    }
    private void UserAddItem(GameEvents.UserAddItem e)
    {
        if (e.itemType == ZUserData.ItemType.COIN)
        {
            // Newer listeners run first, so the grant is not in the coins held yet.
            long current = FennoDorRuntime.Instance.userData.GetCoins() + e.count;
            long remain = Refresh(current, _need);
            // Only a stored request is re-sent here, so a dialog opened without one stays open
            // after a coin top-up.
            if (remain <= 0 && _requestEvent != null)
            {
                Trigger();
            }
        }
    }
    /// <summary>
    /// Shows the coins held against those needed and the gems that buy the shortfall, at
    /// COINS_PER_GEM coins a gem rounded up; returns the coins still missing.
    /// </summary>
    private long Refresh(long current, long need)
    {
        long remain = need - current;
        _costGem = (remain + COINS_PER_GEM - 1) / COINS_PER_GEM;
        txtCoin.text = GameUtils.ColorText(current.ToString(), clrCurrent) + "/" + need;
        txtGem.text = _costGem.ToString();
        return remain;
    }
    public override void OnClose()
    {
        base.OnClose();
        GetEventComp().RemoveListener(_elistener);
    }
    /// <summary>
    /// Sends the stored request if there is one, else a Gem2Coin event built from the current coin
    /// and gem totals.
    /// </summary>
    private void Trigger()
    {
        var userData = FennoDorRuntime.Instance.userData;
        if (_requestEvent != null)
        {
            GetEventComp().Send(_requestEvent);
        }
        else
        {
            GetEventComp().Send(GameEvents.Gem2Coin.Create(userData.GetCoins(), userData.GetGems()));
        }
    }
}
