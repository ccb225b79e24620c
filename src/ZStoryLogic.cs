/*
 * Runs table-defined story sequences. Game events such as the main dialog being pushed, the rename
 * dialog closing, coin or beauty changes, a tutorial ending, and room or furniture unlocks are
 * each mapped to a story entry, which starts only if no unpassed story is already current. A
 * started story hides the main-dialog UI, is recorded as the user's running story, and walks its
 * step list by index, pushing one story dialog per step. Story events from those dialogs then call
 * NextStep, NextStory, SkipStoryChain or JumpToLastStep. Ending a story saves it as passed with
 * the chosen option, restores the UI, fires its configured follow-up events and reports the reward
 * items collected. The per-story state in _currentStory, _currentStepIndex, _currentStoryStep and
 * _choiceInCurrentStory is reset together by ReleaseCurrentStory.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ZStoryLogic : ZLogicBase
{
    /// <summary>
    /// Upper bound on the next-event slots read from a story in GetNextStoryIdIfExists and
    /// EndCurrentStory. The IsOpenDialogInStoryEnd listener writes its own literal 3 instead of
    /// using this field.
    /// </summary>
    int MAX_TRIGGER_COUNT = 3;

    /// <summary>
    /// Set to true right after TriggerStory sends the hide-UI event and back to false when
    /// EndCurrentStory sends the show-UI event. It is reported to IsUIElementsHiddenByStory queries
    /// and in CurrentStoryId.
    /// </summary>
    bool _hasHiddenUIElements = false;

    /// <summary>
    /// Set when a room unlock arrives while no Main_Dialog exists. The next Main_Dialog push
    /// retries the NewRoomUnlocked trigger with _newRoomId, and clears both fields only if that
    /// trigger starts a story.
    /// </summary>
    bool _newRoomUnlockedButMainDlgIsLoading = false;
    int _newRoomId = 1;

    /// <summary>
    /// A non-null value means a story is current, which is what HasStoryRunning reports. The two
    /// TryToTriggerStory overloads assign it before TriggerStory validates it, and TriggerStory
    /// sets it back to null on rejection.
    /// </summary>
    private ZTableStory.Entry _currentStory = null;
    /// <summary>
    /// Index into the current story's dialog list. It is 0 when a story starts and -1 after
    /// ReleaseCurrentStory.
    /// </summary>
    private int _currentStepIndex = -1;
    private ZTableStoryContent.Entry _currentStoryStep = null;
    private ZStoryDialogBase _currentDialog = null;
    /// <summary>
    /// One-based option id chosen through NextStory, where 0 means no choice was made.
    /// EndCurrentStory saves it as the passed option.
    /// </summary>
    private int _choiceInCurrentStory = 0;

    /// <summary>
    /// Maps reward item id to the number of times it was granted. It is cleared in TriggerStory,
    /// filled by AddRewardItemsInAStory, and sent with ZGB_SendStoryBi at the end of
    /// EndCurrentStory.
    /// </summary>
    private Dictionary<int, int> m_rewardItemsInAStory = new Dictionary<int, int>();

    /// <summary>
    /// Builds a debug string of the form "id, flag", for example "s1, True". With no story it
    /// yields ", False".
    /// </summary>
    public string CurrentStoryId()
    {
        if(_currentStory == null)
        {
            return ", " + _hasHiddenUIElements;
        }

        return _currentStory.Id + ", " + _hasHiddenUIElements;
    }

    public ZStoryLogic()
    {
    }

    void StoryDebug(string log)
    {
        Debug.LogWarning(log);
    }

    /// <summary>
    /// Every listener is registered here. Story progress is driven entirely by these handlers and
    /// by the delayed callbacks they schedule.
    /// </summary>
    protected override void registerEvents()
    {
        FennoDorEventComponent eventComp = GetEventComp();

        eventComp.Listen<GameEvents.UserDataLoaded>(delegate (GameEvents.UserDataLoaded evt)
        {
            // Unless the account merge kept local data, a running story is ended with donotSave.
            // SetStoryPassed is then not called, and none of the story's follow-up events are
            // fired.
            if(Singleton<ZAccountManager>.Instance.lastTimeMergeResult != ZUserVersionMap.RecordMergeResult.UseLocal)
            {
                if (_currentStory != null)
                {
                    EndCurrentStory(donotTriggerNext: true, donotSave: true);
                }
            }
        });

        eventComp.Listen<GameEvents.StoryNextStep>(delegate (GameEvents.StoryNextStep evt) {
            NextStep();
        });

        // optId is one-based. NextStory reads option slot optId - 1 of the current step.
        eventComp.Listen<GameEvents.StoryNextStory>(delegate (GameEvents.StoryNextStory evt) {
            NextStory(evt.optId);
        });

        eventComp.Listen<GameEvents.StorySkip>(delegate (GameEvents.StorySkip evt) {
            SkipStoryChain();
        });

        // The story is ended and saved, but donotTriggerNext suppresses next-story, tutorial and
        // reward-dialog follow-ups. A type-4 item follow-up is still granted, because TriggerEvent
        // checks donotTriggerNext only for types 1 to 3.
        eventComp.Listen<GameEvents.StoryForceFinishAll>(delegate (GameEvents.StoryForceFinishAll evt) {
            if (_currentStory != null)
            {
                EndCurrentStory(donotTriggerNext: true);
            }
        });

        eventComp.Listen<GameEvents.StoryJumpToLastStep>(delegate (GameEvents.StoryJumpToLastStep evt) {
            StoryDebug("Story 100 " + _currentStory);
            // The current dialog is closed before the jump, so the last step's dialog is pushed on
            // its own.
            eventComp.Send(GameEvents.StoryCloseCurrentDialog.Create());
            StoryDebug("Story 101 " + _currentStory);
            JumpToLastStep();
        });

        eventComp.Listen<GameEvents.IsUIElementsHiddenByStory>(delegate (GameEvents.IsUIElementsHiddenByStory evt) {
            evt.callback(_hasHiddenUIElements);
        });

        eventComp.Listen<GameEvents.IsOpenDialogInStoryEnd>(delegate (GameEvents.IsOpenDialogInStoryEnd evt) {

            // Answers true only when the current step is the story's last step and one of its
            // first three next-event slots has type 3, which TriggerEvent treats as a dialog name
            // to push. The scan stops at the first slot whose type is 0 or less. For example,
            // types [4,3,0] give true, while [1,0,3] give false.
            if (_currentStory == null)
            {
                evt.callback(false);
            }
            else if (_currentStoryStep == null)
            {
                evt.callback(false);
            }
            else if (FennoDorTableTools.GetLastStepOfStory(_currentStory) != evt.currentStep)
            {
                evt.callback(false);
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    int nextEvtType = _currentStory.GetNextEventTypeByIndex(i);
                    if (nextEvtType <= 0)
                    {
                        break;
                    }
                    if (nextEvtType == 3)
                    {
                        evt.callback(true);
                        return;
                    }
                }
                evt.callback(false);
            }
        });

        eventComp.Listen<GameEvents.HasStoryRunning>(delegate (GameEvents.HasStoryRunning evt) {
            evt.callback(HasStoryRunning);
        });

        //自动剧情触发
        eventComp.Listen<ZUIEvents.DialogPush>(delegate (ZUIEvents.DialogPush evt) {
            StoryDebug("GetEvent");
            // Candidate triggers are tried in a fixed priority: the deferred room unlock, the
            // name-change tutorial, the return-home trigger by player level, resuming the saved
            // running story, and then the untriggered furniture-group-unlocked and
            // furniture-group-shown stories. Each later candidate runs only while flag is still
            // false.
            if (evt.dialogName == "Main_Dialog")
            {
                // If this retry starts no story, the deferred flag stays set, so a later
                // Main_Dialog push tries again.
                if(_newRoomUnlockedButMainDlgIsLoading)
                {
                    bool triggered = TryToTriggerStory(ZStoryTriggerType.NewRoomUnlocked, _newRoomId.ToString());
                    if(triggered)
                    {
                        _newRoomUnlockedButMainDlgIsLoading = false;
                        _newRoomId = 1;
                        return;
                    }
                }

                ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;

                // Between passing new_player_1 and new_player_2, the name-change dialog is shown
                // instead of any story. Its pop-finish handler below then fires the RenameFteDone
                // trigger.
                if (userData.IsStoryPassed("new_player_1") && !userData.IsStoryPassed("new_player_2"))
                {
                    FennoDorDialogBase zgdb = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Name_Change_Dialog");
                    zgdb.InitForFTE("new_player_1");
                    return;
                }

                bool flag = TryToTriggerStory(ZStoryTriggerType.GameToHome, Singleton<FennoDorRuntime>.Instance.userData.GetLevel().ToString());

                if(!flag)
                {
                    // TriggerStory sets currentRunningStory and EndCurrentStory clears it, so a
                    // non-empty value names a story that was started but not ended. Calling
                    // TriggerStory on it restarts the story from step 0, unless it is already
                    // passed, in which case TriggerStory rejects it.
                    string currentRunningStory = userData.currentRunningStory;
                    if (!string.IsNullOrEmpty(currentRunningStory))
                    {
                        ZTableStory.Entry entryFromCurrentRunningStory = ZTableManager.Instance.GetStoryByID(currentRunningStory);
                        if(entryFromCurrentRunningStory != null)
                        {
                            flag = TryToTriggerStory(entryFromCurrentRunningStory);
                        }
                    }
                }

                if(!flag)
                {
                    ZTableStory.Entry story = null;
                    story = FennoDorTableTools.GetUntriggeredStoryForFurGroupUnlocked();
                    if (story != null)
                    {
                        flag = TryToTriggerStory(story);
                    }
                }

                if (!flag)
                {
                    ZTableStory.Entry story = null;
                    story = FennoDorTableTools.GetUntriggeredStoryForFurGroupShown();
                    if (story != null)
                    {
                        flag = TryToTriggerStory(story);
                    }
                }
            }
        });

        //改名结束，触发剧情
        eventComp.Listen<ZUIEvents.DialogPopFinish>(delegate (ZUIEvents.DialogPopFinish evt) {
            StoryDebug("GetEvent");
            // Only the closing of the name-change dialog triggers a story here. The trigger
            // parameter is the player level as a string.
            if (evt.dialogName == "Main_Name_Change_Dialog")
            {
                TryToTriggerStory(ZStoryTriggerType.RenameFteDone, Singleton<FennoDorRuntime>.Instance.userData.GetLevel().ToString());
            }
        });

        eventComp.Listen<UserDataProps.Coin>(delegate (UserDataProps.Coin evt) {
            if (Singleton<FennoDorRuntime>.Instance.userData == null)
            {
                return;
            }

            // The current coin total, as a string, is the trigger parameter, so the stories
            // eligible for this trigger are those whose lookup by type and parameter matches that
            // exact total.
            TryToTriggerStory(ZStoryTriggerType.CoinChange, Singleton<FennoDorRuntime>.Instance.userData.GetCoins().ToString());
        });

        eventComp.Listen<UserDataProps.Beauty>(delegate (UserDataProps.Beauty evt) {
            if (Singleton<FennoDorRuntime>.Instance.userData == null)
            {
                return;
            }

            ZTableStory.Entry story = FindStoryForBeauty();
            if (story != null)
            {
                TryToTriggerStory(story);
            }
        });

        eventComp.Listen<GameEvents.FteEnd>(delegate (GameEvents.FteEnd evt) {
            TryToTriggerStory(ZStoryTriggerType.FteDone, evt.fteId);
        });

        eventComp.Listen<GameEvents.NewRoomUnlocked>(delegate (GameEvents.NewRoomUnlocked evt)
        {
            // Only one pending room id is kept. If two rooms unlock before Main_Dialog appears,
            // only the second is retried.
            if (Singleton<ZUIManager>.Instance.FindDialogByName("Main_Dialog") != null)
            {
                TryToTriggerStory(ZStoryTriggerType.NewRoomUnlocked, evt.roomData.id.ToString());
            }
            else
            {
                _newRoomUnlockedButMainDlgIsLoading = true;
                _newRoomId = evt.roomData.id;
            }
        });

        eventComp.Listen<GameEvents.ObtainFurnitureGroup>(delegate (GameEvents.ObtainFurnitureGroup evt)
        {
            // For each story that needs furniture records, this group id is appended to the
            // story's stored extra record, which is then persisted. The first story whose record
            // meets its condition is scheduled and the loop stops. Stories after that one do not
            // get this group id recorded.
            List<ZTableStory.Entry> recordNeededList = FennoDorTableTools.IsFurnitureActionRecordNeeded();
            ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;

            if (recordNeededList.Count > 0)
            {
                foreach (ZTableStory.Entry story in recordNeededList)
                {
                    JSONObject jsonStory = userData.GetStoryExtraRecords(story.Id);   //<fur_group_id, fur_id>
                    ZFurnitureUnlockExtraInfo furnitureUnlockExtraInfo = new ZFurnitureUnlockExtraInfo();
                    furnitureUnlockExtraInfo.FromJson(jsonStory);
                    furnitureUnlockExtraInfo.furnitureGroupIds.Add(evt.furnitureGroupId);

                    userData.SetStoryExtraRecords(story.Id, furnitureUnlockExtraInfo.ToJson());

                    // TriggerPara must be numeric. Convert.ToInt32 throws a FormatException on
                    // other text.
                    int param = System.Convert.ToInt32(story.TriggerPara);
                    if(furnitureUnlockExtraInfo.MatchCondition(param))
                    {
                        // After the one-second delay, TryToTriggerStory checks again whether an
                        // unpassed story is current, and can refuse.
                        this.Delay(1.0f, delegate ()
                        {
                            TryToTriggerStory(story);
                        });
                        break;
                    }
                }
            }
        });
        eventComp.Listen<GameEvents.FurnitureGroupUnlocked>(delegate (GameEvents.FurnitureGroupUnlocked evt)
        {
            // At most one entry is ever added here, so the sort and the last-element pick simply
            // return that entry when it exists.
            List<ZTableStory.Entry> choiceList = new List<ZTableStory.Entry>();
            StoryDebug("Story trigger 9: " + evt.furnitureGroupData.id);
            ZTableStory.Entry triggeredStory = FindStoryForFurnitureGroupSet(evt.furnitureGroupData.id, 9);
            if (triggeredStory != null)
            {
                choiceList.Add(triggeredStory);
            }
            choiceList.Sort(delegate (ZTableStory.Entry a, ZTableStory.Entry b)
            {
                return a.Order - b.Order;
            });

            if(choiceList.Count > 0) {
                this.Delay(1.0f, delegate () {
                    TryToTriggerStory(choiceList[choiceList.Count-1]);
                });
            }
        });
        eventComp.Listen<GameEvents.ZGH_FirstFurnitureSetInFurnitureGroup>(delegate (GameEvents.ZGH_FirstFurnitureSetInFurnitureGroup evt)
        {
            // Unlike the ObtainFurnitureGroup handler, every matching record-needed story is
            // collected with no early stop, and the trigger-8 story for the furniture's group is
            // added as well. The entry with the highest Order is triggered after one second.
            List<ZTableStory.Entry> choiceList = new List<ZTableStory.Entry>();

            List<ZTableStory.Entry> recordNeededList = FennoDorTableTools.IsFurnitureActionRecordNeeded();
            ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;

            if (recordNeededList.Count > 0)
            {
                foreach (ZTableStory.Entry storyInfo in recordNeededList)
                {
                    // Record-needed stories without a pre-story are skipped here and get no
                    // furniture id recorded.
                    if (storyInfo == null || GameUtils.IsConfigStringNull(storyInfo.PreStoryId))
                    {
                        continue;
                    }

                    JSONObject jsonStory = userData.GetStoryExtraRecords(storyInfo.Id);   //<fur_group_id, fur_id>
                    ZFurnitureUnlockExtraInfo furnitureUnlockExtraInfo = new ZFurnitureUnlockExtraInfo();
                    furnitureUnlockExtraInfo.FromJson(jsonStory);
                    furnitureUnlockExtraInfo.furnitureIds.Add(evt.furnitureEntry.Id);

                    userData.SetStoryExtraRecords(storyInfo.Id, furnitureUnlockExtraInfo.ToJson());

                    int param = System.Convert.ToInt32(storyInfo.TriggerPara);
                    if (furnitureUnlockExtraInfo.MatchCondition(param))
                    {
                        choiceList.Add(storyInfo); 
                    }
                }
            }
            StoryDebug("Story trigger 8: " + evt.furnitureEntry.Id);

            ZTableFurnitureGroup.Entry group = FennoDorTableTools.FindGroupForFurniture(evt.furnitureEntry.Id);
            // The group is dereferenced directly, so the furniture is expected to belong to a
            // group.
            ZTableStory.Entry triggeredStory = FindStoryForFurnitureGroupSet(group.Id, 8);
            if (triggeredStory != null)
            {
                choiceList.Add(triggeredStory);
            }
            // The sort is ascending by Order, so the last element has the highest Order. For
            // example, Orders 2 and 5 select the story with Order 5.
            choiceList.Sort(delegate (ZTableStory.Entry a, ZTableStory.Entry b)
            {
                return a.Order - b.Order;
            });

            if (choiceList.Count > 0)
            {
                this.Delay(1.0f, delegate ()
                {
                    TryToTriggerStory(choiceList[choiceList.Count - 1]);
                });
            }
        });
    }

    public bool HasStoryRunning
    {
        get
        {
            return _currentStory != null;
        }
    }

    /// <summary>
    /// Scans every story with Trigger 9 and maps its TriggerPara item id to a furniture group. It
    /// keeps the stories whose group matches, compared as decimal strings, and returns the one with
    /// the highest Order, or null if none match.
    /// </summary>
    private ZTableStory.Entry FindStoryForFurnitureGroupUnlocked(int groupIdUnlocked)
    {
        List<ZTableStory.Entry> choiceList = new List<ZTableStory.Entry>();
        foreach (ZTableStory.Entry storyInfo in ZTableManager.Instance.GetStory().entries)
        {
            if (storyInfo.Trigger == 9)
            {
                int itemId = System.Convert.ToInt32(storyInfo.TriggerPara);
                int groupId = FennoDorTableTools.GetFurnitureGroupByItemId(itemId).Id;
                if (groupIdUnlocked.ToString() == groupId.ToString())
                {
                    choiceList.Add(storyInfo);
                }
            }
        }
        choiceList.Sort(delegate (ZTableStory.Entry a, ZTableStory.Entry b)
        {
            return a.Order - b.Order;
        });
        if (choiceList.Count > 0)
        {
            return choiceList[choiceList.Count - 1];
        }
        return null;
    }

    /// <summary>
    /// Same scan as above with the trigger type given by the caller. It is called with 8 for a
    /// first furniture set and with 9 for a group unlock.
    /// </summary>
    private ZTableStory.Entry FindStoryForFurnitureGroupSet(int groupIdSet, int triggerType)
    {
        List<ZTableStory.Entry> choiceList = new List<ZTableStory.Entry>();
        foreach (ZTableStory.Entry storyInfo in ZTableManager.Instance.GetStory().entries)
        {
            if (storyInfo.Trigger == triggerType)
            {
                int itemId = System.Convert.ToInt32(storyInfo.TriggerPara);
                int groupId = FennoDorTableTools.GetFurnitureGroupByItemId(itemId).Id;
                if (groupIdSet.ToString() == groupId.ToString())
                {
                    choiceList.Add(storyInfo);
                }
            }
        }
        choiceList.Sort(delegate (ZTableStory.Entry a, ZTableStory.Entry b)
        {
            return a.Order - b.Order;
        });
        if (choiceList.Count > 0)
        {
            return choiceList[choiceList.Count - 1];
        }
        return null;
    }

    /// <summary>
    /// Picks among stories with Trigger 4, reading TriggerPara as a room id and Trigger2para as a
    /// beauty threshold. A story qualifies when the room yields room data and the threshold is at
    /// most the room's beauty value; for example, a threshold of 100 qualifies at a beauty value of
    /// 120. Only the qualifying story with the highest Order is returned. If that story is already
    /// passed, TriggerStory rejects it and no lower one is tried.
    /// </summary>
    private ZTableStory.Entry FindStoryForBeauty()
    {
        ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
        ZOwnedHousesData housesData = userData.ownedHouses;
        List<ZTableStory.Entry> choiceList = new List<ZTableStory.Entry>();
        foreach (ZTableStory.Entry storyInfo in ZTableManager.Instance.GetStory().entries)
        {
            if (storyInfo.Trigger == 4)
            {
                int roomId = System.Convert.ToInt32(storyInfo.TriggerPara);
                int valueFromStory = System.Convert.ToInt32(storyInfo.Trigger2para);

                ZRoomData roomData = null;
                ZTableRoom.Entry roomEntry = ZTableManager.Instance.GetRoomByID(roomId);
                // The return value is ignored, and the story counts only if the out parameter is
                // filled.
                housesData.isRoomUnlocked(roomEntry, out roomData);
                if (roomData != null && valueFromStory <= roomData.beautyValue)
                {
                    choiceList.Add(storyInfo);
                }
            }
        }
        choiceList.Sort(delegate (ZTableStory.Entry a, ZTableStory.Entry b)
        {
            return a.Order - b.Order;
        });
        if (choiceList.Count > 0)
        {
            return choiceList[choiceList.Count - 1];
        }
        return null;
    }

    /// <summary>
    /// If the current story is already passed, it is ended without follow-ups before the lookup. If
    /// it is not passed, nothing starts and false is returned. Otherwise the result of TriggerStory
    /// is returned.
    /// </summary>
    private bool TryToTriggerStory(ZStoryTriggerType type, string para)
    {
        if (_currentStory != null)
        {
            if (Singleton<FennoDorRuntime>.Instance.userData.IsStoryPassed(_currentStory.Id))
            {
                EndCurrentStory(donotTriggerNext: true);
            }
            else
            {
                return false;
            }
        }

        StoryDebug("TryToTriggerStory");

        ZTableStory.Entry triggeredStory = FennoDorTableTools.GetStoryByTriggerTypeAndPara((int)type, para);
        if (triggeredStory != null)
        {
            _currentStory = triggeredStory;
            StoryDebug("Story 000 " + _currentStory);

            bool ret = TriggerStory();

            return ret;
        }

        return false;
    }

    /// <summary>
    /// Unlike the overload above, a passed current story is simply overwritten here, without
    /// EndCurrentStory. For it, no StoryEnd or show-UI event is sent and no BI report is made.
    /// </summary>
    private bool TryToTriggerStory(ZTableStory.Entry story)
    {
        if (_currentStory != null)
        {
            if (!Singleton<FennoDorRuntime>.Instance.userData.IsStoryPassed(_currentStory.Id))
            {
                return false;
            }

        }

        StoryDebug("TryToTriggerStory");

        _currentStory = story;

        StoryDebug("Story 001 " + _currentStory);

        bool ret = TriggerStory();

        return ret;
    }

    /// <summary>
    /// Requires _currentStory to be set. Every rejection clears it and returns false. The
    /// pre-story, when configured, must be passed, and when PreStoryOption is above 0 the saved
    /// option must match it; PreStoryOption 2, for example, requires option 2 to have been chosen
    /// in the pre-story. The story itself must not be passed. Once it starts, true is returned.
    /// </summary>
    private bool TriggerStory()
    {
        StoryDebug("TriggerStory");

        // 检查前置剧情 PreConditions
        if (!GameUtils.IsConfigStringNull(_currentStory.PreStoryId))
        {
            if (!Singleton<FennoDorRuntime>.Instance.userData.IsStoryPassed(_currentStory.PreStoryId))
            {
                StoryDebug("Story 002 " + _currentStory.Id + ", " + _currentStory.PreStoryId);
                _currentStory = null;
                return false;
            }
            if (_currentStory.PreStoryOption > 0)
            {
                if (Singleton<FennoDorRuntime>.Instance.userData.GetPassedStoryOptionId(_currentStory.PreStoryId) != _currentStory.PreStoryOption)
                {
                    _currentStory = null;
                    StoryDebug("Story 003 " + _currentStory);
                    return false;
                }
            }
        }
        if (Singleton<FennoDorRuntime>.Instance.userData.IsStoryPassed(_currentStory.Id))
        {
            _currentStory = null;
            StoryDebug("Story 004 " + _currentStory);
            return false;
        }

        // Dialogs above level 1 are cleared before the story's first dialog is pushed, so the
        // story dialog is pushed onto that cleared stack.
        Singleton<ZUIManager>.Instance.ClearDialogsTillLevel(1);

        // Persisting the running story id lets a later Main_Dialog push restart this story if it
        // never reaches EndCurrentStory.
        Singleton<FennoDorRuntime>.Instance.userData.currentRunningStory = _currentStory.Id;
        GetEventComp().Send(GameEvents.SetAllMainDialogUiElementInvisible.Create());
        StoryDebug("Story 100 " + _hasHiddenUIElements);
        _hasHiddenUIElements = true;

        GetEventComp().Send(GameEvents.StoryStart.Create(_currentStory.Id));

        // Reward counting restarts with each story.
        m_rewardItemsInAStory.Clear();

        _currentStepIndex = 0;
        int currentStepId = _currentStory.GetDialogByIndex(_currentStepIndex);
        _currentStoryStep = ZTableManager.Instance.GetStoryContentByID(currentStepId);
        StoryDebug("TriggerStory _currentStoryStep " + currentStepId);

        TriggerStoryStep();

        return true;
    }

    /// <summary>
    /// Only the reference to the dialog is dropped. The dialog itself is not closed here.
    /// </summary>
    private void ReleaseCurrentStep()
    {
        if (_currentDialog != null)
        {
            _currentDialog = null;
        }
    }

    private void TriggerStoryStep()
    {
        StoryDebug("TriggerStoryStep");
        ReleaseCurrentStep();

        string uiDialogText = string.Empty;
        // The dialog name is built from the step type, so Type 2 gives "Main_Story_Type_2_Dialog".
        if (_currentStoryStep.Type != 0x05)     //显示组件弹出   酒馆剧情专属
        {
            uiDialogText = "Main_Story_Type_" + _currentStoryStep.Type.ToString() + "_Dialog";
        }
        else
        {
            uiDialogText = "Main_Story_Type_0_Dialog";
        }
        {
            // The pushed dialog receives both the story and the step. Closing it and advancing the
            // story happen through the story events handled in registerEvents.
            ZStoryDialogBase dlg = (Singleton<ZUIManager>.Instance.PushDialog(uiDialogText) as ZStoryDialogBase);
            dlg.Init(_currentStory, _currentStoryStep);

            _currentDialog = dlg;

            StoryDebug("TriggerStoryStep, dlg name = " + uiDialogText);
        }
    }

    private void SkipStoryChain()
    {
        // A SkipType of 0 makes the current story unskippable, and the skip request is ignored.
        if(_currentStory.SkipType == 0)
        {
            return;
        }

        // The current story and its chain of SkipType 1 successors are each saved as passed with
        // option 10. None of them goes through EndCurrentStory, so their follow-up events do not
        // fire. The first successor that is not skippable is then started. When there is no such
        // successor, _currentStory is left unchanged.
        List<ZTableStory.Entry> skippableList = new List<ZTableStory.Entry>();
        ZTableStory.Entry restStory = GetStoryChain(_currentStory, skippableList);
        foreach (ZTableStory.Entry story in skippableList)
        {
            DoSkipStory(story);
        }

        if (restStory != null)
        {
            _currentStory = restStory;
            StoryDebug("Story 005 " + _currentStory);

            TriggerStory();
        }
    }

    private void DoSkipStory(ZTableStory.Entry story)
    {
        SaveStoryData(story.Id, 10);//10为跳过选项
    }

    /// <summary>
    /// Reads up to MAX_TRIGGER_COUNT next-event slots and stops at the first slot of type 0. It
    /// returns the parameter of the first type-1 slot, or an empty string. For example, types
    /// [4,1,…] return slot 1's parameter.
    /// </summary>
    private string GetNextStoryIdIfExists(ZTableStory.Entry story)
    {
        string nextStoryId = string.Empty;

        for (int i = 0; i < MAX_TRIGGER_COUNT; i++)
        {
            if (story.GetNextEventTypeByIndex(i) == 0)
            {
                break;
            }
            if (story.GetNextEventTypeByIndex(i) == 1)
            {
                nextStoryId = story.GetNextEventParamByIndex(i);
                break;
            }
        }

        return nextStoryId;
    }

    /// <summary>
    /// The starting story is always added to skippableList. Next-story links are then followed
    /// while the looked-up story exists, collecting SkipType 1 stories and returning the first
    /// other one. For example, A→B(skip 1)→C(skip 0) gives the list [A,B] and returns C, while a
    /// chain that just ends returns null.
    /// </summary>
    private ZTableStory.Entry GetStoryChain(ZTableStory.Entry story, List<ZTableStory.Entry> skippableList)
    {
        skippableList.Add(story);

        string nextStoryId = GetNextStoryIdIfExists(story);
        ZTableStory.Entry nextStory = ZTableManager.Instance.GetStoryByID(nextStoryId);
        while (nextStory != null)
        {
            if (nextStory.SkipType == 1)
            {
                skippableList.Add(nextStory);
            }
            else
            {
                return nextStory;
            }
            nextStoryId = GetNextStoryIdIfExists(nextStory);
            nextStory = ZTableManager.Instance.GetStoryByID(nextStoryId);
        }

        return null;
    }

    private void NextStory(int optionId = 0)
    {
        // The chosen option decides the action, and its type is read from the step's option slot
        // optionId - 1.
        _choiceInCurrentStory = optionId;

        int nextEvtType = _currentStoryStep.GetOptionTypeByIndex(_choiceInCurrentStory - 1);
        string nextStoryId = string.Empty;
        string nextFteId = string.Empty;
        string nextRewardUiId = string.Empty;
        string nextRewardItemId = string.Empty;

        int currentStepId = _currentStoryStep.Id;

        if (nextEvtType == 1)   //下个剧情ID
        {
            nextStoryId = _currentStoryStep.GetOptionParamByIndex(_choiceInCurrentStory - 1);
        }
        else if (nextEvtType == 2)   //新手引导FTE
        {
            nextFteId = _currentStoryStep.GetOptionParamByIndex(_choiceInCurrentStory - 1);
        }
        else if (nextEvtType == 3)   //奖励界面
        {
            nextRewardUiId = _currentStoryStep.GetOptionParamByIndex(_choiceInCurrentStory - 1);
        }
        else if (nextEvtType == 4)   //奖励物品
        {
            nextRewardItemId = _currentStoryStep.GetOptionParamByIndex(_choiceInCurrentStory - 1);
        }
        else if (nextEvtType == 5)   //跳出剧情
        {
            // Type 5 reuses nextRewardItemId to hold the item id whose furniture panel is opened
            // below.
            nextRewardItemId = _currentStoryStep.GetOptionParamByIndex(_choiceInCurrentStory - 1);
        }

        if (_currentStory != null)
        {
            // A type-4 item is counted before EndCurrentStory sends the BI report, but it is
            // granted only after the story has ended.
            if (nextEvtType == 4)
            {
                int itemId4RewardInAStory = System.Convert.ToInt32(nextRewardItemId);
                AddRewardItemsInAStory(itemId4RewardInAStory);
            }

            // toTriggerNext is passed as donotTriggerNext. When the option leads to a story or a
            // tutorial, the ending story's own next-story, tutorial and reward-dialog follow-ups
            // are suppressed, so only the option's target runs.
            bool toTriggerNext = !GameUtils.IsConfigStringNull(nextStoryId) || !GameUtils.IsConfigStringNull(nextFteId);
            EndCurrentStory(toTriggerNext);
        }

        StoryDebug("nextTriggerType = " + nextEvtType + ", nextStoryId = " + nextStoryId + ", nextFteId = " + nextFteId);
        if (nextEvtType == 1 && !GameUtils.IsConfigStringNull(nextStoryId))
        {
            // TriggerStory still applies the prerequisite and passed checks to this target.
            ZTableStory.Entry story = ZTableManager.Instance.GetStoryByID(nextStoryId);
            if (story != null)
            {
                _currentStory = story;
                StoryDebug("Story 006 " + _currentStory);

                TriggerStory();
            }
        }
        else if (nextEvtType == 2 && !GameUtils.IsConfigStringNull(nextFteId))
        {
            GetEventComp().Send(GameEvents.FteTriggerNextOne.Create(nextFteId));
        }
        else if (nextEvtType == 4 && !GameUtils.IsConfigStringNull(nextRewardItemId))
        {
            int id = System.Convert.ToInt32(nextRewardItemId);

            // The item is granted once, tagged with the step id instead of the story id used by
            // TriggerEvent.
            GetEventComp().Send(GameEvents.UserAddItem.Create(id, 1, "storystep_" + currentStepId));
        }
        else if (nextEvtType == 5 && !GameUtils.IsConfigStringNull(nextRewardItemId))
        {
            // The item is resolved to its furniture, then its group, then its room. The home is
            // entered with the furniture panel open only when the room reports as loaded. A
            // missing link or an unloaded room does nothing.
            int itemId = System.Convert.ToInt32(nextRewardItemId);

            ZTableFurniture.Entry fur = FennoDorTableTools.GetFurnitureEntryFromItemId(itemId);
            if (fur != null)
            {
                ZTableFurnitureGroup.Entry group = FennoDorTableTools.FindGroupForFurniture(fur.Id);
                if (group != null)
                {
                    ZTableRoom.Entry room = ZTableManager.Instance.GetRoomByID(group.RoomId);
                    if (room != null)
                    {
                        GetEventComp().Send(
                            GameEvents.CheckRoomIsLoad.Create(room.Id,
                                delegate (bool loaded)
                                {
                                    if (loaded)
                                    {
                                        GetEventComp().Send(GameEvents.ZGH_EnterHomeAndOpenFurniturePanel.Create(
                                    itemId
                                ));
                                    }
                                }
                            ));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the last index, among the first 100, whose dialog id is neither 0 nor -1. For example,
    /// ids [11,12,13,0] give index 2. The story is ended if the id at that index is 0 or has no
    /// content. The index is left at that step, so the following NextStep reads the next slot, and
    /// it ends the story if that id is 0.
    /// </summary>
    private void JumpToLastStep()
    {
        if (_currentStory == null)
        {
            return;
        }

        _currentStepIndex = 0;
        for (int i = 0; i < 100; i++)
        {
            int currentStepId = _currentStory.GetDialogByIndex(i);
            if (currentStepId == 0 || currentStepId == -1)
            {
                break;
            }
            else
            {
                _currentStepIndex = i;
            }
        }
        
        StoryDebug("NextStep, _lastStepIndex = " + _currentStepIndex);

        int lastStepId = _currentStory.GetDialogByIndex(_currentStepIndex);
        StoryDebug("NextStep, lastStepId = " + lastStepId);

        // An id of 0 at the chosen index means the story has no steps, in which case it ends right
        // away.
        if (lastStepId == 0)
        {
            EndCurrentStory();
        }
        else
        {
            ReleaseCurrentStep();
            _currentStoryStep = ZTableManager.Instance.GetStoryContentByID(lastStepId);
            if (_currentStoryStep == null)
            {
                EndCurrentStory();
            }
            else
            {
                StoryDebug("NextStep, _currentStoryStep = " + _currentStoryStep);
                TriggerStoryStep();
            }
        }
    }

    /// <summary>
    /// The index advances by one. A dialog id of 0 ends the story, saving it and firing its
    /// follow-ups. A step id with no content entry also ends it. Otherwise the step's dialog is
    /// pushed.
    /// </summary>
    private void NextStep()
    {
        if (_currentStory == null)
        {
            return;
        }

        _currentStepIndex += 1;
        
        StoryDebug("NextStep, _currentStepIndex = " + _currentStepIndex);

        int currentStepId = _currentStory.GetDialogByIndex(_currentStepIndex);

        StoryDebug("NextStep, currentStepId = " + currentStepId);

        if (currentStepId == 0)
        {
            EndCurrentStory();
        }
        else
        {
            ReleaseCurrentStep();
            _currentStoryStep = ZTableManager.Instance.GetStoryContentByID(currentStepId);
            if (_currentStoryStep == null)
            {
                EndCurrentStory();
            }
            else
            {
                StoryDebug("NextStep, _currentStoryStep = " + _currentStoryStep);
                TriggerStoryStep();
            }
        }
    }

    /// <summary>
    /// Maps one next-event slot to its action. donotTriggerNext blocks types 1 to 3 but not type 4.
    /// Type 2 fires after a 0.1-second delay. Type 3 pushes the named dialog, or uses the one
    /// already open, and initialises it with the story id. Types outside 1 to 4 do nothing.
    /// </summary>
    private void TriggerEvent(int nextEvtType, string triggerPara, bool donotTriggerNext, string storyId)
    {
        string nextStoryId = string.Empty;
        string nextFteId = string.Empty;
        string nextRewardUiId = string.Empty;
        string nextRewardItemId = string.Empty;

        if (nextEvtType == 1)   //下个剧情ID
        {
            nextStoryId = triggerPara;
        }
        else if (nextEvtType == 2)   //新手引导FTE
        {
            nextFteId = triggerPara;
        }
        else if (nextEvtType == 3)   //奖励界面
        {
            nextRewardUiId = triggerPara;
        }
        else if (nextEvtType == 4)   //奖励物品
        {
            nextRewardItemId = triggerPara;
        }

        //triger next event if has param
        if (nextEvtType == 1 && !GameUtils.IsConfigStringNull(nextStoryId) && !donotTriggerNext)
        {
            // The next story is looked up and started here. This call happens inside
            // EndCurrentStory, after ReleaseCurrentStory has cleared the previous story.
            _currentStory = ZTableManager.Instance.GetStoryByID(nextStoryId);
            StoryDebug("Story 006 " + _currentStory);

            TriggerStory();
        }
        else if (nextEvtType == 2 && !GameUtils.IsConfigStringNull(nextFteId) && !donotTriggerNext)
        {
            this.Delay(0.1f, delegate ()
            {
                GetEventComp().Send(GameEvents.FteTriggerNextOne.Create(nextFteId));
            });
        }
        else if (nextEvtType == 3 && !GameUtils.IsConfigStringNull(nextRewardUiId) && !donotTriggerNext)
        {
            FennoDorDialogBase zgdb = Singleton<ZUIManager>.Instance.PushDialogIfNotExist(nextRewardUiId);
            zgdb.InitForFTE(storyId);
        }
        else if (nextEvtType == 4 && !GameUtils.IsConfigStringNull(nextRewardItemId))
        {
            int id = System.Convert.ToInt32(nextRewardItemId);

            // Each grant is tagged with the finished story's id and also counted for the BI
            // report.
            GetEventComp().Send(GameEvents.UserAddItem.Create(id, 1, "story_" + storyId));

            AddRewardItemsInAStory(id);
        }
    }

    /// <summary>
    /// Callers make sure _currentStory is non-null. The saved running-story id is cleared only if
    /// it names this story. The story end is announced and the UI is shown again before the story
    /// is released.
    /// </summary>
    private void EndCurrentStory(bool donotTriggerNext = false, bool donotSave = false)
    {
        if(_currentStory != null && _currentStory.Id == Singleton<FennoDorRuntime>.Instance.userData.currentRunningStory)
        {
            Singleton<FennoDorRuntime>.Instance.userData.currentRunningStory = string.Empty;
        }

        GetEventComp().Send(GameEvents.StoryEnd.Create(_currentStory.Id));

        GetEventComp().Send(GameEvents.SetAllMainDialogUiElementVisible.Create());
        StoryDebug("Story 101 " + _hasHiddenUIElements);
        _hasHiddenUIElements = false;

        // The id is kept because ReleaseCurrentStory nulls _currentStory before the follow-ups and
        // the BI report need it.
        string tmpId = _currentStory.Id;

        StoryDebug("EndCurrentStory " + donotTriggerNext);

        int firstNextEvtType = _currentStory.GetNextEventTypeByIndex(0);
        int secondNextEvtType = _currentStory.GetNextEventTypeByIndex(1);

        // Special case where slot 0 has type 4 and slot 1 has type 3. The item from slot 0 is
        // granted, and after 0.5 seconds the item dialog is shown for it. The type-3 slot is not
        // passed to TriggerEvent.
        if (firstNextEvtType == 4 && secondNextEvtType == 3)
        {
            string itemId = _currentStory.GetNextEventParamByIndex(0);
            // Saving happens before ReleaseCurrentStory, which resets _choiceInCurrentStory to 0.
            if (!donotSave)
            {
                SaveStoryData(_currentStory.Id, _choiceInCurrentStory);
            }
            ReleaseCurrentStory();

            if (!donotSave)
            {
                TriggerEvent(4, itemId, donotTriggerNext, tmpId);

                this.Delay(0.5f, delegate ()
                {
                    ZStoryItemDialog zsid = (Singleton<ZUIManager>.Instance.PushDialog("Main_Story_Item_Dialog") as ZStoryItemDialog);
                    zsid.Init(System.Convert.ToInt32(itemId));
                });
            }
        }
        else
        {
            // Follow-ups are read into the dictionary before the story is released, because they
            // come from _currentStory. They are keyed by type, so two slots with the same type
            // make Add throw an ArgumentException. The scan stops at the first slot whose type is
            // 0 or less.
            Dictionary<int, string> nextEvents = new Dictionary<int, string>();
            if (!donotSave)
            {
                for (int i = 0; i < MAX_TRIGGER_COUNT; i++)
                {
                    if (_currentStory.GetNextEventTypeByIndex(i) <= 0)
                    {
                        break;
                    }
                    nextEvents.Add(_currentStory.GetNextEventTypeByIndex(i), _currentStory.GetNextEventParamByIndex(i));
                }
                SaveStoryData(_currentStory.Id, _choiceInCurrentStory);
            }
            ReleaseCurrentStory();

            // With donotSave, the story is neither marked passed nor followed by any event. It is
            // only released.
            if (!donotSave)
            {
                foreach (KeyValuePair<int, string> kvp in nextEvents)
                {
                    TriggerEvent(kvp.Key, kvp.Value, donotTriggerNext, tmpId);
                }
            }
        }

        StoryDebug("Send BI, " + m_rewardItemsInAStory.Count);

        // The report carries the finished story's id, the owned houses' total beauty value and the
        // reward dictionary.
        GetEventComp().Send(GameEvents.ZGB_SendStoryBi.Create(tmpId, Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.beautyValue, m_rewardItemsInAStory));
    }

    /// <summary>
    /// Resets every per-story field to its idle value, so HasStoryRunning reports false afterwards.
    /// </summary>
    private void ReleaseCurrentStory()
    {
        ReleaseCurrentStep();
        _currentStory = null;
        StoryDebug("Story 007 " + _currentStory);
        _currentStepIndex = -1;
        _currentStoryStep = null;
        _choiceInCurrentStory = 0;
    }

    /// <summary>
    /// para is the passed option id: the chosen option, 0 when none was chosen, or 10 when skipped.
    /// GetPassedStoryOptionId later reads it for PreStoryOption checks.
    /// </summary>
    private void SaveStoryData(string storyId, int para)
    {
        Singleton<FennoDorRuntime>.Instance.userData.SetStoryPassed(storyId, para);
    }

    /// <summary>
    /// Counts grants per item id. For example, item 7 granted twice gives {7: 2}.
    /// </summary>
    private void AddRewardItemsInAStory(int itemId)
    {
        if(m_rewardItemsInAStory.ContainsKey(itemId))
        {
            m_rewardItemsInAStory[itemId] += 1;
        }
        else
        {
            m_rewardItemsInAStory[itemId] = 1;
        }
    }
}
