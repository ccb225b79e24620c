/*
 * Runs the match-three level flow as event handlers on one event component, from the pre-game
 * dialog to the result dialogs. Starting a level checks and spends energy, turns on level
 * protection after repeated plays, and lowers the move count from the stored ability score.
 * Finishing a level pays coins, updates daily tasks and ability, and opens the result dialog,
 * while a failure offers a continue before the failure settles. Weekly challenges follow a lighter
 * path of their own. Two fields carry state from the start of a level to later handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseGameLogic : ZLogicBase
    {
        public ZEraseGameLogic()
        {
        }
        /// <summary>
        /// Ordered from best to worst result, so the int shown in the ability debug text runs from
        /// 0 (EXCELLENT) to 5 (TERRIBLE).
        /// </summary>
        private enum M3Performence
        {
            EXCELLENT,
            GOOD,
            NORMAL,
            SOSO,
            BAD,
            TERRIBLE
        }
        /// <summary>
        /// Snapshot taken each time a level starts. The win handler uses it to skip the energy
        /// refund, and the energy status property reports it. It stays false until the first level
        /// start.
        /// </summary>
        private bool _isUnlimitEnergy = false;
        /// <summary>
        /// Whether every level was already cleared when the current level started. It lets the
        /// congratulations popup fire only on the run that clears the last level.
        /// </summary>
        private bool _isM3ClearedWhenEnter = false;
        /// <summary>
        /// Wires every gameplay handler onto the shared event component. Handlers send follow-up
        /// events to each other on that component, such as PurchaseContinue to EraseIncreaseMove,
        /// or the continue dialog to EraseGameFailed.
        /// </summary>
        protected override void registerEvents()
        {
            FennoDorEventComponent ec = GetEventComp();
            ec.Listen<GameEvents.ErasePlayLevel>((GameEvents.ErasePlayLevel evt) =>
            {
                _isUnlimitEnergy = Singleton<FennoDorRuntime>.Instance.userData.energyData.hasUnlimitedEnergy;
                // Too little energy without the unlimited flag only opens the energy dialog.
                // Nothing else runs: no daily task, no energy cost and no game start.
                if(!_isUnlimitEnergy && Singleton<FennoDorRuntime>.Instance.userData.energyData.curValue < Singleton<FennoDorRuntime>.Instance.GameConfig.EnterLife)
                    ec.Send<GameEvents.ShowEnergyDialog>();
                else
                {
                    // Taken before this run can change progress, so TryPopDialog can tell a fresh
                    // full clear from one that was already done.
                    _isM3ClearedWhenEnter = IsM3Finished();
                    var task = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.ChanllengeNLevels);
                    int taskId = System.Convert.ToInt32(task.Id);
                    // Starting a level counts as one challenge for the daily task, whether or not
                    // it is won.
                    ec.Send(GameEvents.DailyTaskProgressAdded.Create(taskId, 1));
                    var user = Singleton<FennoDorRuntime>.Instance.userData.m3UserData;
                    if(!_isUnlimitEnergy)
                        Singleton<FennoDorRuntime>.Instance.userData.energyData.DecreaseEnergy(ZTableManager.Instance.GetGameConfigByID(1).EnterM3Energy);
                    // Read before IncreaseLevelFail runs below, so it reflects earlier starts of
                    // this level.
                    int playCnt = user.GetPlayCount(evt.levelId);
                    int failTimes = ZTableManager.Instance.GetM3LevelByID(evt.levelId).ConstantFailTimes;
                    // Protection needs a positive table threshold. With ConstantFailTimes 3, a
                    // playCnt of 2 gives no protection and 3 gives protection. A threshold of 0
                    // never turns it on.
                    bool hasProtect = failTimes > 0 && playCnt >= failTimes;
                    
                    
                    // The last map entry drives the run, so eraseMapDatas must hold at least one
                    // element.
                    ZEraseMapData mapRawData = evt.eraseMapDatas[evt.eraseMapDatas.Length - 1];
                    ZEraseMapExtraData mapData = new ZEraseMapExtraData(mapRawData);
                    string debug = "has protect: ";
                    if (hasProtect)
                    {
                        mapData.OpenProtect();
                        var prop = mapData.defaultDropWeightModify;
                        // Only builds debug text. For each modified drop weight, it finds the
                        // element in the first creator whose key matches the weight key's string
                        // and records "key: old->new". Keys with no match add nothing.
                        foreach (var pair in prop)
                        {
                            foreach (var element in mapRawData.creators[0].elements)
                            {
                                 if (element.k.Equals(pair.Key.ToString()))
                                {
                                    debug += element.k + ": " + element.v + "->" + pair.Value + " ";
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        debug = "no protect!";
                    }
                    ec.Send(GameEvents.DebugSetValue.Create("m3protect", debug));
                    ec.Send(GameEvents.DebugSetValue.Create("m3(win,fail)", user.GetWinCount() + "," + playCnt));

                    int diffOpenAt = ZTableManager.Instance.GetGameConfigByID(1).M3DifficultyOpenLevel;
                    // Coin levels never get a move reduction. Other levels get one only when the
                    // level id is strictly above the config open level.
                    if (mapRawData.IsCoinLevel())
                    {
                        GetEventComp().Send(FennoDorEvent.Create<GameEvents.DebugSetValue>(GameEvents.DebugSetValue.Create("m3difficulity", "this is coin level!")));
                    }
                    else if (evt.levelId > diffOpenAt)
                    {
                        var cfg = ZTableManager.Instance.GetM3LevelByID(evt.levelId);
                        int modifyCount = cfg._DifficultyMoveReduceCount;
                        // Rounds ability to the nearest whole level and caps it at the number of
                        // reduction steps in the table. Ability 1.4 gives (int)1.9 = 1, and 1.6
                        // gives 2. With only one reduction step, 2 is clamped back to 1.
                        int curLevel = UnityEngine.Mathf.Clamp((int)(user.GetAbility() + 0.5f), 0, modifyCount);
                        int adjust = 0;
                        // Level 0 means no change. Level n uses table index n-1, negated. A table
                        // value of 3 gives an adjust of -3.
                        if (curLevel > 0)
                            adjust = cfg.GetDifficultyMoveReduceByIndex(curLevel - 1) * -1;
                        // Stored on the extra data, so the ability update after a win can report
                        // which difficulty level was played.
                        mapData.difficulty = curLevel;
                        mapData.AdjustMove(adjust);

                        // Reads the raw map limit, not the adjusted one, so the debug text shows
                        // before and after, such as 25 -> 22 for an adjust of -3.
                        int moveLarger15Oringal = evt.eraseMapDatas[evt.eraseMapDatas.Length - 1].limit;
                        GetEventComp().Send(FennoDorEvent.Create<GameEvents.DebugSetValue>(GameEvents.DebugSetValue.Create("m3difficulity", string.Format("ability: {0} level: {1} move: {2} -> {3}", user.GetAbility(), curLevel, moveLarger15Oringal, moveLarger15Oringal + adjust))));
                    }
                    else {
                        GetEventComp().Send(FennoDorEvent.Create<GameEvents.DebugSetValue>(GameEvents.DebugSetValue.Create("m3difficulity", string.Format("Open At: {0}", diffOpenAt))));
                    }
                    // Recorded at start, before the result is known. A win later goes through
                    // IncreaseWinCount and LevelFinish instead.
                    user.IncreaseLevelFail(evt.levelId);
                    ec.Send(GameEvents.EraseStartGame.Create(evt.levelId, evt.eraseMapDatas, mapData ,evt.usedItems));
                    ec.Send(GameEvents.PauseMusic.Create(false, ZAudioLogic.WhereSwitchMusic.game));
                }
            });
            // Challenge runs skip the energy, protection and difficulty logic. The move budget is
            // the player's remaining challenge steps rather than the map's own count.
            ec.Listen<GameEvents.ErasePlayChallenge>((GameEvents.ErasePlayChallenge evt) =>
            {
                int stepLeft = Singleton<FennoDorRuntime>.Instance.userData.challengeData.stepLeft;
                ZEraseMapData mapRawData = evt.eraseMapDatas[evt.eraseMapDatas.Length - 1];
                ZEraseMapExtraData mapData = new ZEraseMapExtraData(mapRawData);
                mapData.moveLeft = stepLeft;
                ec.Send(GameEvents.EraseStartChallenge.Create(evt.stageId, evt.index, evt.eraseMapDatas, mapData,evt.usedItems));
                ec.Send(GameEvents.PauseMusic.Create(false, ZAudioLogic.WhereSwitchMusic.game));
            });
            // Pauses game music first on both outcomes. On success, coins, tasks, ability and
            // energy are settled before the completion dialog opens.
            ec.Listen<GameEvents.EraseGameFinish>((GameEvents.EraseGameFinish evt) =>
            {
                ZEraseRuntimeData runtime = evt.runtime;
                ec.Send(GameEvents.PauseMusic.Create(true, ZAudioLogic.WhereSwitchMusic.game));
                if (evt.success)
                {
                    var task = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.CombineElementsNTimes);
                    int taskId = System.Convert.ToInt32(task.Id);
                    // Progress counts special combines minus those made during the bonus phase.
                    // For example, 12 combines with 4 in the bonus phase add 8.
                    ec.Send(GameEvents.DailyTaskProgressAdded.Create(taskId, runtime.combineSpecial- runtime.bonusTimeSpecial));
                    int taskId2 = System.Convert.ToInt32(FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.PassNLevels).Id);
                    ec.Send(GameEvents.DailyTaskProgressAdded.Create(taskId2, 1));
                    ZM3UserData user = Singleton<FennoDorRuntime>.Instance.userData.m3UserData;
                    // Read before the win is recorded, so the dialog below gets playCnt - 1 from
                    // this pre-win value.
                    int playCnt = user.GetPlayCount(runtime.levelId);
                    user.IncreaseWinCount();
                    // Must run before LevelFinish, because it reads this level's play count to
                    // grade performance.
                    UpdateUserAbility(runtime);
                    user.LevelFinish(runtime.levelId);
                    if(!_isUnlimitEnergy)
                        Singleton<FennoDorRuntime>.Instance.userData.energyData.IncreaseEnergy(ZTableManager.Instance.GetGameConfigByID(1).SuccessM3Energy, false);
                    ec.Send(GameEvents.FinishM3Level.Create(runtime.levelId));
                    var entry = ZTableManager.Instance.GetM3LevelByID(runtime.levelId);
                    int clearCoins = 0;
                    // A missing table entry leaves the base reward at 0 instead of failing.
                    if (entry != null)
                    {
                        clearCoins = entry.RewardBasicCoin;
                    }
                    // On coin-goal levels each collected coin target unit is worth 10 coins.
                    if (runtime.goal.IsCoinGoal)
                    {
                        for (int i = 0; i < runtime.goal.targets.Length; i++)
                        {

                            ZLevelTargetData tar = runtime.goal.targets[i];
                            if (tar.target == ZLvTarget.COIN)
                            {
                                clearCoins += tar.current * 10;
                            }
                        }
                    }
                    int less2pass = runtime.bonusScore;
                    // Base and coin-target coins plus the bonus score are all multiplied together.
                    // A base of 50, 3 coin targets (+30) and a bonus of 20 give 100; with a
                    // multiplier of 2 that is 200 coins.
                    int winCoins = (clearCoins + less2pass) * runtime.glodMultiply;
                    GetEventComp().Send(FennoDorEvent.Create(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, winCoins, "m3_win", false)));

                    ZM3GameLevelCompleteDialog dlg = Singleton<ZUIManager>.Instance.PushDialog("Game_Level_Complete_Dialog") as ZM3GameLevelCompleteDialog;
                    // Closing the dialog returns home. The first callback ends the game and
                    // resumes music, and the second raises the m3_pass pop condition.
                    dlg.Init(runtime, winCoins, playCnt - 1, ()=> {
                        ec.Send(GameEvents.GameToHome.Create(true, 
                        
                            ()=> {
                                ec.Send<GameEvents.EraseEndGame>();
                                ec.Send(GameEvents.PauseMusic.Create(false, ZAudioLogic.WhereSwitchMusic.game));
                                
                            } 
                         
                            , ()=>
                            {
                                ec.Send(GameEvents.PopCondition.Create(ZPopDialogLogic.PopCondition.m3_pass));
                            }
                        ));
                    });
                    // Shows the failure part of the debug counter as 0 after a win.
                    ec.Send(GameEvents.DebugSetValue.Create("m3(win,fail)", string.Format("{0},{1}",user.GetWinCount(), 0)));
                    // Reports the run time from the runtime's start and end, and the moves or time
                    // left depending on map mode.
                    ec.Send(GameEvents.ZGB_SendSettleLevelBi.Create(true, runtime.endTime - runtime.startTime, winCoins,(runtime.mode == ZMapMode.MOVE ? runtime.successMoveLeft : runtime.successTimeLeft), less2pass, Singleton<FennoDorRuntime>.Instance.userData.energyData.curValue, Singleton<FennoDorRuntime>.Instance.userData.GetCoins(), runtime.startTime, runtime.UUID, runtime.extraMapData.hasLevelProtect));
                    ec.Send(GameEvents.ZGB_SendClaimCoinBi.Create(Singleton<FennoDorRuntime>.Instance.userData.GetCoins(), winCoins));
                }
                else
                {
                    // On failure nothing is settled yet. The continue dialog calls back, and the
                    // loss is sent only when the player declines the video or the runtime says the
                    // level has ended.
                    ZM3GameContinueDialog dlg = Singleton<ZUIManager>.Instance.PushDialog("Game_Continue_Dialog") as ZM3GameContinueDialog;
                    dlg.Init(runtime, (bool watchVideoContinue) => {
                        if (!watchVideoContinue || runtime.IsLevelEnded())
                        {
                            ec.Send(GameEvents.EraseGameFailed.Create(runtime.levelId, true));
                        }
                    });
                }
            });
            ec.Listen<GameEvents.EraseChallengeFinish>((GameEvents.EraseChallengeFinish evt) =>
            {
                ZEraseRuntimeData runtime = evt.runtime;
                ec.Send(GameEvents.PauseMusic.Create(true, ZAudioLogic.WhereSwitchMusic.game));
                if (evt.success)
                {
                    ZUserChallengeData challenge = Singleton<FennoDorRuntime>.Instance.userData.challengeData;
                    // Charges the moves used in this run against the challenge step pool before
                    // the success event.
                    ec.Send(GameEvents.ChallengeCostStep.Create(runtime.moveUsed));
                    ec.Send(GameEvents.ChallengeM3Success.Create(runtime.stageId));

                    ZTableM3StageWeekly.Entry stage = ZTableManager.Instance.GetM3StageWeeklyByID(runtime.stageId);
                    // The ticket reward comes from the weekly stage table. Unlike the normal win
                    // path, this lookup has no null check.
                    GetEventComp().Send(FennoDorEvent.Create(GameEvents.UserAddItem.Create(ZUserData.ItemType.TICKET, stage.RewardTicket, "challenge_win", false)));

                    ZM3WeeklyLevelCompleteDialog dlg = Singleton<ZUIManager>.Instance.PushDialog("Game_Weekly_Level_Complete_Dialog") as ZM3WeeklyLevelCompleteDialog;
                    dlg.Init(runtime, ()=> {
                        ec.Send(GameEvents.ChallengeShowDialog.Create(ZChallengeChangePositionReason.LEVEL_FINISH, false));
                        ec.Send(GameEvents.ExitGame.Create());
                        ec.Send(GameEvents.PauseMusic.Create(false, ZAudioLogic.WhereSwitchMusic.game));
                        ec.Send<GameEvents.EraseEndGame>();
                    });
                }
                else
                {
                    // Unlike the normal path, this only checks whether the player declined. The
                    // failure event asks for the moves used to be charged.
                    ZM3GameContinueDialog dlg = Singleton<ZUIManager>.Instance.PushDialog("Game_Weekly_Continue_Dialog") as ZM3GameContinueDialog;
                    dlg.Init(runtime, (bool watchVideoContinue) => {
                        if (!watchVideoContinue)
                        {
                            ec.Send(GameEvents.EraseChallengeFailed.Create(true));
                        }
                    });
                }
            });
            ec.Listen<GameEvents.ErasePrepare>((GameEvents.ErasePrepare evt) =>
            {
                // Boosters are unlocked before the pre-game dialog opens, so newly reached unlocks
                // show up in it.
                CheckBoosterUnlock();
                ZM3PregameDialog dlg = Singleton<ZUIManager>.Instance.PushDialog("Game_Start_Dialog") as ZM3PregameDialog;
                dlg.Init(FennoDorMode.NORMAL, evt.levelId);
            });
            ec.Listen<GameEvents.ChallengePrepare>((GameEvents.ChallengePrepare evt) =>
            {
                CheckBoosterUnlock();
                ZM3PregameDialog dlg = Singleton<ZUIManager>.Instance.PushDialog("Game_Start_Dialog") as ZM3PregameDialog;
                dlg.Init(FennoDorMode.CHALLENGE, evt.stageId, evt.index);
            });
            // Any return home also grants boosters whose unlock level has been reached and resumes
            // music.
            ec.Listen<GameEvents.GameToHome>((GameEvents.GameToHome evt) =>
            {
                CheckBoosterUnlock();
                ec.Send(GameEvents.PauseMusic.Create(false, ZAudioLogic.WhereSwitchMusic.game));
            });
            ec.Listen<GameEvents.EraseIncreaseMove>((GameEvents.EraseIncreaseMove evt) =>
            {
                ec.Send(GameEvents.PauseMusic.Create(false, ZAudioLogic.WhereSwitchMusic.game));
            });
            // Booster ids prefixed "pre_" or "in_" feed their own daily tasks. Other ids are still
            // spent and reported but add no task progress.
            ec.Listen < GameEvents.UseBoosterItemDone>((GameEvents.UseBoosterItemDone evt) => {
                if (evt.success)
                {
                    if (evt.boosterId.StartsWith("pre_"))
                    {
                        var task = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.UsePreBoosterNTimes);
                        int taskId = System.Convert.ToInt32(task.Id);
                        ec.Send(GameEvents.DailyTaskProgressAdded.Create(taskId, 1));
                    }
                    else if (evt.boosterId.StartsWith("in_"))
                    {
                        var task = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.UseInGameBoosterNTimes);
                        int taskId = System.Convert.ToInt32(task.Id);
                        ec.Send(GameEvents.DailyTaskProgressAdded.Create(taskId, 1));
                    }
                    ZM3UserData userGameData = Singleton<FennoDorRuntime>.Instance.userData.m3UserData;
                    userGameData.CostBooster(evt.boosterId, 1);
                    ZEraseRuntimeData data = Singleton<ZEraseManager>.Instance.eraseController.eraseRuntime;
                    int num = userGameData.GetBoosterCount(evt.boosterId);

                    // The report carries the count before and after using one booster, such as 3
                    // and 2.
                    ec.Send(GameEvents.ZGB_SendBoosterUseBi.Create(data.UUID, evt.boosterId, num + 1, num));
                }
            });
            // Turns a bought continue into extra moves or time plus a flat list of bonus boosters.
            // If the mode gives no amount, no event is sent and the boosters are not granted.
            ec.Listen < GameEvents.PurchaseContinue>((GameEvents.PurchaseContinue e) => {
                ZTableM3TimesPrice.Entry priceEntry = e.entry;
                List<string> extraBoosters = new List<string>(5);
                // Each configured booster id is repeated by its count, and empty ids are skipped.
                // An id "in_x" with count 2 plus an empty slot gives ["in_x","in_x"]. The starting
                // capacity of 5 does not cap the list.
                for (int i = 0; i < priceEntry._ExtraBoosterCount; i++)
                {
                    string boosterId = priceEntry.GetExtraBoosterByIndex(i);
                    if (!string.IsNullOrEmpty(boosterId))
                    {
                        int cnt = priceEntry.GetExtraBoosterNumByIndex(i);
                        for (int j = 0; j < cnt; j++)
                        {
                            extraBoosters.Add(boosterId);
                        }
                    }
                }
                int increaseMove = 0;
                if (e.mode == ZMapMode.MOVE)
                {
                    increaseMove = Singleton<FennoDorRuntime>.Instance.GameConfig.M3BuyStepNum;
                }
                else if (e.mode == ZMapMode.TIME)
                {
                    increaseMove = Singleton<FennoDorRuntime>.Instance.GameConfig.M3BuyTimeNum;
                }
                if (increaseMove > 0)
                {
                    ec.Send(GameEvents.EraseIncreaseMove.Create(increaseMove, extraBoosters.ToArray()));
                }
            });
            ec.Listen < GameEvents.EraseChallengeRestart>((GameEvents.EraseChallengeRestart e) => {
                ZUserData user = Singleton<FennoDorRuntime>.Instance.userData;
                ZUserChallengeData challenge = user.challengeData;
                // The key is the user id with the challenge id appended. Deleting it removes that
                // stored value before the restart dialog opens.
                string key = user.GetUserId() + challenge.id;
                PlayerPrefs.DeleteKey(key);

                ZM3WeeklyRestartDialog restart = Singleton<ZUIManager>.Instance.PushDialog("Game_Weekly_Lose_Restart_Dialog") as ZM3WeeklyRestartDialog;
                restart.Init(FennoDorMode.CHALLENGE, e.stageId, e.levelIndex);
            });
            ec.Listen < GameEvents.EraseGameFailed>((GameEvents.EraseGameFailed e) => {
                // Reads the controller's current runtime rather than data from the event, so it
                // must run while that runtime still belongs to the failed level.
                ZEraseRuntimeData runtime = Singleton<ZEraseManager>.Instance.eraseController.eraseRuntime;
                var task = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.CombineElementsNTimes);
                int taskId = System.Convert.ToInt32(task.Id);
                // Even a lost level counts its non-bonus special combines toward the daily task.
                ec.Send(GameEvents.DailyTaskProgressAdded.Create(taskId, runtime.combineSpecial - runtime.bonusTimeSpecial));
                ZM3UserData user = Singleton<FennoDorRuntime>.Instance.userData.m3UserData;
                if (runtime.isInMainPage)
                {
                    user.SetIntroFinished(runtime.levelId);
                }
                // A loss resets the consecutive-win streak.
                user.ClearComboWin();
                ec.Send(GameEvents.DebugSetValue.Create("m3(win,fail)", user.GetWinCount() + "," + user.GetPlayCount(runtime.levelId)));
                // The failure duration is measured up to now, and the remaining moves or time are
                // truncated to int for the report.
                ec.Send(GameEvents.ZGB_SendSettleLevelBi.Create(false, ZTimeUtils.GetLocalStableTime() - runtime.startTime, 0, (int)(runtime.mode == ZMapMode.MOVE ? runtime.moveLeft : runtime.timeLeft), 0, Singleton<FennoDorRuntime>.Instance.userData.energyData.curValue, Singleton<FennoDorRuntime>.Instance.userData.GetCoins(), runtime.startTime, runtime.UUID, runtime.extraMapData.hasLevelProtect));
                // A restart request shows an interstitial first, then the restart dialog and the
                // m3_fail pop condition, all inside its callback. Otherwise the game goes home and
                // the interstitial is sent from the second home callback.
                if (e.needRestart)
                {
                    ec.Send(GameEvents.ZGA_ShowInterstitial.Create("level_failed", ()=>
                    {
                        ZM3GameRestartDialog restart = Singleton<ZUIManager>.Instance.PushDialog("Game_Lose_Restart_Dialog") as ZM3GameRestartDialog;
                        restart.Init(FennoDorMode.NORMAL, e.levelId);
                        Singleton<ZEventManager>.Instance.Send(GameEvents.PopCondition.Create(ZPopDialogLogic.PopCondition.m3_fail));
                    }));
                    
                }
                else
                {
                    Singleton<ZEventManager>.Instance.Send(GameEvents.GameToHome.Create(true, 
                    
                    ()=>{
                    
                    Singleton<ZEventManager>.Instance.Send<GameEvents.EraseEndGame>();
                    
                    
                    },()=>{
                    ec.Send(GameEvents.ZGA_ShowInterstitial.Create("level_failed"));
                    }
                    ));
                }
            });
            // Challenge losses always leave the game and return to the challenge dialog. Moves are
            // charged only when the event asks for it.
            ec.Listen < GameEvents.EraseChallengeFailed>((GameEvents.EraseChallengeFailed e) => {
                ZEraseRuntimeData runtime = Singleton<ZEraseManager>.Instance.eraseController.eraseRuntime;
                if (e.reduceMove)
                {
                    ec.Send(GameEvents.ChallengeCostStep.Create(runtime.moveUsed));
                }
                ec.Send(GameEvents.ChallengeShowDialog.Create(ZChallengeChangePositionReason.INIT, false));
                Singleton<ZEventManager>.Instance.Send(GameEvents.ExitGame.Create());
                Singleton<ZEventManager>.Instance.Send<GameEvents.EraseEndGame>();
                ec.Send(GameEvents.ZGA_ShowInterstitial.Create("level_failed"));
            });
            // The gameplay code asks whether to continue. Coin-goal levels are refused at once,
            // and other levels are offered a rewarded video.
            ec.Listen < GameEvents.EraseTryEndGame>((GameEvents.EraseTryEndGame evt) => {
                if (evt.runtime.goal.IsCoinGoal)
                {
                    evt.callback.Invoke(false);
                }
                else
                {
                    TryWatchVide(evt.runtime, (bool watchVideoContinue, int rewardValue) => {
                        if (watchVideoContinue)
                        {
                            // The reward value from the ad flow is how many moves or seconds are
                            // added. The watched count rises only on success.
                            ec.Send(GameEvents.EraseIncreaseMove.Create(rewardValue));
                            ec.Send(GameEvents.AddMoveOrTime.Create());
                            evt.runtime.increaseWatchedRvTimes();
                        }
                        // Called on both outcomes, so the waiting gameplay code always gets an
                        // answer.
                        evt.callback(watchVideoContinue);
                    }
                        );
                }
            });
            ec.Listen < GameEvents.TryPopDialog>((GameEvents.TryPopDialog evt) =>
            {
                // Shows the popup only when all levels are cleared now and were not cleared at
                // entry. This keeps it from repeating on later runs.
                if(evt.eventType == ZPopDialogLogic.PopEvent.m3_clear && !_isM3ClearedWhenEnter && IsM3Finished())
                {
                    ZCommonMessageDialog dlg = ZCommonMessageDialog.Show(false, true, null);
                    ZLocalizeLabel.SetText(dlg.titleLabel, "TID_UI_CONGRATULATIONS");
                    ZLocalizeLabel.SetText(dlg.messageLabel, "TID_CODE_LEVEL_COMPLETE");
                    ZLocalizeLabel.SetText(dlg.buttonOneLabel, "TID_UI_OK");
                    evt.trigger(dlg);
                }
            });
            // Answers energy status queries with the flag captured at the last level start.
            ec.DefineProperty<GameEvents.EraseGameEnergyStatus>(() => {
                return GameEvents.EraseGameEnergyStatus.Create(_isUnlimitEnergy);
            });
        }
        /// <summary>
        /// Ends in callback(false, 0) when the runtime refuses a video, when no ad is available, or
        /// when the device has no network. Otherwise the callback goes on to the show request,
        /// which supplies the result and the reward value.
        /// </summary>
        private void TryWatchVide(ZEraseRuntimeData runtimeData, Action<bool, int> callback)
        {
            FennoDorEventComponent ec = GetEventComp();
            if (!runtimeData.canWatchRv())
            {
                callback(false, 0);
                return;
            }

            ZAdLogic.RvType watchVideoType = ZAdLogic.RvType.addSteps;
            // Time-mode maps ask for a time reward, and every other mode asks for extra steps.
            if (runtimeData.mode == ZMapMode.TIME)
                watchVideoType = ZAdLogic.RvType.addTime;

            ec.Send(FennoDorEvent.Create(GameEvents.ZGA_CheckRvAvailability.Create(watchVideoType, delegate (bool available)
            {
                // Checked inside the availability reply, so reachability is read when the answer
                // comes back.
                bool isNetConnected = Application.internetReachability != NetworkReachability.NotReachable;
                if (available && isNetConnected)
                {
                    ec.Send(FennoDorEvent.Create(GameEvents.ZGA_TryShowRv.Create(watchVideoType, callback)));           
                }
                else
                {
                    callback(false, 0);
                }
            })));
        }
        /// <summary>
        /// Grants each booster whose unlock level has been reached and that is not yet unlocked,
        /// adding its UnlockNum. Unlocked boosters are skipped, so calling this repeatedly never
        /// grants the same one twice.
        /// </summary>
        private void CheckBoosterUnlock()
        {
            int curLvId = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
            ZM3UserData user = Singleton<FennoDorRuntime>.Instance.userData.m3UserData;
            var boosterTable = ZTableManager.Instance.GetBooster().entries;
            foreach (var entry in boosterTable)
            {
                bool isUnlocked = user.IsBoosterUnlocked(entry.Id);
                if (isUnlocked)
                    continue;
                int needLvId = entry.UnlockLevel;
                // A booster unlocks once the current level is greater than or equal to its
                // UnlockLevel. Current level 10 unlocks boosters needing 10 or less.
                if (curLvId < needLvId)
                    continue;
                user.UnlockBooster(entry.Id);
                int unlockNum = entry.UnlockNum;
                user.AddBoosterCount(entry.Id, unlockNum);
                
            }
        }
        /// <summary>
        /// True only when the next level equals the finished level and both equal the id of the
        /// last level table entry. An empty table gives false.
        /// </summary>
        private bool IsM3Finished()
        {
            ZUserData user = Singleton<FennoDorRuntime>.Instance.userData;
            int nextLv = user.GetLevel();
            int finishedLv = user.GetFinishedLevel();
            if (nextLv != finishedLv)
            {
                return false;
            }
                
            var entries = ZTableManager.Instance.GetM3Level().entries;
            if (entries.Count == 0)
                return false;
            int actualLastLv = entries[entries.Count - 1].Id;
            return nextLv == actualLastLv;
        }
        /// <summary>
        /// Grades a win by play count against the table. With pass rate 0.2 and threshold 8: 1 play
        /// is EXCELLENT, 2 to 3 are GOOD, 4 to 6 are NORMAL, 7 to 8 are SOSO, 9 to 10 are BAD, and
        /// 11 or more are TERRIBLE. The pass rate must not be 0, which the caller checks.
        /// </summary>
        M3Performence GetPerformence(ZTableM3Level.Entry levelEntry, int count)
        {
            float passRate = levelEntry.StandardPassRate;
            int constFailTimes = levelEntry.ConstantFailTimes;
            int curCount = count;
            if (curCount > constFailTimes + 2) // TERRIBLE
            {
                return M3Performence.TERRIBLE;
            }
            if(curCount > constFailTimes) // BAD
            {
                return M3Performence.BAD;
            }
            // Ceil(1.1/0.2) = 6, so more than 6 plays at a pass rate of 0.2 is SOSO once the
            // threshold checks pass.
            if(curCount > Mathf.CeilToInt(1.1f / passRate))// SOSO
            {
                return M3Performence.SOSO;
            }
            // The small epsilons keep table values such as 0.25 inside the bound despite float
            // error. For a rate of 0.2, the bound floor(1.250005) = 1 allows only a first-play
            // win.
            if(passRate <= 0.250001f && curCount <= Mathf.FloorToInt(0.250001f / passRate)) // EXCELLENT
            {
                return M3Performence.EXCELLENT;
            }
            // For a rate of 0.2, floor(4.50005) = 4, so 2 or 3 plays are GOOD. Rates above 0.45
            // can never be GOOD or EXCELLENT.
            if(passRate <= 0.450001f && curCount < Mathf.FloorToInt(0.90001f / passRate))
            {
                return M3Performence.GOOD;
            }
            return M3Performence.NORMAL;
        }
        float GetAbilityDt(M3Performence per, ZTableM3Level.Entry levelEntry, int count)
        {
            float passRate = levelEntry.StandardPassRate;
            int constFailTimes = levelEntry.ConstantFailTimes;
            int curCount = count;
            float dt = 0;
            // This works out to 1 - count*passRate, which is positive for fewer plays than
            // expected and negative for more. A rate of 0.2 with 3 plays gives 0.4.
            float diff = (1.0f / passRate - curCount) / (1 / passRate);
            if (per == M3Performence.EXCELLENT)
            {
                // A first-play win at a very low pass rate gets the full 0.25. A rate of 0.2 with
                // 1 play gives diff 0.8, so dt is 0.2.
                if (diff >= 0.95f)
                {
                    dt = 0.25f;
                }
                else
                {
                    dt = 0.25f * diff;
                }
            }
            else if (per == M3Performence.GOOD)
            {
                dt = diff * 0.25f;
            }
            else if (per == M3Performence.NORMAL)
            {
                dt = 0;
            }
            else if (per == M3Performence.SOSO)
            {
                // Diff is negative here, so the result is a loss capped at -0.5. With a rate of
                // 0.2, 7 plays give diff -0.4 and dt -0.12.
                dt = Mathf.Max(-0.5f, diff * 0.3f);
            }
            else if (per == M3Performence.BAD)
            {
                dt = Mathf.Max(-0.5f, diff * 0.3f);
            }
            else // TERRIBLE
            {
                // A rate of 0.2 with 11 plays gives diff -1.2 and dt -0.48, while 15 plays give
                // -0.8, which is capped to -0.5.
                dt = Mathf.Max(-0.5f, diff * 0.4f);
            }
            return dt;
        }
        /// <summary>
        /// Moves the stored ability by the grade's delta after a win, then reports it. The levels
        /// skipped here are coin-goal levels, levels below the open level, levels with no table
        /// entry, and levels whose pass rate is 0, which would divide by zero in the grading.
        /// </summary>
        void UpdateUserAbility(ZEraseRuntimeData runtimeData)
        {
            if (runtimeData.goal.IsCoinGoal)
                return;
            int levelId = runtimeData.levelId;
            int diffOpenAt = ZTableManager.Instance.GetGameConfigByID(1).M3DifficultyOpenLevel;

            // Levels at or above the open level are updated here, while the start handler only
            // reduces moves above it.
            if (levelId < diffOpenAt)
                return;
            
            ZTableM3Level.Entry cfg = ZTableManager.Instance.GetM3LevelByID(levelId);
            if (cfg == null)
                return;
            if (GameUtils.FloatEqual(cfg.StandardPassRate, 0))
            {
                GetEventComp().Send(GameEvents.DebugSetValue.Create("ability", "pass rate is 0, no need to update!"));
                return;
            }
            ZM3UserData user = Singleton<FennoDorRuntime>.Instance.userData.m3UserData;
            int playCnt = user.GetPlayCount(levelId);

            M3Performence per = GetPerformence(cfg, playCnt);
            float dt = GetAbilityDt(per, cfg, playCnt);
            float oldAbl = user.GetAbility();
            // Ability stays within 0 to 3 and is rounded to 5 decimals, so repeated float
            // additions do not build up noise. An old value of 2.9 with +0.25 clamps to 3.
            float curAbl = Mathf.Clamp(oldAbl + dt, 0, 3.0f);
            curAbl = (float)System.Math.Round(curAbl, 5, MidpointRounding.AwayFromZero);
            user.SetAbility(curAbl);
            GetEventComp().Send(FennoDorEvent.Create<GameEvents.DebugSetValue>(GameEvents.DebugSetValue.Create("ability", string.Format("PlayCount: {0} Performence: {1}({2}) Ability: {3}->{4}", playCnt, per.ToString(), (int)per, oldAbl, curAbl))));
            int ablLevel = 0;
            // Reports the difficulty level set at level start, or 0 when the runtime has no extra
            // map data.
            if (runtimeData.extraMapData != null)
                ablLevel = runtimeData.extraMapData.difficulty;
            // The reported change is after clamping, so it can be smaller than dt. 2.9 + 0.25
            // reports 0.1.
            float diffChange = (float)System.Math.Round(curAbl - oldAbl, 5, MidpointRounding.AwayFromZero);
            GetEventComp().Send(FennoDorEvent.Create(GameEvents.ZGB_SendM3DifficultyBi.Create(ablLevel, playCnt, diffChange, curAbl)));
        }
    }
}
