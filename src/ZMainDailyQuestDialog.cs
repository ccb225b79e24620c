/*
 * Drives the daily quest dialog: a scrolling task list, a daily activity counter with a progress
 * bar and chest markers, three weekly chests, and two reset-time labels. Init must run first. It
 * builds the list and daily chests, fills the weekly chests and labels, starts a one-second timer
 * that refreshes both time labels, and subscribes to refresh, filter and list events. Refresh
 * events update state in place, reusing the chests and list made on first creation. OnPop stops
 * the timer, and OnClose announces the close through DailyQuestDialogClose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;

public class ZMainDailyQuestDialog : FennoDorDialogBase
{
    public LoopListView2 loopListView;

    public Image imgDailyActivityFg;
    public RectMask2D imgDailyActivityFgMask;
    public Image imgDailyActivityBg;

    public Text txtDailyActivity;

    public ZDailyTaskChestItem dailyChestTemplate;
    public Text txtWeeklyActivityRefreshTime;
    public Text txtDailyActivityRefreshTime;
    public Text txtWeeklyActivity;
    public ZDailyTaskChestItem weeklyChest1;
    public ZDailyTaskChestItem weeklyChest2;
    public ZDailyTaskChestItem weeklyChest3;
    
    /// <summary>
    /// Handle to the one-second timer set up in Init. OnPop stops it, so Init must have run before
    /// the dialog is popped.
    /// </summary>
    private LoopedCallback _updatePerSecHdl;

    /// <summary>
    /// Created on the first InitDailyActivity and ticked by Update. Later refreshes move it to the
    /// new value.
    /// </summary>
    private NumberAnim _dailyActivityAnim = null;

    /// <summary>
    /// Set by the first DailyTaskFilter, so only one DailyTaskGo is sent per dialog instance.
    /// </summary>
    private bool _hasGone;

    /// <summary>
    /// Daily chest items keyed by chest config Id. They are filled on first creation and looked up
    /// on later refreshes.
    /// </summary>
    private Dictionary<int, ZDailyTaskChestItem> dailyChests = new Dictionary<int, ZDailyTaskChestItem>();
    
    /// <summary>
    /// Order matters: the list and the daily chests are created here (true) before any event can
    /// ask for a refresh (false) that reuses them.
    /// </summary>
    public void Init()
    {   
        InitTaskList(true);
        
        InitDailyActivity(true);
        InitWeeklyActivity();
        
        // Both labels are set once here so they show text before the first timer tick.
        UpdateWeeklyRefreshTime();
        UpdateDailyRefreshTime();
        
        // Runs every second to keep the reset labels and weekly activity number current. The
        // handle is kept so OnPop can stop it.
        _updatePerSecHdl = Singleton<ZTimerManager>.Instance.ScheduleTimedCallback(1, () =>
        {
            UpdateWeeklyRefreshTime();
            UpdateDailyRefreshTime();
            return false;
        });
        
        var eventComp = GetEventComp();
        
        // Activity changes refresh the counters and chest states but do not rebuild the task list.
        eventComp.Listen<GameEvents.DailyTaskActivityRefreshed>(evt =>
        {
            InitDailyActivity(false);
            InitWeeklyActivity();
        });
        
        eventComp.Listen<GameEvents.DailyTaskFilter>(evt =>
        {
            // Any filter event after the first is ignored with a warning, because the dialog is
            // already closing.
            if (_hasGone)
            {
                Debug.LogWarning(">>>>> Already Exist!");
                return;
            }

            _hasGone = true;
            // DailyTaskGo is sent before OnClose, so it goes out ahead of DailyQuestDialogClose.
            eventComp.Send(GameEvents.DailyTaskGo.Create(evt.cfg));
            OnClose();
        });
        
        eventComp.Listen<GameEvents.DailyTaskListRefreshAll>(evt =>
        {
            InitTaskList(false);
        });
    }

    /// <summary>
    /// Stops the per-second timer after the base pop and passes the base's closing time on
    /// unchanged.
    /// </summary>
    public override float OnPop(Action callback)
    {
        var closingAnimTime = base.OnPop(callback);
        _updatePerSecHdl.Stop();
        return closingAnimTime;
    }

    /// <summary>
    /// Builds or refreshes the daily chests along a 0 to 524 track, plus the activity counter and
    /// bar. With firstTimeCreate true it clones the template once per chest config. With false it
    /// reuses dailyChests by config Id, so the chest configs must match those seen on creation.
    /// </summary>
    private void InitDailyActivity(bool firstTimeCreate)
    {
        const float gFgMaskMin = 0;
        const float gFgMaskMax = 524;

        const float fromX = gFgMaskMin;
        const float toX = gFgMaskMax;
        
        if (firstTimeCreate)
        {
            // The template is hidden and used only as the source for the clones and for their
            // parent and their y and z position.
            GameUtils.SetVisible(dailyChestTemplate, dailyChestTemplate.gameObject, false);
        }
        

        var dailyActivityChestItemConfigs = FennoDorTableTools.GetDailyActivityChestItems();

        //get MAX dailyActivity
        var dailyActivityMax = 0;
        // Maximum daily activity is the sum of RewardActivity over all daily quests, e.g. ten
        // quests worth 10 each give 100.
        foreach (var config in ZTableManager.Instance.GetDailyQuest().entries)
        {
            dailyActivityMax += config.RewardActivity;
        }

        var chestComponentIndex = 0; // weird count
        var dailyActivityState = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData;
        foreach (var activityCfg in dailyActivityChestItemConfigs)
        {
            ZDailyTaskChestItem item = null;
            if (firstTimeCreate)
            {
                item = GameObject.Instantiate(dailyChestTemplate);
                GameUtils.SetVisible(item, item.gameObject, true);
                dailyChests[activityCfg.Id] = item;
                // SetParent keeps world position by default, which is why local position and scale
                // are assigned after this call.
                item.transform.SetParent(dailyChestTemplate.transform.parent);
                var zPosition = dailyChestTemplate.gameObject.transform.localPosition.z; // ignore z axis

                // x is scaled by request over maximum. With a maximum of 100, a chest needing 50
                // sits at 0 + 524 * 50 / 100 = 262. toX is a float, so the product and the
                // division are done in float.
                item.gameObject.transform.localPosition = new Vector3(
                    fromX + ((toX - fromX) * activityCfg.RequestActivityNum / dailyActivityMax),
                    dailyChestTemplate.gameObject.transform.localPosition.y,
                    zPosition);
                item.gameObject.transform.localScale = Vector3.one;
            }
            else
            {
                item = dailyChests[activityCfg.Id];
            }
            
            var opened = dailyActivityState.IsDailyChestOpened(activityCfg.Id);
            var openable = dailyActivityState.IsDailyChestOpenable(activityCfg.Id);
            
            //bindingData
            item.SetChestState(openable, opened, activityCfg);

            chestComponentIndex++;
        }
        // update cur dailyActivity number
        var dailyActivityVal = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.DailyActivity();
        if (_dailyActivityAnim == null)
        {
            // On the first call the counter starts at the current value, with a range of 0 to
            // UInt32.MaxValue and the "###,###" format.
            _dailyActivityAnim = new NumberAnim(NumberAnim.IncType.VALUE, "###,###", 0, UInt32.MaxValue, dailyActivityVal);
            _dailyActivityAnim.AddUIText(txtDailyActivity);
            _dailyActivityAnim.SetSpeed(1);
        }
        else
        {
            int lastDailyActivity = 0;
            try
            {
                // The label text is read back as the previous value; text that does not parse as
                // an int counts as 0.
                int.TryParse(txtDailyActivity.text, NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out lastDailyActivity);
            }
            catch (Exception err)
            {
                Console.WriteLine(err);
                throw;
            }
            // The pulse animation plays only when the value grew, e.g. the label shows 1,200 and
            // the new value is 1,250. Equal or lower values only call ChangeTo.
            if (dailyActivityVal > lastDailyActivity)
            {
                txtDailyActivity.GetComponent<Animation>().Play("fx_num_add");
            }
                    
            _dailyActivityAnim.ChangeTo(dailyActivityVal);
        }

        // Both operands are cast to float so the ratio is fractional, e.g. 45 of 100 gives 0.45
        // instead of integer 0.
        var progress = (float) dailyActivityVal / (float) dailyActivityMax;
        // overflow
        if (progress > 1)
        {
            progress = 1;
        }
        
        // update cur dailyActivity fg mask
        var maskRect = imgDailyActivityFgMask.GetComponent<RectTransform>();
        // Mask width is the clamped fraction of the foreground image width, e.g. 0.45 of a
        // 500-unit bar is 225, and the height is unchanged.
        maskRect.sizeDelta = new Vector2(progress * imgDailyActivityFg.GetComponent<RectTransform>().rect.width, maskRect.rect.height);
    }


    /// <summary>
    /// Unity calls this each frame, and it advances the counter animation once that animation
    /// exists.
    /// </summary>
    void Update()
    {
        if (_dailyActivityAnim != null)
        {
            _dailyActivityAnim.Update();
        }
    }

    /// <summary>
    /// Binds the three weekly chest slots to the first three weekly chest configs in table order. A
    /// count other than three is logged as an error, and at least three entries are needed for the
    /// indexing below.
    /// </summary>
    private void InitWeeklyActivity()
    {
        var weeklyWeeklyActivityChestItems = FennoDorTableTools.GetWeeklyActivityChestItems();
        if (weeklyWeeklyActivityChestItems.Count != 3)
            Debug.LogError("Wrong weekly publicchests count");
        // update weekly chests
        var dailyActivityState = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData;
        weeklyChest1.SetChestState(
            dailyActivityState.IsWeeklyChestOpenable(weeklyWeeklyActivityChestItems[0].Id),
            dailyActivityState.IsWeeklyChestOpened(weeklyWeeklyActivityChestItems[0].Id), 
            weeklyWeeklyActivityChestItems[0]);
        weeklyChest2.SetChestState(
            dailyActivityState.IsWeeklyChestOpenable(weeklyWeeklyActivityChestItems[1].Id),
            dailyActivityState.IsWeeklyChestOpened(weeklyWeeklyActivityChestItems[1].Id), 
            weeklyWeeklyActivityChestItems[1]);
        weeklyChest3.SetChestState(
            dailyActivityState.IsWeeklyChestOpenable(weeklyWeeklyActivityChestItems[2].Id),
            dailyActivityState.IsWeeklyChestOpened(weeklyWeeklyActivityChestItems[2].Id), 
            weeklyWeeklyActivityChestItems[2]);
    }
    
    /// <summary>
    /// Shows the daily reset as HH:MM and chooses the today or tomorrow text by comparing the reset
    /// date's day of month with the current local server time. A reset at 05:00 on the 14th, seen
    /// on the 13th, gives the tomorrow text with 05:00.
    /// </summary>
    private void UpdateDailyRefreshTime()
    {
        var dailyRefreshTime = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.NextLocalDailyRefreshDate();
        var curTime = ZTimeUtils.TimeStampToLocalTime(ZTimeUtils.StableServerTime);
        
        var refreshTimeStr = $"{dailyRefreshTime.Hour.ToString("D2")}:{dailyRefreshTime.Minute.ToString("D2")}";
        Debug.Log("Set txtDailyActivityRefreshTime " + refreshTimeStr);
        if (dailyRefreshTime.Day == curTime.Day)
        {
            txtDailyActivityRefreshTime.text = Singleton<ZLocalizationManager>.Instance.Translate(
                "TID_CODE_DAILY_QUEST_RESET_TODAY", refreshTimeStr);
        }
        else
        {
            txtDailyActivityRefreshTime.text = Singleton<ZLocalizationManager>.Instance.Translate(
                "TID_CODE_DAILY_QUEST_RESET_TOMORROW", refreshTimeStr);
        }
    }

    /// <summary>
    /// Unlike the daily label, a reset later on the same day shows the time left rather than the
    /// clock time: now 10:20 with a reset at 23:59 gives 13:39. On another day it shows a weekday
    /// name, translated only for Monday or Sunday, and any other weekday passes an empty name.
    /// </summary>
    private void UpdateWeeklyRefreshTime()
    {
        var refreshTime = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.NextLocalWeeklyRefreshDate();
        var curTime = ZTimeUtils.TimeStampToLocalTime(ZTimeUtils.StableServerTime);
        var timeDelta = refreshTime.Subtract(curTime);
        if (refreshTime.Day == curTime.Day)
        {
            string refreshTimeStr =String.Format("{0}:{1}", timeDelta.Hours.ToString("D2"), timeDelta.Minutes.ToString("D2"));
            Debug.Log("Set txtWeeklyActivityRefreshTime " + refreshTimeStr);
            txtWeeklyActivityRefreshTime.text = Singleton<ZLocalizationManager>.Instance.Translate(
                "TID_CODE_WEEKLY_QUEST_RESET_TIME", refreshTimeStr);
        }
        else
        {
            var weekDay = string.Empty;
            if (refreshTime.DayOfWeek == DayOfWeek.Monday)
            {
                weekDay = Singleton<ZLocalizationManager>.Instance.Translate(
                    "TID_CODE_MONDAY");
                Debug.Log("Set txtWeeklyActivityRefreshTime TID_CODE_MONDAY");
            }
            else if(refreshTime.DayOfWeek == DayOfWeek.Sunday)
            {
                weekDay = Singleton<ZLocalizationManager>.Instance.Translate(
                    "TID_CODE_SUNDAY");
                Debug.Log("Set txtWeeklyActivityRefreshTime TID_CODE_SUNDAY");
            }
            ZLocalizeLabel.SetText(txtWeeklyActivityRefreshTime, "TID_CODE_WEEKLY_QUEST_RESET_DAY", weekDay);
        }
        
        // Runs every second with the timer, so the weekly activity number is refreshed too.
        // Convert.ToInt32 needs the label to hold plain integer text and throws on separators or
        // letters. Every pass after the first writes weeklyActivity.ToString() back.
        int lastWeeklyActivity = Convert.ToInt32(txtWeeklyActivity.text);
        var weeklyActivity = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.WeeklyActivity();
        if (weeklyActivity > lastWeeklyActivity)
        {
            txtWeeklyActivity.GetComponent<Animation>().Play("fx_num_add");
        }
        
        txtWeeklyActivity.text = weeklyActivity.ToString();
    }
    
    List<ZTableDailyQuest.Entry> _sortedDailyTasks = new List<ZTableDailyQuest.Entry>();

    /// <summary>
    /// Copies all daily quest entries and sorts them: unclaimed before claimed, then accomplished
    /// before unfinished, then by Order ascending. With A claimed, B done but unclaimed and C
    /// unfinished, the order is B, C, A.
    /// </summary>
    private void InitTaskList(bool create = true)
    {
        _sortedDailyTasks.Clear();
        var dailyTaskData = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData;
        
        foreach (var config in ZTableManager.Instance.GetDailyQuest().entries)
        {
            _sortedDailyTasks.Add(config);
        }
        
        _sortedDailyTasks.Sort((a, b) =>
        {
            var aClaimed = dailyTaskData.IsDailyTaskClaimed(a.Id);
            var aFinished = dailyTaskData.IsDailyTaskAcommplished(a.Id);
            var bClaimed = dailyTaskData.IsDailyTaskClaimed(b.Id);
            var bFinished = dailyTaskData.IsDailyTaskAcommplished(b.Id);

            if (aClaimed && !bClaimed)
            {
                return 1;
            }
            if (!aClaimed && bClaimed)
            {
                return -1;
            }
            
            if(aFinished && !bFinished)
            {
                return -1;
            }
            if(!aFinished && bFinished)
            {
                return 1;
            }
            
            return a.Order - b.Order;
        });

        // Creation sets the item count once. The refresh path only redraws the shown items, so it
        // relies on the table keeping the same number of entries.
        if (create)
        {
            loopListView.InitListView(_sortedDailyTasks.Count, OnGetItemByIndex);
        }
        else
        {
            loopListView.RefreshAllShownItem();
        }
    }

    /// <summary>
    /// Item provider for LoopListView2. Out-of-range indices give null, and any other index gets a
    /// dailyTaskItem view bound to the sorted entry at that position.
    /// </summary>
    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        if (index < 0 || index >= _sortedDailyTasks.Count)
        {
            return null;
        }

        LoopListViewItem2 item = listView.NewListViewItem("dailyTaskItem");
        var itemScript = item.GetComponent<ZDailyTaskItem>();
        
        itemScript.Init(_sortedDailyTasks[index]);
        
        return item;
    }

    
    /// <summary>
    /// Sends DailyQuestDialogClose after the base close, on every close, including the one from the
    /// filter handler.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose(); 
        GetEventComp().Send(FennoDorEventBase<GameEvents.DailyQuestDialogClose>.Create());
    }
}
