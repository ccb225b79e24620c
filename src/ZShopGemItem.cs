/*
 * Shows one gem pack in the shop with its hot or best badge, icon, gem count and price. Init must
 * run before the price is drawn, because UpdatePrice reads _entry. The price shows the store's
 * localized string for the platform identifier once IAP is initialized, and "$" plus the table's
 * dollar value before that. OnBuy sends a buy event and flags the parent shop dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using GameEvents;

public class ZShopGemItem : ZComponentBase
{
    public GameObject markHot;
    public GameObject markBest;
    
	public Image icon;

	public Text txtGem;
	
	public Text txtPrice;
	
    protected ZTableIapStore.Entry _entry;

    private FennoDorDialogBase _parent;

    private string _slot;


	public virtual void Init (ZTableIapStore.Entry entry, FennoDorDialogBase parent, string slot)
	{
        _entry = entry;
	    _parent = parent;
		_slot = slot;
        InitUI(entry);
	}

    void Start()
    {
        // This listener is added only when the store is not yet ready; it redraws the price once
        // initialization succeeds.
        if (!Singleton<ZIAP>.Instance.Initialized)
        {
            GetEventComp().Listen<GameEvents.IAP_InitSuccess>(
                (evt) =>
                {
                    UpdatePrice();
                }
            );
        }

        GetEventComp().Listen<GameEvents.IAP_PurchaseVerified>(
            (evt) =>
            {
            }
        );
    }

	private void InitUI (ZTableIapStore.Entry entry)
	{
        if (markHot != null)
        {
            // MarkType 1 shows the hot badge and 2 shows the best badge; any other value shows
            // neither.
            markHot.SetActive(entry.MarkType == 1);
        }

        if (markBest != null)
        {
            markBest.SetActive(entry.MarkType == 2);
        }

        var asset = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.IconRes);
        if (asset != null)
        {
            icon.overrideSprite = asset;
        }

        txtGem.text = entry.GemNum.ToString();
        UpdatePrice();
	}

    private void UpdatePrice()
    {
        if (Singleton<ZIAP>.Instance.Initialized)
        {
            // get localized price
            string price = Singleton<ZIAP>.Instance.GetLocalizedDisplayPriceWithStoreSpecificID(_entry.GetPlatformIdentifier());
            txtPrice.text = price;
        }
        else
        {
            txtPrice.text = "$" + _entry.PurchaseDollar;
        }
    }

    public void OnBuy ()
    {
        GetEventComp().Send(GameEvents.IAP_BuyProduct.Create(_entry.Id, _slot));

        // Only a ZMainShopDialog parent gets the purchase flag; any other parent is left
        // unchanged.
        var dialog = _parent as ZMainShopDialog;
        if (dialog != null)
        {
            dialog.hasPurchaseAction = true;
        }
    }
}
