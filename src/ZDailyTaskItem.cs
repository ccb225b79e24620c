/*
 * Shows one row of the daily quest list and routes its two buttons. Init keeps the quest's table
 * entry, draws the row, then subscribes to DailyTaskListRefresh so the row redraws only when that
 * event names this quest. RefreshUI reads progress, accomplished and claimed state from the user's
 * daily task data and switches the row between three states. OnGo asks other listeners to filter
 * for this quest, and OnClaim first checks whether the user is online before asking for the
 * reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZDailyTaskItem : ZComponentBase
{
	public Image imgTaskIcon;
	public Text txtTaskDesc;
	public Text txtRewardActivity;
	public Text txtProgress;
	public GameObject goTaskExecuting;
	public GameObject goTaskDone;
	public GameObject goTaskClaimed;
	public GameObject goReward;
	public GameObject goProgress;
	public GameObject goItem;
	public Image imgItem;
	public Text txtItem;

	public VerticalLayoutGroup verticalLayout;

	private ZTableDailyQuest.Entry _cfg;

	public void Init(ZTableDailyQuest.Entry cfg)
	{
		_cfg = cfg;
		RefreshUI();

		FennoDorEventComponent ec = GetEventComp();
		// Each DailyTaskListRefresh event reaches every row; the id check keeps other rows from
		// redrawing.
		ec.Listen<GameEvents.DailyTaskListRefresh>((GameEvents.DailyTaskListRefresh evt) => {
			if(evt.taskId == _cfg.Id)
				RefreshUI();
		});
	}

	private void RefreshUI()
	{
		Sprite sprite = ZResourceManager.Instance.CreateSync<Sprite>(_cfg.Icon);
		imgTaskIcon.sprite = sprite;
		txtTaskDesc.text = ZLocalizationManager.Instance.Translate(_cfg.Desc, _cfg.Param);
		txtRewardActivity.text = _cfg.RewardActivity.ToString();

		ZDailyTaskData taskData = FennoDorRuntime.Instance.userData.dailyTaskData;
		int progress = taskData.GetProgress(_cfg.Id);
		bool isAcommplished = taskData.IsDailyTaskAcommplished(_cfg.Id);
		bool isClaimed = taskData.IsDailyTaskClaimed(_cfg.Id);

		// Executing, done and claimed never show together: claimed overrides the other two, and
		// done needs accomplished and not yet claimed.
		goTaskExecuting.SetActive(!isAcommplished && !isClaimed);
		goTaskDone.SetActive(isAcommplished && !isClaimed);
		goTaskClaimed.SetActive(isClaimed);
		// Progress 3 on a quest whose Param is 5 shows as "3/5".
		txtProgress.text = progress.ToString() + "/" + _cfg.Param;

		// A zero activity reward hides the reward group, and a zero Param hides the progress
		// group.
		goReward.SetActive(_cfg.RewardActivity != 0);
		goProgress.SetActive(_cfg.Param != 0);

		// // 物品奖励
		ZTableItem.Entry cfgItem = ZTableManager.Instance.GetItemByID(_cfg.RewardItem1);
		// The item reward comes only from RewardItem1; an id with no table entry hides the item
		// group.
		if(cfgItem != null)
		{
			goItem.SetActive(true);
			imgItem.sprite = ZResourceManager.Instance.CreateSync<Sprite>(FennoDorTableTools.GetItemIcon(cfgItem.Id));
			txtItem.text = _cfg.RewardItemNum1.ToString();
		}
		else
		{
			goItem.SetActive(false);
		}

		// Forces the vertical layout to rebuild immediately, so the row's size already matches the
		// groups just shown or hidden.
		LayoutRebuilder.ForceRebuildLayoutImmediate(verticalLayout.transform as RectTransform);
	}

	public void OnGo()
	{
		Debug.LogWarning("ZDailyTaskItem.OnGo " + _cfg.Id);

		FennoDorEventComponent ec = GetEventComp();
		ec.Send(GameEvents.DailyTaskFilter.Create(_cfg));
	}

	public void OnClaim()
	{
		Debug.LogWarning("ZDailyTaskItem.OnClaim " + _cfg.Id);

		FennoDorEventComponent ec = GetEventComp();
		// The online check replies through a callback; the reward and its sound are sent only when
		// it reports the user as online.
		ec.Send(GameEvents.CheckUserOffline.Create((bool isOnline) => {
			if(isOnline) 
			{
				ec.Send(GameEvents.ClaimDailyTaskActivity.Create(_cfg.Id));
				ec.Send(GameEvents.PlaySound.Create("ui_quest_reward"));
			}
			else
			{
				// When offline, the daily quest dialog is closed and nothing is claimed.
				ZUIManager.Instance.PopDialog("Main_Daily_Quest_Dialog");
			}
		}));
	}
}
