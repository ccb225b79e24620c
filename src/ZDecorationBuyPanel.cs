/*
 * Purchase popup for a furniture group. initialize reads the group's table entry to fill in the
 * title, price icon, cost and optional description, then places the popup beside the group view
 * with one of four pointer triangles. onBuy and onCancel each play a sound, send
 * TryBuyFurnitureGroup with true or false and the stored view, and start the hide animation. Both
 * do nothing while _isClosing is set. Because they read m_view, initialize must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZDecorationBuyPanel : ZDecorationPanelBase
{
	public UnityEngine.UI.Text furnitureGroupNameText;

	public UnityEngine.UI.Text costText;

	public GameObject topTriangle;

	public GameObject bottomTriangle;

	public GameObject leftTriangle;

	public GameObject rightTriangle;

	public GameObject coinIcon;

	public GameObject gemIcon;

	public GameObject ticketIcon;

	public UnityEngine.UI.Text specialDesc;

	private ZFurnitureGroupView m_view;

	private const int KEY_PRICE_TYPE_COIN = 0;

	private const int KEY_PRICE_TYPE_GEM = 1;

	private const int KEY_PRICE_TYPE_SPECIAL = 2;

	private const int KEY_PRICE_TYPE_TICKET = 3;

	/// <summary>
	/// Called once per display; m_view is stored here for onBuy and onCancel.
	/// </summary>
	public void initialize(ZFurnitureGroupView view)
	{
		GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture_to_buy"));
		m_view = view;
		ZTableFurnitureGroup.Entry entry = view.GetData().entry;
		ZLocalizeLabel.SetText(furnitureGroupNameText, entry.Title);
		// Each icon reference may be left unassigned. At most one is shown: price type 0 shows
		// coin, 1 shows gem and 3 shows ticket. Type 2 shows no icon.
		if (coinIcon != null)
		{
			coinIcon.SetActive(entry.PriceType == 0);
		}
		if (gemIcon != null)
		{
			gemIcon.SetActive(entry.PriceType == 1);
		}
		if (ticketIcon != null)
		{
			ticketIcon.SetActive(entry.PriceType == 3);
		}
		if (costText != null)
		{
			costText.text = entry.PriceNum.ToString();
		}
		string priceTypeDesc = entry.PriceTypeDesc;
		// The description is applied only when it is non-empty and not the "_null" marker;
		// otherwise the label keeps whatever text it already had.
		if (specialDesc != null && !string.IsNullOrEmpty(priceTypeDesc) && priceTypeDesc != "_null")
		{
			ZLocalizeLabel.SetText(specialDesc, priceTypeDesc);
		}
		// Scale is reset before InitPositionBuy reads the popup's bounds.
		movable.transform.localScale = Vector3.one;
		InitPositionBuy(view);
	}

	public void onBuy()
	{
		if (_isClosing)
		{
			return;
		}
		// A type-2 price cannot be bought from this panel. The player gets the locked tip and the
		// panel stays open, with no event sent.
		if (m_view.GetData().entry.PriceType == 2)
		{
			Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_FURNITURE_LOCKED")));
			return;
		}
		GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture_to_buy"));
		GetEventComp().Send(GameEvents.TryBuyFurnitureGroup.Create(true, m_view));
		PlayHideAnimation(null);
	}

	public void onCancel()
	{
		if (_isClosing)
		{
			return;
		}
		GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture_to_buy"));
		GetEventComp().Send(GameEvents.TryBuyFurnitureGroup.Create(false, m_view));
		PlayHideAnimation(null);
	}

	/// <summary>
	/// Positions the popup in the panel's local space and checks the cases in order. If the view is
	/// too close to the bottom, the popup goes above it; otherwise, if too close to the left or
	/// right edge, it goes on the opposite side; otherwise it goes below. The popup's position is
	/// its centre, so half its size plus a 40-unit gap keeps its edge clear of the view. For
	/// example, a popup 100 high gives minBottomRoom 200, and one 300 wide gives minSideRoom 210.
	/// </summary>
	protected void InitPositionBuy(ZFurnitureGroupView view)
	{
		RectTransform popup = movable.GetComponent<RectTransform>();
		RectTransform panel = GetComponent<RectTransform>();
		Rect relativeBoundRect = GameUtils.GetRelativeBoundRect(panel, popup);
		Rect boundRect = view.GetBoundRect(panel);
		Rect panelRect = GameUtils.GetRelativeBoundRect(panel, panel);
		Vector2 center = boundRect.center;
		float minBottomRoom = relativeBoundRect.height * 2f;
		float minSideRoom = relativeBoundRect.width * 2f / 3f + 10f;
		float horizontalGap = 40f;
		float verticalGap = 40f;
		topTriangle.gameObject.SetActive(false);
		bottomTriangle.gameObject.SetActive(false);
		leftTriangle.gameObject.SetActive(false);
		rightTriangle.gameObject.SetActive(false);
		// The bottom check wins over the side checks, so a view in a bottom corner still gets the
		// popup above it.
		if (center.y - panelRect.yMin < minBottomRoom)
		{
			bottomTriangle.SetActive(true);
			popup.localPosition = new Vector3(center.x, boundRect.yMax + relativeBoundRect.height / 2f + verticalGap, 0f);
		}
		else if (center.x - panelRect.xMin < minSideRoom)
		{
			leftTriangle.SetActive(true);
			popup.localPosition = new Vector3(boundRect.xMax + relativeBoundRect.width / 2f + horizontalGap, center.y, 0f);
		}
		else if (panelRect.xMax - center.x < minSideRoom)
		{
			rightTriangle.SetActive(true);
			popup.localPosition = new Vector3(boundRect.xMin - relativeBoundRect.width / 2f - horizontalGap, center.y, 0f);
		}
		else
		{
			topTriangle.gameObject.SetActive(true);
			popup.localPosition = new Vector3(boundRect.x + boundRect.width / 2f, boundRect.yMin - relativeBoundRect.height / 2f - verticalGap, 0f);
		}
	}
}
