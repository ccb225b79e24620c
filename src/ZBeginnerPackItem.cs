/*
 * Shows one limited-time in-app purchase pack and lets the player buy it. Init stores the store
 * table entry and purchase slot, then InitUI fills in the title, gem count, booster rows, icon,
 * bonus text and prices. It also marks the pack as bought when its purchase count is above zero.
 * Prices come from the store once IAP is initialized, and from the table's dollar value until
 * then; a listener redraws them when IAP initialization succeeds. A scheduled callback refreshes
 * the countdown once a second, and OnBuy sends a buy event carrying the entry id and the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZBeginnerPackItem : ZComponentBase {

public Text title;

public Text txtGem;

public Text txtTime;

public GameObject boosterItem;

public Image icon;

public Text txtPrice;

public Text txtOrgPrice;

public Text txtExtra;

public Button boughtButton;

public GameObject boughtRoot;

protected ZTableIapStore.Entry _entry;

private int _packActiveTime;
private string _slot;

/// <summary>
/// Starts at -1 because UpdateTime clamps its value to zero or more, so the first call always
/// writes the label.
/// </summary>
private int _lastRemainTime = -1;

public virtual void Init (ZTableIapStore.Entry entry, string slot)
{
	_entry = entry;
	_slot = slot;
	InitUI(entry);
}

private void InitUI(ZTableIapStore.Entry entry)
{
	ZLocalizeLabel.SetText(title, entry.Title);
	txtGem.text = entry.GemNum.ToString();

	if (txtTime != null)
	{
		if (entry.LimitdTime > 0)
		{
			txtTime.gameObject.SetActive(true);
			// The stored activation time of this product; UpdateTime adds LimitdTime to it to get
			// the deadline. It stays 0 when txtTime is null or the pack has no time limit.
			_packActiveTime = Singleton<FennoDorRuntime>.Instance.userData.iapData.GetProductActiveTime(entry.Id);
		}
		else
		{
			txtTime.gameObject.SetActive(false);
		}
	}

	InitItems();

	if (!string.IsNullOrEmpty(entry.IconRes))
	{
		icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(entry.IconRes);
	}

	ZLocalizeLabel.SetText(txtExtra, "TID_CODE_BEGINNER_PACK_EXTRA", _entry.ExtraPercent);
    UpdatePrice();
    // listen iap init success event
    if (!Singleton<ZIAP>.Instance.Initialized)
    {
        // The listener is registered only while the store is not ready; otherwise UpdatePrice
        // above has already drawn store prices.
        GetEventComp().Listen<GameEvents.IAP_InitSuccess>( evt =>
        {
            if (this.gameObject != null)
            {
                UpdatePrice();
            }
        });
    }

	// 判断是否已经购买
	if (FennoDorTableTools.GetPurchaseCount(_entry) > 0)
	{
		boughtButton.interactable = false;
		boughtRoot.SetActive(true);
	}
	else
	{
		boughtButton.interactable = true;
		boughtRoot.SetActive(false);
	}

	if (txtTime != null)
	{
		// Filled at once so the label is not empty before the first one-second tick.
		UpdateTime();

		GameUtils.ScheduleTimedCallback(gameObject, 1.0f, UpdateTime);
	}
}

protected virtual void UpdatePrice()
{
    var extra = _entry.ExtraPercent;
    // init price
    string localizedPriceString;
    float purchaseDollar = _entry.PurchaseDollar;
    if (Singleton<ZIAP>.Instance.Initialized)
    {
        // purchaseDollar is passed by ref and may be replaced here, and the struck-out original
        // price below is computed from whatever value comes back.
        localizedPriceString = Singleton<ZIAP>.Instance.GetLocalizedPriceById(_entry.Id, ref purchaseDollar);
    }
    else
    {
        localizedPriceString = "$" + _entry.PurchaseDollar;
    }
    txtPrice.text = localizedPriceString;


    // The pre-discount price is the price raised by ExtraPercent, rounded up to one decimal place.
    // For example, 4.99 with extra 50 gives 7.485, then ceil(74.85) = 75, so 7.5, shown with two
    // decimals.
    float orgPrice = purchaseDollar * (1f + (float)extra / 100f);
    orgPrice = Mathf.Ceil(orgPrice * 10f) / 10f;
    string showPrice = GameUtils.ToLocalizedString(orgPrice, "F2");
    if (!string.IsNullOrEmpty(localizedPriceString))
    {
        // 正则表达式匹配数字
        string pattern = @"[0123456789.,]+";
        // 用新数字替换
        txtOrgPrice.text = System.Text.RegularExpressions.Regex.Replace(localizedPriceString, pattern, showPrice);
    }
    else
    {
        txtOrgPrice.text = "$" + showPrice;
    }
}

private bool UpdateTime()
{
	// The deadline is activation time plus LimitdTime, so remain = deadline minus now; with
	// activation 1000, limit 3600 and now 2000 it is 2600.
	int remainTime = _entry.LimitdTime - ZTimeUtils.GetLocalStableTime() + _packActiveTime;
	if (remainTime < 0 )
		remainTime = 0;

	// The label is rewritten only when the whole-second value changes.
	if (remainTime != _lastRemainTime)
    {
        if (remainTime > 0)
        {
            txtTime.text = GameUtils.DurationToHMS(remainTime);
        }
        else
        {
		    txtTime.text = "00:00";
	    }
		_lastRemainTime = remainTime;
	}

	return false;
}

private void InitItems()
{
	// The template stays hidden; AddItem clones it under the same parent for each booster whose
	// count is positive.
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
    // For unlimited energy the count is in seconds and is shown as whole hours by integer
    // division, so 18000 gives 5 and 5400 gives 1.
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
    // The icon comes from the booster table first, and for unlimited energy from the item table.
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

	// An empty string means neither table supplied an icon, so the template's image is kept.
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
}
}
