/*
 * Shows one shop pack. Init stores the entry, parent dialog and slot, then InitUI sets the badges,
 * titles, gem count, booster rows, icon and price. It also picks the beginner or normal layout
 * from the entry type. For packs with a time limit, Update recomputes the remaining time every
 * frame, and the label changes only when that value changes. OnBuy sends a buy event and sets the
 * purchase flag on the parent when it is the main shop dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZShopPackItem : ZComponentBase {

public Text title;

public Text title2;

public Text txtGem;

public Text txtTime;

public GameObject boosterItem;

public Image icon;

public Text txtPrice;

public GameObject beginnerObj;

public GameObject normalObj;

// 显示item的类型标志
public GameObject markHot;
public GameObject markBest;

protected ZTableIapStore.Entry _entry;

private int _packActiveTime;

/// <summary>
/// Starts at -1 because remainTime is clamped to zero or more, so the first Update always writes
/// the label.
/// </summary>
private int _lastRemainTime = -1;
private FennoDorDialogBase _parent;
private string _slot;

public virtual void Init (ZTableIapStore.Entry entry, FennoDorDialogBase parent, string slot)
{
	_entry = entry;
    _parent = parent;
	_slot = slot;
	InitUI(entry);
}

private void InitUI(ZTableIapStore.Entry entry)
{
    if (markHot != null)
    {
        markHot.SetActive(entry.MarkType == 1);
    }

    if (markBest != null)
    {
        markBest.SetActive(entry.MarkType == 2);
    }

    if (title != null)
	    ZLocalizeLabel.SetText(title, entry.Title);
    if (title2 != null)
	    ZLocalizeLabel.SetText(title2, entry.Title);
	txtGem.text = entry.GemNum.ToString();

	if ( txtTime != null)
	{
		if (entry.LimitdTime > 0){
			txtTime.gameObject.SetActive(true);
			
			// Set only for packs with a time limit and a txtTime label; otherwise it stays 0 and
			// Update skips the countdown.
			_packActiveTime = Singleton<FennoDorRuntime>.Instance.userData.iapData.GetProductActiveTime(entry.Id);
		}
		else {
			txtTime.gameObject.SetActive(false);
		}
	}

	InitItems();

	if (!string.IsNullOrEmpty(entry.IconRes) && icon != null)
	{
		icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.IconRes);
	}

	// Only the entry type "beginner" shows beginnerObj; every other type shows normalObj.
	bool beg = (entry.Type == "beginner");
	if (beginnerObj != null) {
		beginnerObj.SetActive (beg);
    }
	if (normalObj != null) {
		normalObj.SetActive (!beg);
	}

    UpdatePrice();
}

protected virtual void UpdatePrice()
{
    // init price
    if (Singleton<ZIAP>.Instance.Initialized)
    {
        txtPrice.text = Singleton<ZIAP>.Instance.GetLocalizedDisplayPriceWithStoreSpecificID(_entry.GetPlatformIdentifier());
    }
    else
    {
        txtPrice.text = "$" + _entry.PurchaseDollar;
    }
}

void Update ()
{
	// An activation time of zero or below means there is no countdown to run.
	if (_packActiveTime <= 0)
		return;

	// remain = LimitdTime - now + activation time. With a limit of 3600, activation at 1000 and
	// now 4000 this gives 600, and past the deadline it is clamped to 0 and shown as "00:00".
	int remainTime = _entry.LimitdTime - ZTimeUtils.GetLocalStableTime() + _packActiveTime;
	if (remainTime < 0 )
		remainTime = 0;

	if (remainTime != _lastRemainTime) {
        if (remainTime > 0)
        {
            if (txtTime != null)
		        txtTime.text = GameUtils.DurationToHMS (remainTime);
        }
        else
        {
            if (txtTime != null)
		        txtTime.text = "00:00";
	    }
		_lastRemainTime = remainTime;
	}
}

private void InitItems()
{
	boosterItem.SetActive(false);
	_entry.ForAllBoosters((name, count) =>
	{
		if (count > 0)
		{
			AddItem(name, count);
		}
	});
}

private void AddItem (string itemId, int count)
{
	var go = GameObject.Instantiate (boosterItem, boosterItem.transform.parent, false);
    go.SetActive(true);
	var text = go.transform.Find ("Text").GetComponent<Text>();
    if (itemId == "unlimited_energy")
    {
        // 09-04 5h 2个人读法不一样 一个可以读HOUR 一个读HOURS  u3d不支持多语言词条 变通为5小时
        int hour = count / 3600;
        ZLocalizeLabel.SetText(text, "TID_CODE_HOUR", hour);
    }
    else
    {
	    text.text = "x"+count;
    }
	
    ZTableBooster.Entry boosterEntry = ZTableManager.Instance.GetBoosterByID(itemId);
    string iconRes = string.Empty;
    if (boosterEntry != null)
    {
        iconRes = boosterEntry.Resource;
    }
    else if (itemId == "unlimited_energy")
    {
        int unlimitedEnergyId =
            FennoDorTableTools.GetItemIdOfType(ZUserData.ItemType.UNLIMITED_ENERGY);
        iconRes = ZTableManager.Instance.GetItemByID(unlimitedEnergyId).Icon;
    }

	// When neither the booster table nor the item table gave an icon, the cloned template keeps
	// its own image.
	if (iconRes != string.Empty)
	{
		var sprite = go.transform.Find ("Image").GetComponent<Image> ();
		var asset = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(iconRes);
		if (asset != null)
		{
			sprite.overrideSprite = asset;
		}
	}
}

public void OnBuy ()
{
    GetEventComp().Send(GameEvents.IAP_BuyProduct.Create(_entry.Id, _slot));
    
    // The purchase flag is set only when the parent is a ZMainShopDialog.
    var dialog = _parent as ZMainShopDialog;
    if (dialog != null)
    {
        dialog.hasPurchaseAction = true;
    }
}
}
