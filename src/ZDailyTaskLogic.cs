/*
 * Runs the daily-task rules by listening on the event component. Progress events update the user's
 * daily task data and announce completion and a list refresh. Claim events redeem tasks or chests,
 * grant their items and send analytics. Purchases, shares and furniture unlocks become +1 progress
 * on the task of the matching type. Granted items are recorded in claimRewards and are flown on
 * screen only when the daily quest dialog closes. After login, a one-second timer polls the task
 * data for a refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameEvents;
using System.Collections.Generic;

public class ZDailyTaskLogic : ZLogicBase
{   
    /// <summary>
    /// Handle of the per-second refresh timer, kept so that a later LoginFinished can stop it
    /// before scheduling a new one.
    /// </summary>
    private ElsaDex.LoopedCallback _updatePerSecHdl;

    /// <summary>
    /// Set true by DailyChestSetOpen and false when a chest claim arrives; DailyChestIsOpen reports
    /// it through a callback.
    /// </summary>
    private bool isClaimDialogOpen;
    
    /// <summary>
    /// Maps item id to the total count granted since the last DailyQuestDialogClose.
    /// AddRecordReward fills it, and it is emptied once the fly animations are scheduled.
    /// </summary>
    private Dictionary<int, int> claimRewards = new Dictionary<int, int>();
    
    protected override void registerEvents()
    {
        FennoDorEventComponent ec = GetEventComp();
 
        ec.Listen<GameEvents.DailyTaskProgressUpdated>((evt) =>
        {
            SetTaskProgress(evt.taskId, evt.taskProgress);
        });
        
        ec.Listen<GameEvents.DailyTaskProgressAdded>((evt) =>
        {
            AddTaskProgress(evt.taskId, evt.deltaProgress);
        });
        
        ec.Listen<GameEvents.ClaimDailyTaskActivity>((evt) =>
        {
            ClaimDailyTask(evt.taskId);
        });
        
        ec.Listen<GameEvents.ClaimDailyTaskChest>((evt) => {
            isClaimDialogOpen = false;
            ClaimChest(evt.chestId);
        });
        
        // Sending DailyTaskProgressAdded routes the +1 through the listener above, so it goes
        // through AddTaskProgress like any other progress.
        ec.Listen<GameEvents.IAP_PurchaseVerified>((evt) =>
        {
            int taskId = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.Purchase).Id;
            ec.Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(taskId), 1));
        });
        
        ec.Listen<GameEvents.ShareCompleted>((evt) =>
        {
            int taskId = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.ShareNTimes).Id;
            GetEventComp().Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(taskId), 1));
        });
        
        ec.Listen<GameEvents.ObtainFurnitureGroup>((evt) =>
        {
            int taskId = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.UnlockNFurnitures).Id;
            ec.Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(taskId), 1));
        });
        
        ec.Listen<GameEvents.DailyTaskGo>((evt) =>
        {
            // The friends view needs a social login first. When the user is logged in, it is
            // opened through ShowFriendsDialog instead of being pushed by name.
            if(evt.cfg.RelevantDialog == "Main_Friend_Dialog") //special deal with friend dialog, because it's not actually a dialog of the game
            {
                if (!Singleton<ZSocialManagerFB>.Instance.IsLoggedIn())
                {
                    // Only button result 1 sends a manual login tagged as coming from the daily
                    // task; other results send nothing. The friends view is not opened on this
                    // path.
                    ZCommonMessageDialog dlg = ZCommonMessageDialog.Show(true, (int obj) =>
                    {
                        if (obj == 1)
                        {
                            GetEventComp().Send(GameEvents.SocialManualLogin.Create(SocialManualLogin.FromWhere.daily_task));
                        }
                    });
                    ZLocalizeLabel.SetText(dlg.titleLabel, "TID_UI_FB_BINDING_TITLE");
                    ZLocalizeLabel.SetText(dlg.messageLabel, "TID_UI_FB_BINDING_DESC");
                    ZLocalizeLabel.SetText(dlg.buttonLeftLabel, "TID_UI_NO");
                    ZLocalizeLabel.SetText(dlg.buttonRightLabel, "TID_UI_YES");
                    return;
                } 
                
            
                ec.Send(GameEvents.ShowFriendsDialog.Create());
               
                
                return;
            }
            
            // Any other task with a configured dialog name gets that dialog pushed. A non-null
            // dialog is then told which task id opened it.
            if (!GameUtils.IsConfigStringNull(evt.cfg.RelevantDialog))
            {
                FennoDorDialogBase dlg = Singleton<ZUIManager>.Instance.PushDialog(evt.cfg.RelevantDialog, null);
                if (dlg != null)
                {
                    dlg.InitForDailyTask(evt.cfg.Id);
                }
            }
        });

        ec.Listen<GameEvents.DailyQuestDialogClose>((evt) =>
        {
            // Rewards fly one after another, 0.15 s apart. With three recorded items the delays
            // are 0, 0.15 and 0.3 s, and indices 0, 1 and 2 pick each item's position offset.
            int i = 0;
            foreach (KeyValuePair<int, int> pair in claimRewards)
            {
                FlyReward(pair.Key, 0.15f * i, i);
                i++;
            }
            // Cleared after scheduling, so the next claims start a fresh batch.
            claimRewards.Clear();
        });

        ec.Listen<GameEvents.NewFeatureShown>((evt) =>
        {
            if (evt.entry.Id == "daily_quest")
            {
                ZMainDailyQuestDialog dlg = Singleton<ZUIManager>.Instance.PushDialog("Main_Daily_Quest_Dialog", null) as ZMainDailyQuestDialog;
                dlg.Init();
            }
        });
        
        ec.Listen<GameEvents.LoginFinished>((e) =>
        {
            // Stopping the previous handle keeps repeated logins from leaving more than one
            // polling timer running.
            if (_updatePerSecHdl != null)
            {
                _updatePerSecHdl.Stop();
            }
            
            _updatePerSecHdl = GameUtils.ScheduleTimedCallback(gameObject, 1, () =>
            {
                UpdateCheckTaskRefresh(); 
                return false;
            });
        });
        
        
        ec.Listen<GameEvents.DailyChestSetOpen>((e) =>
        {
            isClaimDialogOpen = true;
        });
        
        ec.Listen<GameEvents.DailyChestIsOpen>((e) =>
        {
            if (e.callBack != null)
            {
                e.callBack(isClaimDialogOpen);
            }
        });

    }

    private void UpdateCheckTaskRefresh()
    {
        // CheckTaskRefresh reports whether the task data changed. Only then are the full list and
        // the activity display told to refresh.
        bool changed = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.CheckTaskRefresh();
        if (changed)
        {
            GetEventComp().Send(FennoDorEventBase<GameEvents.DailyTaskListRefreshAll>.Create());
            GetEventComp().Send(FennoDorEventBase<GameEvents.DailyTaskActivityRefreshed>.Create());
        }
    }

    private void ClaimChest(int chestId)
    {  
        ZTableQuestActivityReward.Entry chestcfg = ZTableManager.Instance.GetQuestActivityRewardByID(chestId);
        bool result = false;
        // Only the daily and weekly chest types are claimed. Any other type leaves result false,
        // and the method returns with nothing granted.
        if (chestcfg.Type == "daily")
        {
            result = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.ClaimDailyChest(chestId);
        }
        else if (chestcfg.Type == "weekly")
        {
            result = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.ClaimWeeklyChest(chestId);
        }
        
        // A false result from the user data stops here, before any reward or analytics event is
        // sent.
        if (!result)
        {
            return;
        }

        FennoDorEventComponent ec = GetEventComp();
        // Holds the total per item id across the three reward slots and is used only for the
        // analytics event. For example, slots (5,10), (5,2) and (7,0) give {5:12, 7:0}.
        Dictionary<int, int> _rewards = new Dictionary<int, int>();
        for (int i = 0; i < 3; ++i)
        {
            int itemId = chestcfg.GetRewardItemByIndex(i);
            int itemCount = chestcfg.GetRewardItemNumByIndex(i);
            if (_rewards.ContainsKey(itemId))
            {
                _rewards[itemId] += (itemCount);
            }
            else
            {
                _rewards.Add(itemId, itemCount);
            }
            string slot = chestcfg.Type == "daily" ? "daily_activity" : "weekly_activity";

            // Only slots with a positive count and a known item are granted. In the example above,
            // item 7 is summed but not granted, and item 5 is granted twice.
            if (itemCount > 0)
            {
                ZTableItem.Entry item = ZTableManager.Instance.GetItemByID(itemId);
                if (item != null)
                {
                    ZUserData.ItemType subType = ZUserDataUtils.GetSubType(item);
                    // The sync pause for the item's sub-type is sent before the item is added. The
                    // recorded reward is flown later, when the dialog closes.
                    GetEventComp().Send(GameEvents.UserResSyncPause.Create(subType));
                    
                    ec.Send(GameEvents.UserAddItem.Create(itemId, itemCount, slot));
                    
                    // Recorded so that DailyQuestDialogClose can fly it later.
                    AddRecordReward(itemId, itemCount);
                }
            }
        }

        //完成红点信号推送
        ec.Send(FennoDorEventBase<DailyTaskActivityRefreshed>.Create());
        
        /////////消耗埋点///////////
        ec.Send(GameEvents.ZGB_SendChestOpenBi.Create(chestcfg.Type == "daily" ? "daily_activity" : "weekly_activity", chestcfg.Id, null,
            0, Singleton<FennoDorRuntime>.Instance.userData.GetGems(), _rewards));
    }
    
    private void ClaimDailyTask(int taskId)
    {
        // ClaimDailyActivity decides whether the task can be claimed. On false, no refresh, reward
        // or analytics event is sent.
        bool result = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.ClaimDailyActivity(taskId);
        
        if (!result) return;
        
        FennoDorEventComponent ec = GetEventComp();
        //刷新任务
        ec.Send(GameEvents.DailyTaskListRefresh.Create(taskId));
        
        // The refresh events go out before the reward is granted: first the single task row, then
        // the whole list, then the activity display.
        ec.Send(FennoDorEventBase<DailyTaskListRefreshAll>.Create());
        
        ec.Send(FennoDorEventBase<DailyTaskActivityRefreshed>.Create());
        
        ZTableDailyQuest.Entry cfg = ZTableManager.Instance.GetDailyQuestByID(taskId);
        
        ////发奖励
        
        ZTableItem.Entry item = ZTableManager.Instance.GetItemByID(cfg.RewardItem1);
        // Only reward item 1 is granted. An id with no item table entry grants nothing, but the
        // analytics event below is still sent.
        ZUserData.ItemType subType;
        if (item != null)
        {
            subType = ZUserDataUtils.GetSubType(item);
            GetEventComp().Send(GameEvents.UserResSyncPause.Create(subType));
            
            GetEventComp().Send(GameEvents.UserAddItem.Create(cfg.RewardItem1, cfg.RewardItemNum1, "daily_quest"));
            ec.Send(GameEvents.PlaySound.Create("ui_questreward"));
            AddRecordReward(cfg.RewardItem1, cfg.RewardItemNum1);
        }

        // Activity values are read after the claim. The value before the claim is derived by
        // subtracting the task's RewardActivity: 40 after with a reward of 10 reports 30 before.
        ZDailyTaskData taskData = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData;
        int diamond = 0;
        // diamond is non-zero only when the reward item's sub-type is GEM, so any other reward
        // reports 0 gems to analytics.
        ZTableItem.Entry itemCfg = ZTableManager.Instance.GetItemByID(cfg.RewardItem1);
        if (itemCfg != null)
        {
            ZUserData.ItemType type = ZUserDataUtils.GetSubType(itemCfg);
            if (type == ZUserData.ItemType.GEM)
            {
                diamond = cfg.RewardItemNum1;
            }
        }
        //////埋点 每日任务//////
        ec.Send(GameEvents.ZGB_SendDailyQuestBi.Create(cfg.Id, cfg.Type, taskData.DailyActivity() - cfg.RewardActivity, taskData.DailyActivity(),
            diamond, taskData.DailyActivity(), taskData.WeeklyActivity()));
        
    }
    
    private void SetTaskProgress(int taskId, int progress)
    {
        // SetProgress returns whether this change finished the task. The completion event is sent
        // before the list refresh.
        bool isTaskFinished = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.SetProgress(taskId, progress);
        FennoDorEventComponent ec = GetEventComp();
        //任务完成信号
        if (isTaskFinished)
        {
            ec.Send(DailyTaskProgressAccomplished.Create(taskId));
        }

        //刷新任务
        ec.Send(DailyTaskListRefresh.Create(taskId));
    }
    
    private void AddTaskProgress(int taskId, int delta)
    {
        // Same flow as SetTaskProgress, except that the delta is added to the stored progress
        // instead of replacing it.
        bool isTaskFinished = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.AddProgress(taskId, delta);
        FennoDorEventComponent ec = GetEventComp();
        //任务完成信号
        if (isTaskFinished)
        {
            
            ec.Send(DailyTaskProgressAccomplished.Create(taskId));
        }

        //刷新任务
        ec.Send(DailyTaskListRefresh.Create(taskId));
    }

    /// <summary>
    /// Adds count to the running total for the id, starting a new id at 0. For example, 5 and then
    /// 2 for the same id records 7.
    /// </summary>
    private void AddRecordReward(int type, int count)
    {
        if (!claimRewards.ContainsKey(type))
        {
            claimRewards[type] = 0;
        }

        claimRewards[type] += count;
    }

    
    private void FlyReward(int itemId, float delay, int index)
    {
        // Each fly is delayed on the runtime singleton. It sends UserAddItemWithAnim with count 0
        // and the offset for its index through the global event manager, not through this logic's
        // event component.
        MonoBehaviourExt.Delay(Singleton<FennoDorRuntime>.Instance, delay, () =>
        {
            Vector3 posOffset = ZUserDataUtils.GetAddItemPosOffset(index);
               
            Singleton<ZEventManager>.Instance.Send(GameEvents.UserAddItemWithAnim.Create(itemId, 0, "daily_quest", posOffset));
        });
    }
}
