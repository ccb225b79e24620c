/*
 * Shows the result of an in-app purchase from a ZTableIapStore entry. Init stores the entry and
 * close callback, then fills the title, gem count and one cloned row per booster with a positive
 * count. OnClose runs the base close first and then the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainPurchaseSuccessDialog : FennoDorDialogBase
{
	public Text title;
	public Text txtGem;
	public GameObject boosterItem;

    private ZTableIapStore.Entry _entry=null;
	private System.Action _callback=null;

	public void Init(ZTableIapStore.Entry entry, System.Action callback)
	{
		// _entry must be set before InitUI, because InitItems reads the field rather than the
		// argument.
		_entry = entry;
		_callback = callback;

		InitUI (entry);
	}

	private void InitUI(ZTableIapStore.Entry entry)
	{
		// The title label is optional, but txtGem is used without a check.
		if (title != null) {
			ZLocalizeLabel.SetText (title, entry.Title);
		}

		txtGem.text = entry.GemNum.ToString ();

		InitItems ();
	}

	private void InitItems()
	{
		if (boosterItem == null) {
			return;
		}

		// boosterItem is a hidden template: it stays inactive, and AddItem clones it for each
		// booster.
		boosterItem.SetActive (false);

        _entry.ForAllBoosters((string name, int count) => {
            // Boosters with a zero or negative count get no row.
            if(count > 0)
            {
                AddItem(name, count);
            }
        });
	}

	private void AddItem(string itemId, int count)
	{
		// The clone goes under the template's own parent, so it appears in the same layout.
		// Passing false keeps the template's local transform values.
		GameObject go = Object.Instantiate(boosterItem, boosterItem.transform.parent, false) as GameObject;
		go.SetActive(true);
		Image img = go.transform.Find("Image").GetComponent<Image>();
		Text txt = go.transform.Find("Text").GetComponent<Text>();

		if (itemId == "unlimited_energy") {
			// The count is divided by 3600 in integer arithmetic and shown with an hour label. So
			// 7200 shows 2, and 5400 is cut down to 1.
			int timer = count / 3600;
			ZLocalizeLabel.SetText (txt, "TID_CODE_HOUR", timer);
		} else {
			txt.text = "x"+count;
		}

		string resoucePath = string.Empty;
		// The icon comes from the booster table first. Only unlimited_energy, which has no booster
		// entry, falls back to the item table's icon.
		ZTableBooster.Entry entry = ZTableManager.Instance.GetBoosterByID (itemId);
		if (entry != null) {
			resoucePath = entry.Resource;
		}else if (itemId == "unlimited_energy") {
			int item_id = FennoDorTableTools.GetItemIdOfType (ZUserData.ItemType.UNLIMITED_ENERGY);
			resoucePath = ZTableManager.Instance.GetItemByID (item_id).Icon;
		}

		// If neither table gives a path, or the sprite fails to load, the template's own image
		// stays in place.
		if (resoucePath != string.Empty) {
			Sprite sp = ZResourceManager.Instance.CreateSync<Sprite> (resoucePath);
			if (sp != null) {
				img.overrideSprite = sp;
			}
		}
	}

    public override void OnClose()
    {
        base.OnClose();
        // The base close runs before the callback, so the dialog is already closing when the
        // callback runs.
        if (_callback != null)
        {
            _callback();
        }
    }
}
