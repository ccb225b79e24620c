/*
 * Shows a festival sale item with an icon and a tag carrying the running festival's translated
 * title. Furniture items take their icon from the furniture table; other items take it from the
 * item entry. SetIcon chooses how to load the icon from the asset's state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class ZSaleFurnitureItem : ZComponentBase
{
	public Text txtFur;
	public Image imgFur;
	public GameObject goDownload;
	private string requestedIconPath;

	public void Init(ZTableItem.Entry item, int num)
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		if (item.Type == "furniture")
		{
			var furEntry = FennoDorTableTools.GetFurnitureEntryFromItemId(item.Id);
			// Without a furniture entry, the method returns before setting the icon or the tag
			// text.
			if (furEntry == null) {
				Debug.LogError("cant find furEntry");
				return;
			}
			SetIcon(imgFur, furEntry.Icon, goDownload);
	
		}
		else
		{
			SetIcon(imgFur, item.Icon, goDownload);
		}

		var festivalEntry = ZTableManager.Instance.GetFestivalByID(ZFestivalHelper.CurrentRunningFestival);
		string title = Singleton<ZLocalizationManager>.Instance.Translate(festivalEntry.Title);

		
		ZLocalizeLabel.SetText(txtFur, "TID_CODE_FESTIVAL_FURNITURE_TAG", title);
	}

	private void SetIcon(Image img, string iconPath, GameObject download)
	{
		img.overrideSprite = null;
		// The path is recorded so an async load that finishes after a later SetIcon call for
		// another path is dropped.
		requestedIconPath = iconPath;
		ZResourceStatus status = ZResourceManagerEx.Instance.CheckAssetState(iconPath);
		// If the asset is not downloaded, the image stays empty and the download marker shows;
		// this method loads nothing for it.
		if (status == ZResourceStatus.Downloading || status == ZResourceStatus.Initial)
		{
			if (download != null)
			{
				download.SetActive(true);
			}
			return;
		}
		else if (status == ZResourceStatus.BundleUnuse)
		{
			// The asset is loaded asynchronously; the callback also does nothing if this object or
			// the image was destroyed.
			Singleton<ZResourceManager>.Instance.CreateAsync<Sprite>(iconPath, false, delegate (Sprite sprite) {
				if (this == null || img == null || requestedIconPath != iconPath)
				{
					return;
				}
				img.overrideSprite = sprite;
			});
			if (download != null)
			{
				download.SetActive(false);
			}
			return;
		}
		else
		{
			Sprite iconSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(iconPath, false);
			if (iconSprite == null)
			{
				Debug.LogError("icon not found:" + iconPath);
			}
			img.overrideSprite = iconSprite;
			if (download != null)
			{
				download.SetActive(false);
			}
			return;
		}
	}
}
