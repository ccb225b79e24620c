/*
 * Popup for picking one of a furniture group's alternative looks ("select shows"). It builds one
 * node per available id and previews the chosen look on the group view. initialize creates the
 * nodes only on its first call, by finding children named "1", "2", and so on under
 * furnitureGroup, then refreshes every node from the group data. Clicking a node routes through
 * selectFurniture(int), which updates the view, sends a beauty-change event, moves the highlight
 * and updates the bottom price and button. onConfirm and onCancel report the previewed id through
 * FinishDecorationSelect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZDecorationSelectPanel : ZDecorationPanelBase
{
	/// <summary>
	/// Holds the child objects of one option node, found by name in initializeFurnitureNodes.
	/// selectShowId is the option's id from availableSelectShowIds.
	/// </summary>
	public class FurnitureNode
	{
		public GameObject normal;

		public GameObject higher;

		public GameObject choice;

		public GameObject icon;

		public GameObject preview;

		public UnityEngine.UI.Text owned;

		public int selectShowId;

		public GameObject coinIcon;

		public GameObject gemIcon;

		public GameObject ticketIcon;

		public UnityEngine.UI.Text price;

		public UnityEngine.UI.Text beautyValue;

		public GameObject image;

		public GameObject imageSpecial;

		public GameObject download;
	}

	public GameObject furnitureGroup;

	public GameObject topTriangle;

	public GameObject bottomTriangle;

	public Button button;

	public GameObject coinIcon;

	public GameObject gemIcon;

	public GameObject ticketIcon;

	public Text price;

	public Image buttonYesImage;

	public Image spendMoneyButtonImage;

	public Image cantSelectButtonImage;

	public Image ownedButtonImage;

	public GameObject priceBackgroundGo;

	private FurnitureNode[] _furnitureNodes;

	private ZFurnitureGroupView _view;

	/// <summary>
	/// Id currently previewed. Each refresh resets it to the data's selectShowId, and clicks change
	/// it.
	/// </summary>
	private int _currentSelectShowId;

	/// <summary>
	/// Beauty of the option that was selected when the nodes were last refreshed, or 0 if that id
	/// has no furniture entry. It is the baseline for UpdateBeautyValueDelta.
	/// </summary>
	private int _originBeautyValue;

	private void Awake()
	{
	}

	/// <summary>
	/// Nodes are built only while _furnitureNodes is null. A reused panel keeps the node count from
	/// the first view it was given. _isClosing and the button are reset so a reused panel accepts
	/// input again.
	/// </summary>
	public void initialize(ZFurnitureGroupView view, bool firstSet)
	{
		_view = view;
		if (_furnitureNodes == null)
		{
			initializeFurnitureNodes();
		}
		updateFurnitureNodes();
		movable.transform.localScale = Vector3.one;
		InitPositionTopBottom(view, topTriangle, bottomTriangle);
		button.enabled = true;
		_isClosing = false;
		_view.ShowFurnitureOutline(true);
		GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture"));
	}

	/// <summary>
	/// Maps a furniture entry to its 1-based position among the group's select shows. For example,
	/// a match at index 2 selects id 3. Nothing happens for null or for an entry not in the group.
	/// </summary>
	public void selectFurniture(ZTableFurniture.Entry furnitureEntry)
	{
		if (furnitureEntry == null)
		{
			return;
		}
		ZTableFurnitureGroup.Entry entry = _view.GetData().entry;
		int num = -1;
		for (int i = 0; i < entry._SelectShowCount; i++)
		{
			if (entry.GetSelectShowByIndex(i) == furnitureEntry.Id)
			{
				num = i + 1;
				break;
			}
		}
		if (num != -1)
		{
			selectFurniture(num);
		}
	}

	private void initializeFurnitureNodes()
	{
		ZFurnitureGroupData data = _view.GetData();
		ZTableFurnitureGroup.Entry entry = data.entry;
		List<int> availableSelectShowIds = data.availableSelectShowIds;
		_furnitureNodes = new FurnitureNode[availableSelectShowIds.Count];
		for (int i = 0; i < _furnitureNodes.Length; i++)
		{
			// A child that is missing is logged and its slot in _furnitureNodes stays null.
			Transform transform = furnitureGroup.transform.Find((i + 1).ToString());
			if (transform == null)
			{
				Debug.LogFormat("can NOT find the furniture group gameobject {0}", i + 1);
				continue;
			}
			FurnitureNode furnitureNode = new FurnitureNode();
			Transform normalBg = transform.Find("normal_bg");
			furnitureNode.normal = ((!(normalBg == null)) ? normalBg.gameObject : null);
			Transform higherBg = transform.Find("higher_bg");
			furnitureNode.higher = ((!(higherBg == null)) ? higherBg.gameObject : null);
			Transform chooseBg = transform.Find("choose_bg");
			furnitureNode.choice = ((!(chooseBg == null)) ? chooseBg.gameObject : null);
			Transform icon = transform.Find("icon");
			furnitureNode.icon = ((!(icon == null)) ? icon.gameObject : null);
			Transform owned = transform.Find("owned");
			furnitureNode.owned = ((!(owned == null)) ? owned.GetComponent<UnityEngine.UI.Text>() : null);
			furnitureNode.selectShowId = availableSelectShowIds[i];
			// furnitureNode is declared inside the loop, so each listener captures its own node
			// and passes that node's id.
			transform.GetComponent<Button>().onClick.AddListener(delegate
			{
				onClick(furnitureNode.selectShowId);
			});
			_furnitureNodes[i] = furnitureNode;
			Transform preview = transform.Find("preview");
			furnitureNode.preview = ((!(preview == null)) ? preview.gameObject : null);
			// Unlike the lookups above, these assume that the price, beauty, image and download
			// children exist.
			GameObject priceNode = transform.Find("coin and gem").gameObject;
			furnitureNode.coinIcon = priceNode.transform.Find("coin").gameObject;
			furnitureNode.gemIcon = priceNode.transform.Find("gem").gameObject;
			furnitureNode.ticketIcon = priceNode.transform.Find("ticket").gameObject;
			furnitureNode.price = priceNode.transform.Find("num").GetComponent<UnityEngine.UI.Text>();
			furnitureNode.beautyValue = transform.transform.Find("beauty/Text").GetComponent<UnityEngine.UI.Text>();
			furnitureNode.image = transform.Find("Image").gameObject;
			furnitureNode.imageSpecial = transform.Find("Image_special").gameObject;
			furnitureNode.download = transform.Find("download").gameObject;
			// GetComponentsInChildren includes the node's own Image, so raycast targeting is
			// switched off for that one too.
			UnityEngine.UI.Image[] componentsInChildren = transform.GetComponentsInChildren<UnityEngine.UI.Image>();
			foreach (UnityEngine.UI.Image image in componentsInChildren)
			{
				image.raycastTarget = false;
			}
		}
	}

	private void onClick(int selectShowId)
	{
		selectFurniture(selectShowId);
	}

	private void selectFurniture(int selectShowId)
	{
		// Clicking the option already previewed does nothing: no sound, no event.
		if (_currentSelectShowId == selectShowId)
		{
			return;
		}
		// Nodes are indexed by id minus one, so this relies on the id at position i being i + 1.
		FurnitureNode furnitureNode = _furnitureNodes[selectShowId - 1];
		// While the download marker set by SetIcon is active, the option cannot be previewed.
		if (!furnitureNode.download.activeSelf)
		{
			_currentSelectShowId = selectShowId;
			UpdateFurnitureGroupView();
			UpdateBeautyValueDelta();
			for (int i = 0; i < _furnitureNodes.Length; i++)
			{
				_furnitureNodes[i].choice.SetActive(i + 1 == selectShowId);
				if (_furnitureNodes[i].preview != null)
				{
					_furnitureNodes[i].preview.SetActive(i + 1 == selectShowId);
				}
			}
			UpdatePrice();
			GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture_chose"));
		}
	}

	/// <summary>
	/// Sends the previewed id with false. The panel does not hide itself here.
	/// </summary>
	public void onCancel()
	{
		if (!_isClosing)
		{
			GetEventComp().Send(GameEvents.FinishDecorationSelect.Create(false, _view, _currentSelectShowId, base.gameObject));
			GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture"));
		}
	}

	/// <summary>
	/// Nothing happens when the previewed id has no furniture entry. An unowned type-2 option shows
	/// the locked tip and the panel stays open.
	/// </summary>
	public void onConfirm()
	{
		if (!_isClosing)
		{
			ZTableFurniture.Entry decoratedFurnitureEntry = _view.GetData().getDecoratedFurnitureEntry(_currentSelectShowId);
			if (decoratedFurnitureEntry != null)
			{
				bool isOwned = _view.GetData().hasOwnedSelectShowId(_currentSelectShowId);
				int showPriceTypeByIndex = _view.GetData().entry.GetShowPriceTypeByIndex(_currentSelectShowId - 1);
				if (!isOwned && showPriceTypeByIndex == 2)
				{
					Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_FURNITURE_LOCKED")));
				}
				else
				{
					GetEventComp().Send(GameEvents.FinishDecorationSelect.Create(true, _view, _currentSelectShowId, base.gameObject));
					GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture"));
				}
			}
		}
	}

	/// <summary>
	/// Resets the preview to the saved selection and redraws every node. "normal" and "higher" mark
	/// the saved id, while "choice" and "preview" mark the previewed one; right after this reset
	/// both point to the same node.
	/// </summary>
	private void updateFurnitureNodes()
	{
		_currentSelectShowId = _view.GetData().selectShowId;
		InitializeOriginalBeautyValue();
		FurnitureNode[] furnitureNodes = _furnitureNodes;
		foreach (FurnitureNode furnitureNode in furnitureNodes)
		{
			ZTableFurniture.Entry decoratedFurnitureEntry = _view.GetData().getDecoratedFurnitureEntry(furnitureNode.selectShowId);
			if (decoratedFurnitureEntry == null)
			{
				Debug.LogErrorFormat("Incorrect configuration of the furniture group (id: {0}), select show id: ({1}).", _view.GetData().entry.Id, furnitureNode.selectShowId);
				continue;
			}
			furnitureNode.normal.SetActive(furnitureNode.selectShowId != _view.GetData().selectShowId);
			furnitureNode.higher.SetActive(furnitureNode.selectShowId == _view.GetData().selectShowId);
			furnitureNode.choice.SetActive(_currentSelectShowId == furnitureNode.selectShowId);
			if (furnitureNode.preview != null)
			{
				furnitureNode.preview.SetActive(_currentSelectShowId == furnitureNode.selectShowId);
			}
			furnitureNode.icon.SetActive(true);
			SetIcon(furnitureNode, decoratedFurnitureEntry);
			bool isOwned = _view.GetData().hasOwnedSelectShowId(furnitureNode.selectShowId);
			ZTableFurnitureGroup.Entry entry = _view.GetData().entry;
			int showPriceTypeByIndex = entry.GetShowPriceTypeByIndex(furnitureNode.selectShowId - 1);
			int showPriceNumByIndex = entry.GetShowPriceNumByIndex(furnitureNode.selectShowId - 1);
			// A coin or gem price of 0 counts as free. For example, type 1 with price 0 hides the
			// price and shows the "TID_UI_OWNED" text, just as an owned option does.
			bool isFree = (showPriceTypeByIndex == 0 || showPriceTypeByIndex == 1) && showPriceNumByIndex == 0;
			// An unowned type-2 option swaps the normal image for the special one. Once owned, it
			// shows the normal image.
			furnitureNode.image.SetActive(showPriceTypeByIndex == 0 || showPriceTypeByIndex == 1 || (showPriceTypeByIndex == 2 && isOwned));
			furnitureNode.imageSpecial.SetActive(showPriceTypeByIndex == 2 && !isOwned);
			if (isOwned || isFree)
			{
				furnitureNode.coinIcon.SetActive(false);
				furnitureNode.gemIcon.SetActive(false);
				furnitureNode.ticketIcon.SetActive(false);
				furnitureNode.price.gameObject.SetActive(false);
				furnitureNode.owned.gameObject.SetActive(true);
				ZLocalizeLabel.SetText(furnitureNode.owned, "TID_UI_OWNED");
			}
			else
			{
				furnitureNode.coinIcon.SetActive(showPriceTypeByIndex == 0);
				furnitureNode.gemIcon.SetActive(showPriceTypeByIndex == 1);
				furnitureNode.ticketIcon.SetActive(showPriceTypeByIndex == 3);
				furnitureNode.price.gameObject.SetActive(showPriceTypeByIndex == 0 || showPriceTypeByIndex == 1 || showPriceTypeByIndex == 3);
				furnitureNode.price.text = showPriceNumByIndex.ToString();
				// For an unowned type-2 option, the owned label shows the price description
				// instead of a number, if one is set.
				furnitureNode.owned.gameObject.SetActive(showPriceTypeByIndex == 2);
				string showPriceDescByIndex = entry.GetShowPriceDescByIndex(furnitureNode.selectShowId - 1);
				if (!string.IsNullOrEmpty(showPriceDescByIndex) && showPriceDescByIndex != "_null")
				{
					ZLocalizeLabel.SetText(furnitureNode.owned, showPriceDescByIndex);
				}
			}
			furnitureNode.beautyValue.text = decoratedFurnitureEntry.Beauty.ToString();
		}
		UpdateFurnitureGroupView();
		UpdatePrice();
	}

	/// <summary>
	/// Chooses the icon source by asset state. While downloading, or for a new bundle, it shows the
	/// download marker and no sprite. For an unused bundle it loads the sprite asynchronously. In
	/// any other state it loads the sprite synchronously.
	/// </summary>
	private void SetIcon(FurnitureNode node, ZTableFurniture.Entry entry)
	{
		string icon = entry.Icon;
		Image img = node.icon.GetComponent<UnityEngine.UI.Image>();
		// Cleared first so an earlier sprite does not stay visible while the icon is downloading
		// or loading.
		img.overrideSprite = null;
		ZResourceStatus zResourceStatus = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(icon);
		if (zResourceStatus == ZResourceStatus.Downloading || zResourceStatus == ZResourceStatus.BundleNew)
		{
			node.download.SetActive(true);
		}
		else if (zResourceStatus == ZResourceStatus.BundleUnuse)
		{
			Singleton<ZResourceManager>.Instance.CreateAsync(icon, false, delegate(Sprite sprite)
			{
				// The panel or the image may be destroyed before the asynchronous load finishes,
				// so both are checked with Unity's null comparison.
				if (!(this == null) && !(img == null))
				{
					img.overrideSprite = sprite;
				}
			});
			node.download.SetActive(false);
		}
		else
		{
			img.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(icon);
			node.download.SetActive(false);
		}
	}

	private void UpdateFurnitureGroupView()
	{
		ZTableFurniture.Entry decoratedFurnitureEntry = _view.GetData().getDecoratedFurnitureEntry(_currentSelectShowId);
		if (decoratedFurnitureEntry != null)
		{
			_view.UpdateDecoratedFurniture(decoratedFurnitureEntry);
		}
	}

	private void InitializeOriginalBeautyValue()
	{
		ZTableFurniture.Entry decoratedFurnitureEntry = _view.GetData().getDecoratedFurnitureEntry(_currentSelectShowId);
		if (decoratedFurnitureEntry == null)
		{
			_originBeautyValue = 0;
		}
		else
		{
			_originBeautyValue = decoratedFurnitureEntry.Beauty;
		}
	}

	/// <summary>
	/// Reports how much beauty the previewed option would add. If the data's selection is invalid
	/// or the option is not owned, it sends candidate minus original; for example, 35 - 20 sends
	/// 15. An owned option on valid data sends 0.
	/// </summary>
	private void UpdateBeautyValueDelta()
	{
		ZFurnitureGroupData data = _view.GetData();
		ZTableFurniture.Entry decoratedFurnitureEntry = data.getDecoratedFurnitureEntry(_currentSelectShowId);
		if (data.selectShowIdInvalid || !data.hasOwnedSelectShowId(_currentSelectShowId))
		{
			GetEventComp().Send(GameEvents.BeautyChangedDueToFurnitureGroupSelection.Create(decoratedFurnitureEntry.Beauty - _originBeautyValue));
		}
		else
		{
			GetEventComp().Send(GameEvents.BeautyChangedDueToFurnitureGroupSelection.Create(0));
		}
	}

	/// <summary>
	/// Sets the bottom price row and the confirm button's sprite for the previewed id. With no
	/// entry, everything is hidden and the can't-select sprite is used. A free coin or gem option,
	/// or an owned one, gets the owned sprite. Prices of type 0, 1 or 3 get the spend-money sprite.
	/// An unowned type 2 gets the can't-select sprite.
	/// </summary>
	private void UpdatePrice()
	{
		ZTableFurniture.Entry decoratedFurnitureEntry = _view.GetData().getDecoratedFurnitureEntry(_currentSelectShowId);
		if (decoratedFurnitureEntry == null)
		{
			priceBackgroundGo.SetActive(false);
			coinIcon.SetActive(false);
			gemIcon.SetActive(false);
			ticketIcon.SetActive(false);
			price.gameObject.SetActive(false);
			priceBackgroundGo.SetActive(false);
			buttonYesImage.overrideSprite = cantSelectButtonImage.sprite;
		}
		else
		{
			// A free price returns early here, so the ownership checks below never run for it.
			if (_view.GetData().entry.GetShowPriceNumByIndex(_currentSelectShowId - 1) == 0)
			{
				List<int> list = new List<int>();
				list.Add(0);
				list.Add(1);
				if (list.Contains(_view.GetData().entry.GetShowPriceTypeByIndex(_currentSelectShowId - 1)))
				{
					coinIcon.SetActive(false);
					gemIcon.SetActive(false);
					ticketIcon.SetActive(false);
					price.gameObject.SetActive(false);
					priceBackgroundGo.SetActive(false);
					buttonYesImage.overrideSprite = ownedButtonImage.sprite;
					return;
				}
			}
			bool isOwned = _view.GetData().hasOwnedSelectShowId(_currentSelectShowId);
			int showPriceTypeByIndex = _view.GetData().entry.GetShowPriceTypeByIndex(_currentSelectShowId - 1);
			coinIcon.SetActive(!isOwned && showPriceTypeByIndex == 0);
			gemIcon.SetActive(!isOwned && showPriceTypeByIndex == 1);
			ticketIcon.SetActive(!isOwned && showPriceTypeByIndex == 3);
			price.gameObject.SetActive(!isOwned && (showPriceTypeByIndex == 0 || showPriceTypeByIndex == 1 || showPriceTypeByIndex == 3));
			price.text = _view.GetData().entry.GetShowPriceNumByIndex(_currentSelectShowId - 1).ToString();
			// The background is shown only when a price number is shown, that is, for an unowned
			// option of type 0, 1 or 3.
			priceBackgroundGo.SetActive(!isOwned && (showPriceTypeByIndex == 0 || showPriceTypeByIndex == 1 || showPriceTypeByIndex == 3));
			if (isOwned)
			{
				buttonYesImage.overrideSprite = ownedButtonImage.sprite;
			}
			else if (showPriceTypeByIndex == 0 || showPriceTypeByIndex == 1 || showPriceTypeByIndex == 3)
			{
				buttonYesImage.overrideSprite = spendMoneyButtonImage.sprite;
			}
			else if (showPriceTypeByIndex == 2)
			{
				buttonYesImage.overrideSprite = cantSelectButtonImage.sprite;
			}
		}
	}
}
