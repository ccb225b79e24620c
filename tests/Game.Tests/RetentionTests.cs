using System;
using System.Collections.Generic;
using System.Linq;
using GameEvents;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// The features that bring the player back, through the home screen's buttons and the dialogs
    /// they open: the 7-day gifts, daily quests and their chests, the level chest, the monthly
    /// calendar, the new-feature notice, the pop-up chain after a won level and the beginner pack.
    /// Claims ask the game server whether the player is online, so those tests log in to the
    /// server's stand-in. Every test puts the player's profile back as it found it (level 1 and
    /// all) and leaves the home screen on top.
    [Collection("World")]
    public class RetentionTests : IDisposable
    {
        readonly List<string> _errors = new List<string>();
        readonly Application.LogCallback _onLog;
        readonly string _profile;
        readonly GameObject _listener;
        GameServer.Server _server;
        string _mainUrl;

        public RetentionTests(GameWorld world)
        {
            Assert.True(world.booted);
            _onLog = CollectErrors(_errors);
            _profile = User.ToJson().ToString();
            _listener = new GameObject("retention test listener");
            _listener.AddComponent<ZComponentBase>();
        }

        public void Dispose()
        {
            PopDialogsToHome();
            RestoreProfile(_profile);
            if (_server != null)
            {
                // Back on the world's setting, where nothing answers: the game plays on locally.
                _server.Stop();
                LogIn(_mainUrl, true);
                RestoreProfile(_profile);
            }
            PlayerLoopHost.RunFrames(2);
            Application.logMessageReceived -= _onLog;
            UnityEngine.Object.Destroy(_listener);
            PlayerLoopHost.Step();
        }

        static string Tr(string tid, params object[] args)
        {
            return ZLocalizationManager.Instance.Translate(tid, args);
        }

        /// Clicks a button and lets a frame run, in which what it opened starts.
        static T Open<T>(Component root, string path) where T : FennoDorDialogBase
        {
            Click(root, path);
            PlayerLoopHost.Step();
            T dialog = Top as T;
            Assert.NotNull(dialog);
            return dialog;
        }

        static void SetLevel(int level)
        {
            Send(ChangeUserLevel.Create(level - User.GetLevel(), "test"));
            Assert.Equal(level, User.GetLevel());
            // A second, in which the home's per-second checks see the new level.
            PlayerLoopHost.RunFrames(31);
        }

        /// What the player holds of an item of the item table.
        static long Held(int itemId)
        {
            ZTableItem.Entry item = ZTableManager.Instance.GetItemByID(itemId);
            switch (ZUserDataUtils.GetSubType(item))
            {
                case ZUserData.ItemType.COIN: return User.GetCoins();
                case ZUserData.ItemType.GEM: return User.GetGems();
                case ZUserData.ItemType.BOOSTER: return User.m3UserData.GetBoosterCount(item.TypeParam);
                default: throw new ArgumentException("no count for item " + itemId);
            }
        }

        static void Grant(ZUserData.ItemType type, int count)
        {
            Send(UserAddItem.Create(type, count, "test"));
            PlayerLoopHost.Step();
        }

        /// The player is online: logged in to the game server's stand-in.
        void GoOnline()
        {
            _server = Player.GoOnline(out _mainUrl);
            Assert.True(FennoDorRuntime.Instance.hasLoggedIn);
            // A second, in which the daily checks that the login started have run once.
            PlayerLoopHost.RunFrames(31);
        }

        [Fact]
        public void TheSevenDayGiftOfTheDayLandsOnceAndNotAgain()
        {
            GoOnline();
            // The gifts start the day the player reaches their level.
            SetLevel(ZTableManager.Instance.GetNewFeatureByID("seven_days_login").UnlockLevel);
            ZSevenDaysRewardData days = User.sevenDaysData;
            Assert.True(days.HasNewReward());
            ZTable7daysLogin.Entry gift = ZTableManager.Instance.Get7daysLogin().entries[days.lastGotDays];
            long held = Held(gift.ItemId);

            ZSevenDaysRewardDialog dialog = Open<ZSevenDaysRewardDialog>(Home, "UI/Bottom/Menu/SevenDays");
            Assert.Equal(Tr("TID_CODE_RECEIVE"), dialog.buttonText.text);
            Transform today = dialog.items[gift.Id - 1].transform;
            Assert.True(today.Find("special").gameObject.activeSelf);
            Assert.Equal("x" + gift.ItemNum, today.Find("num").GetComponent<Text>().text);

            Click(dialog, "Confirm");
            Assert.True(TopIs("Main_Dialog"));
            Assert.True(PlayerLoopHost.RunUntil(() => Held(gift.ItemId) == held + gift.ItemNum, 300));
            Assert.False(days.HasNewReward());

            // Opened again the same day: the gift shows as taken and the button only closes.
            dialog = Open<ZSevenDaysRewardDialog>(Home, "UI/Bottom/Menu/SevenDays");
            Assert.True(dialog.items[gift.Id - 1].transform.Find("got").gameObject.activeSelf);
            Assert.Equal(Tr("TID_CODE_CONFIRM"), dialog.buttonText.text);
            Click(dialog, "Confirm");
            Assert.True(TopIs("Main_Dialog"));
            PlayerLoopHost.RunFrames(60);
            Assert.Equal(held + gift.ItemNum, Held(gift.ItemId));
            Assert.Empty(_errors);
        }

        /// The quest list's row for a quest, found by the text it shows.
        static ZDailyTaskItem QuestRow(ZMainDailyQuestDialog dialog, int questId)
        {
            ZTableDailyQuest.Entry quest = ZTableManager.Instance.GetDailyQuestByID(questId);
            string desc = Tr(quest.Desc, quest.Param);
            return dialog.loopListView.GetComponentsInChildren<ZDailyTaskItem>().Single(r => r.txtTaskDesc.text == desc);
        }

        /// The chest on the daily activity bar for a chest of the table, found by the points it shows.
        static ZDailyTaskChestItem DailyChest(ZMainDailyQuestDialog dialog, ZTableQuestActivityReward.Entry chest)
        {
            return dialog.dailyChestTemplate.transform.parent.GetComponentsInChildren<ZDailyTaskChestItem>()
                .Single(c => c.gameObject.activeSelf && c.txtChestPoint.text == chest.RequestActivityNum.ToString());
        }

        [Fact]
        public void QuestsFinishedBySpendingFillTheActivityBarWhoseChestGivesItsRewards()
        {
            GoOnline();
            SetLevel(FennoDorTableTools.DailyTaskOpenLevel());
            ZDailyTaskData quests = User.dailyTaskData;
            ZTableDailyQuest.Entry spendCoins = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.CostNCoins);
            ZTableDailyQuest.Entry spendGems = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.CostNDiamonds);
            ZTableQuestActivityReward.Entry chest = FennoDorTableTools.GetDailyActivityChestItems().OrderBy(c => c.RequestActivityNum).First();
            Assert.False(quests.IsDailyTaskClaimed(spendCoins.Id) || quests.IsDailyTaskClaimed(spendGems.Id));
            int activity = quests.DailyActivity();
            Assert.True(activity < chest.RequestActivityNum && activity + spendCoins.RewardActivity + spendGems.RewardActivity >= chest.RequestActivityNum);
            Grant(ZUserData.ItemType.COIN, spendCoins.Param);
            Grant(ZUserData.ItemType.GEM, spendGems.Param);

            ZMainDailyQuestDialog dialog = Open<ZMainDailyQuestDialog>(Home, "UI/Left/DailyQuest");
            Assert.Equal(ZTableManager.Instance.GetDailyQuest().entries.Count, dialog.loopListView.ShownItemCount);

            // A chest the bar has not reached only shows what it holds.
            ZTableQuestActivityReward.Entry far = FennoDorTableTools.GetDailyActivityChestItems().OrderBy(c => c.RequestActivityNum).Last();
            ZMainDailyQuestRewardShowDialog preview = Open<ZMainDailyQuestRewardShowDialog>(DailyChest(dialog, far), "");
            Assert.Equal(2, preview.GetComponentsInChildren<ZMainDailyQuestRewardItem>().Length);
            Assert.True(preview.goPlus1.activeSelf);
            Click(preview, "Close");
            Assert.True(TopIs("Main_Daily_Quest_Dialog"));

            // Spending, as buying furniture or a level's extra moves does, counts for two quests.
            Send(UserCheckAndCostItem.Create(ZUserData.ItemType.COIN, spendCoins.Param, ok => { }, "test"));
            Send(UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, spendGems.Param, ok => { }, "test"));
            PlayerLoopHost.Step();
            ZDailyTaskItem row = QuestRow(dialog, spendCoins.Id);
            Assert.Equal(spendCoins.Param + "/" + spendCoins.Param, row.txtProgress.text);
            Assert.True(row.goTaskDone.activeSelf);

            long gems = User.GetGems();
            Click(row, "Done/Claim");
            PlayerLoopHost.Step();
            Assert.Equal(activity + spendCoins.RewardActivity, quests.DailyActivity());
            Assert.Equal(gems + spendCoins.RewardItemNum1, User.GetGems());
            // The claimed quest keeps no claim button.
            row = QuestRow(dialog, spendCoins.Id);
            Assert.True(row.goTaskClaimed.activeSelf);
            Assert.False(row.goTaskDone.activeSelf);

            Click(QuestRow(dialog, spendGems.Id), "Done/Claim");
            PlayerLoopHost.RunFrames(60);
            activity += spendCoins.RewardActivity + spendGems.RewardActivity;
            Assert.Equal(activity.ToString(), dialog.txtDailyActivity.text);

            // The first chest on the bar is full: opening it shows its rewards, and taking them
            // gives them.
            ZDailyTaskChestItem chestItem = DailyChest(dialog, chest);
            Assert.True(chestItem.imgChestIconOpen.gameObject.activeSelf);
            long coins = User.GetCoins();
            long booster = Held(chest.GetRewardItemByIndex(1));
            ZMainDailyQuestRewardCollectDialog collect = Open<ZMainDailyQuestRewardCollectDialog>(chestItem, "");
            Click(collect, "Claim");
            Assert.True(TopIs("Main_Daily_Quest_Dialog"));
            Assert.Equal(coins + chest.GetRewardItemNumByIndex(0), User.GetCoins());
            Assert.Equal(booster + chest.GetRewardItemNumByIndex(1), Held(chest.GetRewardItemByIndex(1)));
            Assert.True(quests.IsDailyChestOpened(chest.Id));
            Assert.True(chestItem.imgChestIconClaimed.gameObject.activeSelf);

            Click(dialog, "Close");
            Assert.True(TopIs("Main_Dialog"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void TheLevelChestOpensAtItsLevelAndItsCardsGiveTheirRewards()
        {
            ZChestLogic chests = FennoDorRuntime.Instance.GetLogic<ZChestLogic>();
            SetLevel(ZTableManager.Instance.GetLevelChestByID(1).NeedLevel);
            ZTableLevelChest.Entry chest = ZTableManager.Instance.GetLevelChestByID(chests.CurrentLevelChestId);
            Assert.Equal(-1, chests.LevelToOpenCurrentLevelChest());
            Grant(ZUserData.ItemType.GEM, chest.GetAllNeedGem);
            long gems = User.GetGems();
            int[] items = { chest.GetItemIdByIndex(0), chest.GetItemIdByIndex(1), chest.GetItemIdByIndex(2) };
            long[] held = items.Select(Held).ToArray();

            ZMainChestOpenDialog dialog = Open<ZMainChestOpenDialog>(Home, "UI/Left/Chest/Openable");
            Assert.Equal(chest.GetAllNeedGem.ToString(), dialog.txtClaimAll.text);

            // One card for free: one of the chest's three rewards lands.
            Click(dialog, "Cards/Card2");
            PlayerLoopHost.Step();
            int[] landed = Enumerable.Range(0, 3).Where(i => Held(items[i]) != held[i]).ToArray();
            int picked = Assert.Single(landed);
            Assert.Equal(held[picked] + chest.GetItemNumByIndex(picked), Held(items[picked]));
            Assert.Equal(chest.GetItemNumByIndex(picked).ToString(), dialog.cards[1].txtRewardNum.text);
            Assert.Equal(chest.NextChestId, chests.CurrentLevelChestId);

            // The other two for the chest's gem price.
            Click(dialog, "OneClaimed/PickRemaining");
            PlayerLoopHost.RunFrames(60);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(held[i] + chest.GetItemNumByIndex(i), Held(items[i]));
            }
            Assert.Equal(gems - chest.GetAllNeedGem, User.GetGems());

            Click(dialog, "Close");
            Assert.True(TopIs("Main_Dialog"));
            Assert.Equal(chest.NextChestId, chests.CurrentLevelChestId);
            Assert.Empty(_errors);
        }

        [Fact]
        public void TodaysMonthlyGiftIsTakenFromTheCalendarOnce()
        {
            GoOnline();
            SetLevel(FennoDorTableTools.MonthlySignInOpenLevel());
            DateTime today = ZTimeUtils.GetNormalRefreshTime();
            ZMonthlySignInData month = User.monthlySignInData;
            Assert.False(month.IsDayClaimed(today.Day));
            ZTableMonthlySignIn.Entry row = FennoDorTableTools.GetMonthlySignInCfg(today.Year, today.Month);
            int item = row.GetDayItemIdByIndex(today.Day - 1);
            int count = row.GetDayItemNumByIndex(today.Day - 1);
            long held = Held(item);
            int signInQuest = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.MonthlySignIn).Id;
            int questProgress = User.dailyTaskData.GetProgress(signInQuest);

            ZMainMonthlySignInDialog dialog = Open<ZMainMonthlySignInDialog>(Home, "UI/Bottom/Menu/Monthly");
            Transform cell = dialog.goDaysRoot.transform.Find("Today(Clone)");
            Assert.True(cell.gameObject.activeSelf);
            Assert.Equal(today.Day.ToString(), cell.GetComponent<MonthlySignInDayItem>().txtDay.text);

            Click(cell, "");
            Assert.True(TopIs("Main_Dialog"));
            Assert.Equal(held + count, Held(item));
            Assert.True(month.IsDayClaimed(today.Day));
            Assert.Equal(questProgress + 1, User.dailyTaskData.GetProgress(signInQuest));

            // The same day again: today's cell shows as taken, and tapping it gives nothing.
            dialog = Open<ZMainMonthlySignInDialog>(Home, "UI/Bottom/Menu/Monthly");
            Assert.False(dialog.goDaysRoot.transform.Find("Today(Clone)").gameObject.activeSelf);
            MonthlySignInDayItem taken = dialog.goDaysRoot.GetComponentsInChildren<MonthlySignInDayItem>()
                .Single(d => d.name == "Passed(Clone)" && d.txtDay.text == today.Day.ToString());
            Assert.True(taken.goClaimed.activeSelf);
            Click(taken, "");
            PlayerLoopHost.RunFrames(30);
            Assert.Equal(held + count, Held(item));
            Click(dialog, "Close");
            Assert.True(TopIs("Main_Dialog"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void ALevelsNewFeatureIsAnnouncedOnceAndItsButtonOpensIt()
        {
            int popDate = PlayerPrefs.GetInt(ZBeginnerPackLogic.SHOWN_KEY, 0);
            ZTableNewFeature.Entry feature = ZTableManager.Instance.GetNewFeatureByID("daily_quest");
            SetLevel(feature.UnlockLevel);
            Send(FennoDorEventBase<BeginnerPackClearPref>.Create());

            // Entering the home: the notice pops, and its button opens the daily quests. The
            // beginner pack, which would come next, gives way to the notice.
            Send(PopCondition.Create(ZPopDialogLogic.PopCondition.enter_home));
            ZMainNewFeatureDialog notice = Top as ZMainNewFeatureDialog;
            Assert.NotNull(notice);
            Assert.Equal(Tr(feature.FeatureTitle), notice.titleLabel.text);
            Click(notice, "Confirm");
            PlayerLoopHost.Step();
            Assert.Equal("Main_Daily_Quest_Dialog", GameWorld.TopDialogName());
            Assert.Null(Singleton<ZUIManager>.Instance.FindDialogByName("Main_Beginner_Pack_Detail_Dialog"));
            Click(Top, "Close");
            Assert.True(TopIs("Main_Dialog"));

            // Entering again: no second notice, so the beginner pack pops in its place.
            Send(PopCondition.Create(ZPopDialogLogic.PopCondition.enter_home));
            PlayerLoopHost.Step();
            Assert.Equal("Main_Beginner_Pack_Detail_Dialog", GameWorld.TopDialogName());
            Click(Top, "Close");
            Assert.True(TopIs("Main_Dialog"));
            if (popDate == 0)
            {
                Send(FennoDorEventBase<BeginnerPackClearPref>.Create());
            }
            Assert.Empty(_errors);
        }

        [Fact]
        public void TheBeginnerPackOpensFromItsButtonAndADeclinedPaymentGivesNothing()
        {
            SetLevel(ZTableManager.Instance.GetGameConfigByID(1).BeginnerPackRecommendLevel);
            ZTableIapStore.Entry pack = FennoDorTableTools.GetBeginnerPackEntries()[0];
            List<string> failures = new List<string>();
            _listener.GetComponent<ZComponentBase>().GetEventComp().Listen<IAP_PurchaseFailed>(e => failures.Add(e.productId + " " + e.reason));
            Assert.True(Singleton<ZIAP>.Instance.Initialized);
            long gems = User.GetGems();

            ZMainBeginnerPackDetailDialog dialog = Open<ZMainBeginnerPackDetailDialog>(Home, "UI/BeginnerPack");
            ZBeginnerPackItem item = dialog.items[0];
            Assert.Equal(Tr(pack.Title), item.title.text);
            Assert.Equal(pack.GemNum.ToString(), item.txtGem.text);

            Click(item, "Buy");
            PlayerLoopHost.RunFrames(30);
            Assert.Equal(new[] { pack.GetPlatformIdentifier() + " " + PurchaseFailureReason.PaymentDeclined }, failures);
            Assert.Equal(gems, User.GetGems());
            Assert.Equal(0, User.iapData.GetProductBuyCount(pack.Id));
            Assert.Same(dialog, Top);

            Click(dialog, "Close");
            Assert.True(TopIs("Main_Dialog"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void AfterTheFirstWonLevelTheHomeAnnouncesTheNewFeatureAndThenOpensIt()
        {
            ZTableNewFeature.Entry feature = ZTableManager.Instance.GetNewFeatureByID("seven_days_login");
            SetLevel(feature.UnlockLevel - 1);
            ZTableGameConfig.Entry config = ZTableManager.Instance.GetGameConfigByID(1);
            Grant(ZUserData.ItemType.ENERGY, config.EnterLife);
            TaldaVel.ZEraseMapData map = LoadMap("RetentionTests/won_in_one_move");

            // The level is won with its one move (see Match3Tests), then the player goes home.
            Send(ErasePlayLevel.Create(User.GetLevel(), new[] { map }, new string[0]));
            Assert.True(PlayerLoopHost.RunUntil(() => Singleton<TaldaVel.ZEraseManager>.Instance.eraseController != null
                && Singleton<TaldaVel.ZEraseManager>.Instance.eraseController.isWaitingForInput, 300));
            Send(EraseAction.Create(TaldaVel.ZEraseActionType.DRAG, new TaldaVel.ZCoordinate(2, 2), TaldaVel.ZDirection.TOP));
            Assert.True(TopIs("Game_Level_Complete_Dialog"));
            Assert.Equal(feature.UnlockLevel, User.GetLevel());
            (Top as TaldaVel.ZM3GameLevelCompleteDialog).OnContinue();

            // The pop chain: first the notice of what the new level opens, then that feature.
            Assert.True(TopIs("Main_New_System_Open_Dialog"));
            Assert.Equal(Tr(feature.FeatureTitle), (Top as ZMainNewFeatureDialog).titleLabel.text);
            Click(Top, "Confirm");
            PlayerLoopHost.Step();
            Assert.Equal("Main_7days_Dialog", GameWorld.TopDialogName());
            Click(Top, "Close");
            Assert.True(TopIs("Main_Dialog"));
            PlayerLoopHost.RunFrames(60);
            Assert.Equal("Main_Dialog", GameWorld.TopDialogName());
            Assert.Empty(_errors);
        }
    }
}
