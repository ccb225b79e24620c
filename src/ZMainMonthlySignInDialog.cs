/*
 * Builds a month calendar of sign-in day cells and a monthly bonus panel from the player's sign-in
 * data and the month's config, then keeps them in sync through game events. Init clears the days
 * root and lays out leading blank cells, one cell per day of this month and trailing blank cells
 * on a seven-column grid. It then calls RefreshBonus and RefreshTimeLeft and subscribes to the
 * day-claim and bonus-claim events. Those handlers rerun the refresh methods, swap today's cell to
 * its claimed look, and may close the dialog. ClaimBonus only sends a request event, and the
 * result comes back through the bonus-claimed listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZMainMonthlySignInDialog : FennoDorDialogBase
{
	public GameObject goDaysRootHigh;
	public GameObject goDaysRootLow;
	public GameObject goDaysRoot;
	public GameObject goWeekHigh;
	public GameObject goWeekLow;
	public MonthlySignInDayItem normalItemTemplate;
	public MonthlySignInDayItem emptyItemTemplate;
	public MonthlySignInDayItem todayItemTemplate;
	public MonthlySignInDayItem passedItemTemplate;
	public Text txtUnclaimable;
	public Text txtClaimable;
	public Text txtClaimed;
	public GameObject goUnclaimable;
	public GameObject goClaimable;
	public GameObject goClaimed;
	public Text txtTimeLeft;
	public Image imgBonus;
	public Text txtBonusCount;
	public Text txtBonusClaimStat;
	public Text txtTitle;
	public GameObject goClaimableEffect;
	public GameObject goClaimableEffect1;


	/// <summary>
	/// Grid cell spacing in UI units: cell n sits at column n % 7 and row n / 7, so n = 9 with the
	/// default 120 gives the position (240, -120).
	/// </summary>
	public int itemOffsetX = 120;
	public int itemOffsetY = 120;

	/// <summary>
	/// Holds every cell in layout order, blanks included, so its count is always the grid index of
	/// the next cell to be placed.
	/// </summary>
	private List<MonthlySignInDayItem> _allDayItems = new List<MonthlySignInDayItem>();
	/// <summary>
	/// Holds only this month's day cells, so index i is day i + 1.
	/// </summary>
	private List<MonthlySignInDayItem> _thisMonthItems = new List<MonthlySignInDayItem>();
	/// <summary>
	/// _todayItem is the separate unclaimed-state cell for today, and _todayPassedItem is today's
	/// regular cell in the same grid slot; Init and the claim handler keep only one of them active.
	/// </summary>
	private MonthlySignInDayItem _todayItem;
	private MonthlySignInDayItem _todayPassedItem;

	public void Init()
	{
		// The templates are hidden so that only the instantiated copies show in the grid.
		this.normalItemTemplate.SetVisible(this.normalItemTemplate.gameObject, false);
		this.emptyItemTemplate.SetVisible(this.emptyItemTemplate.gameObject, false);
		this.todayItemTemplate.SetVisible(this.todayItemTemplate.gameObject, false);
		this.passedItemTemplate.SetVisible(this.passedItemTemplate.gameObject, false);

		ZMonthlySignInData monthlyData = Singleton<FennoDorRuntime>.Instance.userData.monthlySignInData;
		// Every date below comes from the refresh time rather than the wall clock, so the title,
		// config and calendar follow the game's daily reset boundary.
		DateTime refreshTimeUTC = ZTimeUtils.GetNormalRefreshTime();
		ZLocalizeLabel.SetText(this.txtTitle, "TID_CODE_MONTH_NUM_" + refreshTimeUTC.Month);
		var monthCfg = FennoDorTableTools.GetMonthlySignInCfg(refreshTimeUTC.Year, refreshTimeUTC.Month);

		int thisDay = refreshTimeUTC.Day;
		int thisDayOfWeek = ZTimeUtils.GetDayOfWeek(refreshTimeUTC.DayOfWeek);
		// Gives the column of day 1, which is the number of leading blank cells: today's weekday
		// index minus (day - 1), wrapped to 0..6. The +35 keeps the left operand non-negative,
		// because C# % keeps the sign. For example, day 10 on weekday 3 gives (3 - 10 + 1 + 35) %
		// 7 = 1.
		int blankDays = (thisDayOfWeek - thisDay + 1 + 35) % 7;
	

		DateTime lastMonth = refreshTimeUTC.AddMonths(-1);
		int lastMonthDayCount = ZTimeUtils.GetMonthDaysCount(lastMonth);
		int thisMonthCount = ZTimeUtils.GetMonthDaysCount(refreshTimeUTC);

		// Old cells are collected first and then destroyed. Object.Destroy takes effect at the end
		// of the frame, so they remain children of the root until then.
		List<GameObject> destroyObjects = new List<GameObject>();

		var daysRootTransform = this.goDaysRoot.transform;
		for (int i = 0; i < daysRootTransform.childCount; i++)
		{
			destroyObjects.Add(daysRootTransform.GetChild(i).gameObject);
		}

		foreach (GameObject go in destroyObjects)
		{
			UnityEngine.Object.Destroy(go);
		}

		// Both lists are emptied so grid indices restart at 0 for the rebuilt layout.
		this._allDayItems.Clear();
		this._thisMonthItems.Clear();
		int posX = 0;
		int posY = 0;

		for (int i = 0; i < blankDays; i++)
		{
			MonthlySignInDayItem itm = UnityEngine.Object.Instantiate(this.emptyItemTemplate);
			itm.SetVisible(itm.gameObject, true);
			// Blank cells are labeled with the last days of the previous month: with 30 days last
			// month and 2 blanks, they read 29 and 30.
			itm.InitEmpty(lastMonthDayCount  - blankDays + i + 1);
			posX = _allDayItems.Count % 7 * itemOffsetX;
            posY = -(_allDayItems.Count / 7) * itemOffsetY;
			itm.transform.parent = daysRootTransform;
            itm.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX,posY);
            itm.transform.localScale = Vector3.one;
			this._allDayItems.Add(itm);
		}

		for (int i = 0; i < thisMonthCount; i++)
		{
			MonthlySignInDayItem itm = null;
			// Days up to and including today use the passed template, and later days use the
			// normal one.
			if (i + 1 <= refreshTimeUTC.Day)
			{
				itm = UnityEngine.Object.Instantiate(this.passedItemTemplate) as MonthlySignInDayItem;
				if ((i + 1) == refreshTimeUTC.Day)
				{
					// Today also gets an extra cell from the today template. It is positioned
					// before the passed cell is added to _allDayItems, so both occupy the same
					// grid slot. The today cell is active only while today is unclaimed; the
					// passed cell is activated further down only once today is claimed.
					var todayDayItm = UnityEngine.Object.Instantiate(this.todayItemTemplate);
					todayDayItm.SetVisible(itm.gameObject, true);
					todayDayItm.InitNormal(i + 1, monthlyData.IsDayClaimed(i + 1), monthCfg.GetDayItemIdByIndex(i), monthCfg.GetDayItemNumByIndex(i));
					posX = _allDayItems.Count % 7 * itemOffsetX;
					posY = -(_allDayItems.Count / 7) * itemOffsetY;
					todayDayItm.transform.parent = daysRootTransform;
					todayDayItm.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, posY);
					todayDayItm.transform.localScale = Vector3.one;
					Vector3 pos = todayDayItm.transform.localPosition;
					todayDayItm.transform.localPosition = new Vector3(pos.x, pos.y, 0);
					todayDayItm.transform.localScale = Vector3.one;
					this._todayItem = todayDayItm;
					todayDayItm.gameObject.SetActive(!monthlyData.IsDayClaimed(i + 1));
					this._todayPassedItem = itm;
				}
			}
			else
			{
				itm = UnityEngine.Object.Instantiate(this.normalItemTemplate) as MonthlySignInDayItem;
			}

			itm.SetVisible(itm.gameObject, true);
			// Index i maps to day i + 1 for the claim flag and to the config's item id and count
			// at the same index.
			itm.InitNormal(i + 1, monthlyData.IsDayClaimed(i + 1), monthCfg.GetDayItemIdByIndex(i),monthCfg.GetDayItemNumByIndex(i));
			posX = _allDayItems.Count % 7 * itemOffsetX;
			posY = -(_allDayItems.Count / 7) * itemOffsetY;
			itm.transform.parent = daysRootTransform;
            itm.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX,posY);
            itm.transform.localScale = Vector3.one;
			this._allDayItems.Add(itm);
			this._thisMonthItems.Add(itm);
			if ((i + 1) == refreshTimeUTC.Day)
			{
				itm.gameObject.SetActive(monthlyData.IsDayClaimed(i + 1));
			}
		}

		// Pads the last row to a multiple of seven: 33 cells need 2 more and 35 need none.
		// Trailing blanks are labeled 1, 2, ... as the next month's days.
		int emptyEnd = (7 - this._allDayItems.Count % 7) % 7;
		for (int i = 0; i < emptyEnd; i++)
		{
			MonthlySignInDayItem itm = UnityEngine.Object.Instantiate(this.emptyItemTemplate, daysRootTransform);
			itm.SetVisible(itm.gameObject, true);
			itm.InitEmpty(i + 1);
			posX = _allDayItems.Count % 7 * itemOffsetX;
			posY = -(_allDayItems.Count / 7) * itemOffsetY;
			itm.transform.parent = daysRootTransform;
            itm.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX,posY);
            itm.transform.localScale = Vector3.one;
			this._allDayItems.Add(itm);
		}

		// More than 35 cells means a sixth row, so the taller root position and week header are
		// used; otherwise the five-row ones are used.
		if (this._allDayItems.Count > 35) {
			this.goDaysRoot.transform.localPosition = this.goDaysRootHigh.transform.localPosition;
		} else {
			this.goDaysRoot.transform.localPosition = this.goDaysRootLow.transform.localPosition;
		}

		this.goWeekHigh.SetActive(this._allDayItems.Count > 35);
		this.goWeekLow.SetActive(this._allDayItems.Count <= 35);

		this.RefreshBonus();
		this.RefreshTimeLeft();
		// On a day claim, the list and panels are refreshed and today's cell switches to its
		// claimed look. In SetClaimed's callback, the dialog plays the item animation and closes
		// when no bonus is pending. Otherwise it shows the bonus effects, sends a resource-sync
		// animation and stays open.
		this.GetEventComp().Listen<GameEvents.MonthlySignInDataClaimed>(delegate (GameEvents.MonthlySignInDataClaimed evt) {
			RefreshDaysList();
			RefreshBonus();
			this.RefreshTimeLeft();
			this._todayItem.gameObject.SetActive(false);
			this._todayPassedItem.gameObject.SetActive(true);
			this._todayPassedItem.SetClaimed(() =>
			{
				if (!monthlyData.MonthlyBonusClaimable() || monthlyData.MonthlyBonusClaimed())
				{
					GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(evt.itemId,0,"animation", _todayPassedItem.transform.position));
					this.OnClose();
				}
				else
				{
					goClaimableEffect.SetActive(true);
					goClaimableEffect1.SetActive(true);
					ZTableItem.Entry entry = ZTableManager.Instance.GetItemByID(evt.itemId);
					GetEventComp().Send(GameEvents.UserResSyncAnim.Create<LabelUpdateAnimCommon>(ZUserDataUtils.GetSubType(entry), true));
				}
			});
		});
		// On a bonus claim the panels are refreshed. A reward whose subtype is not FURNITURE plays
		// an item animation from the bonus image and closes the dialog; a furniture reward leaves
		// the dialog open.
		this.GetEventComp().Listen<GameEvents.MonthlySignInBonusClaimed>((ZEventListenerForEvent<GameEvents.MonthlySignInBonusClaimed>.EventDelegate)delegate(GameEvents.MonthlySignInBonusClaimed evt)
		{
			this.RefreshBonus();
			this.RefreshTimeLeft();
			ZTableItem.Entry entry = ZTableManager.Instance.GetItemByID(evt.itemId);
			if (ZUserDataUtils.GetSubType(entry) != ZUserData.ItemType.FURNITURE)
			{
				this.GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(evt.itemId,0, "monthly", this.imgBonus.transform.position));
				this.OnClose();
			}
		});
		
	}

	/// <summary>
	/// Re-initializes each day cell with its current claim flag, passing -1 for the item id and
	/// count instead of the config values.
	/// </summary>
	public void RefreshDaysList()
	{
		ZMonthlySignInData monthlyData = Singleton<FennoDorRuntime>.Instance.userData.monthlySignInData;
		for (int i = 0; i < _thisMonthItems.Count; i++)
		{
			_thisMonthItems[i].InitNormal(i+1, monthlyData.IsDayClaimed(i + 1),-1, -1);
		}
	}

	/// <summary>
	/// Takes the day after the refresh date at 00:00 UTC, adds REFRESH_HOUR_UTC, and shows that
	/// next reset as local HH:mm. The text depends on whether today is claimed and whether that
	/// local reset falls on the current local day or a later one.
	/// </summary>
	public void RefreshTimeLeft()
    {
        var refreshTimeUTC = ZTimeUtils.GetNormalRefreshTime();
        ZMonthlySignInData monthlyData = Singleton<FennoDorRuntime>.Instance.userData.monthlySignInData;
        bool claimedToday = monthlyData.IsDayClaimed(refreshTimeUTC.Day);
        var utcNow = new DateTime(refreshTimeUTC.Year, refreshTimeUTC.Month, refreshTimeUTC.Day, refreshTimeUTC.Hour, refreshTimeUTC.Minute, refreshTimeUTC.Second, DateTimeKind.Utc);
        utcNow = utcNow.AddDays(1);
        var refreshUTC = new DateTime(utcNow.Year, utcNow.Month, utcNow.Day, 0, 0, 0, DateTimeKind.Utc);
        refreshUTC = refreshUTC.AddHours(ZTimeUtils.REFRESH_HOUR_UTC);
        var localTime = refreshUTC.ToLocalTime();
        var nowTimeLocal = DateTime.Now;
        var hourStr = $"{localTime.Hour.ToString("D2")}:{localTime.Minute.ToString("D2")}";
        if (!monthlyData.IsDayClaimed(refreshTimeUTC.Day))
        {
            if (localTime.Day == nowTimeLocal.Day)
            {
                ZLocalizeLabel.SetText(txtTimeLeft, "TID_CODE_SIGN_IN_RESET_TODAY", hourStr);
            }
            else
            {
                ZLocalizeLabel.SetText(txtTimeLeft, "TID_CODE_SIGN_IN_RESET_TOMORROW", hourStr);
            }
        }
        else
        {
           
            if (localTime.Day == nowTimeLocal.Day)
            {
                ZLocalizeLabel.SetText(txtTimeLeft, "TID_CODE_COME_TOMORROW_MONTHLY", hourStr);
            }
            else
            {
                ZLocalizeLabel.SetText(txtTimeLeft, "TID_CODE_COME_TOMORROW_MONTHLY_2", hourStr);
            }
        }
    }

	/// <summary>
	/// Toggles the claimed, claimable and unclaimable panels from the data's bonus flags and shows
	/// progress as claimed days against MinSignInTimes. It also loads the bonus icon and count from
	/// the month config and picks the status text. The claimable effects are switched off first and
	/// switched back on only when the bonus is claimable and not yet claimed.
	/// </summary>
	public void RefreshBonus()
	{
		DateTime refreshTimeUTC = ZTimeUtils.GetNormalRefreshTime();
        ZMonthlySignInData monthlyData = Singleton<FennoDorRuntime>.Instance.userData.monthlySignInData;
        bool claimed = monthlyData.MonthlyBonusClaimed();
        bool claimable = monthlyData.MonthlyBonusClaimable();
        this.goClaimed.SetActive(claimed);
        // The claimable panel shows only while the bonus is reachable and still unclaimed.
        this.goClaimable.SetActive(claimed ? false : claimable);
        this.goUnclaimable.SetActive(!claimable);
        int leftDays = monthlyData.BonusClaimLeftDays();
		int claimedCount = monthlyData.ClaimedCount();
		var monthCfg = FennoDorTableTools.GetMonthlySignInCfg(refreshTimeUTC.Year, refreshTimeUTC.Month);
		ZLocalizeLabel.SetText(this.txtUnclaimable, "TID_CODE_MONTH_REWARD_PROCESS", claimedCount, monthCfg.MinSignInTimes);
		var monthlyCfg = FennoDorTableTools.GetMonthlySignInCfg(refreshTimeUTC.Year, refreshTimeUTC.Month);
		Sprite icon = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(monthlyCfg.MonthlyItemIcon, false);
		imgBonus.sprite = icon;
		this.txtBonusCount.text = monthlyCfg.MonthlyItemNum.ToString();
		goClaimableEffect.SetActive(false);
		goClaimableEffect1.SetActive(false);
		// A count of one or less is hidden rather than shown as a number.
		if (monthlyCfg.MonthlyItemNum <= 1)
		{
			this.txtBonusCount.gameObject.SetActive(false);
		}

		if (!claimable)
        {
	        // leftDays is MinSignInTimes minus the claimed days, e.g. 20 - 15 = 5.
	        ZLocalizeLabel.SetText(txtBonusClaimStat, "TID_CODE_MONTHLY_TOTAL_REWARD_DESC1", leftDays);
        }
        else
        {
            if (claimed)
            {
                ZLocalizeLabel.SetText(txtBonusClaimStat, "TID_CODE_MONTHLY_TOTAL_REWARD_DESC2");
            }
            else
            {
                ZLocalizeLabel.SetText(txtBonusClaimStat, "TID_CODE_MONTHLY_TOTAL_REWARD_DESC3");
				goClaimableEffect.SetActive(true);
				goClaimableEffect1.SetActive(true);
			}
        }
    }

	/// <summary>
	/// Only requests the claim; the UI updates when the MonthlySignInBonusClaimed event arrives.
	/// </summary>
	public void ClaimBonus()
	{
		GetEventComp().Send(GameEvents.ClaimMonthlySignInBonus.Create());
	}

    /// <summary>
    /// Runs the base setup for the daily task first, then builds the calendar.
    /// </summary>
    public override void InitForDailyTask(int dailyTaskId)
    {
        base.InitForDailyTask(dailyTaskId);
		Init();
    }
}
