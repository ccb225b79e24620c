using System;
using System.Collections.Generic;
using System.Text;
using TaldaVel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// Losing a match-3 level and the boosters, as the game joins them: moves that run out end the
    /// level (EraseGameFinish false) with the continue offer, gems buy moves, declining leads to the
    /// restart dialog; the booster buttons on the game dialog buy with gems or arm a booster that the
    /// next tap on the board uses. The board under Resources/Match3LoseTests has one move, and every
    /// piece that falls in comes from its column's pre-placed list. Each test gives back the gems,
    /// energy and boosters it changed and leaves the home screen on top.
    [Collection("World")]
    public class Match3LoseTests : IDisposable
    {
        const string OneErase = "in_one_erase";

        readonly List<string> _errors = new List<string>();
        readonly Application.LogCallback _onLog;

        public Match3LoseTests(GameWorld world)
        {
            Assert.True(world.booted);
            _onLog = CollectErrors(_errors);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= _onLog;
        }

        static ZM3UserData M3 { get { return User.m3UserData; } }

        /// The player presses the button at a path under a dialog, as the event system reports it.
        static void Click(Component dialog, string path)
        {
            Button button = dialog.transform.Find(path).GetComponent<Button>();
            button.OnPointerClick(new PointerEventData(EventSystem.current));
        }

        static bool TopIs(string name)
        {
            return GameWorld.TopDialogName() == name;
        }

        static bool AtHome()
        {
            return TopIs("Main_Dialog") && Controller == null;
        }

        /// The player's level with the test board, as the pre-game dialog's Play sends it: the
        /// energy is spent and the play counted.
        static void PlayLevel()
        {
            ZEraseMapData map = LoadMap("Match3LoseTests/one_move");
            Send(GameEvents.ErasePlayLevel.Create(User.GetLevel(), new[] { map }, new string[0]));
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));
        }

        static void EnsureEnergyToPlay(int plays = 1)
        {
            long need = Config.EnterLife + (plays - 1) * Config.EnterM3Energy;
            if (!User.energyData.hasUnlimitedEnergy && User.energyData.curValue < need)
            {
                Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, (int)(need - User.energyData.curValue), "test"));
            }
        }

        static void Drag(int x, int y, ZDirection dir)
        {
            Send(GameEvents.EraseAction.Create(ZEraseActionType.DRAG, new ZCoordinate(x, y), dir));
        }

        /// The board's only move lines up three and uses the level's one move: the level is lost.
        static ZM3GameContinueDialog LoseLevel()
        {
            Drag(2, 2, ZDirection.TOP);
            Assert.True(PlayerLoopHost.RunUntil(() => TopIs("Game_Continue_Dialog"), 300));
            return (ZM3GameContinueDialog)Top;
        }

        /// Instead of gems the game offers a video for moves (once a level, a few times a day); the
        /// player closes it.
        static void DeclineVideo()
        {
            Assert.True(PlayerLoopHost.RunUntil(() => TopIs("Main_Video_Dailog") || Singleton<ZUIManager>.Instance.FindDialogByName("Game_Lose_Restart_Dialog") != null, 100));
            if (TopIs("Main_Video_Dailog"))
            {
                Click(Top, "Close");
            }
        }

        /// The restart dialog that a declined continue ends on. An offer that the lose's pop chain
        /// (PopCondition.m3_fail) puts over it is closed first, as the player would.
        static ZM3GameRestartDialog RestartDialog()
        {
            Assert.True(PlayerLoopHost.RunUntil(() => Singleton<ZUIManager>.Instance.FindDialogByName("Game_Lose_Restart_Dialog") != null, 300));
            PlayerLoopHost.RunFrames(2);
            for (int i = 0; i < 3 && !TopIs("Game_Lose_Restart_Dialog"); i++)
            {
                Top.OnClose();
                PlayerLoopHost.RunFrames(30);
            }
            Assert.True(TopIs("Game_Lose_Restart_Dialog"));
            return (ZM3GameRestartDialog)Top;
        }

        /// Rows of the board, top row first, a normal piece by its letter.
        static string[] Rows()
        {
            ZEraseMap map = Controller.eraseMap;
            string[] rows = new string[map.height];
            for (int y = 0; y < map.height; y++)
            {
                StringBuilder row = new StringBuilder();
                for (int x = 0; x < map.width; x++)
                {
                    ZEraseElement e = map.GetElement(new ZCoordinate(x, y));
                    row.Append(e == null ? "." : e.name.ToString().Replace("NORMAL_", ""));
                }
                rows[map.height - 1 - y] = row.ToString();
            }
            return rows;
        }

        static ZM3BoosterBtn BoosterButton(string id)
        {
            foreach (ZM3BoosterBtn btn in GameDialog.boosterGrid.GetComponentsInChildren<ZM3BoosterBtn>())
            {
                if (btn.boosterId == id)
                {
                    return btn;
                }
            }
            return null;
        }

        /// The booster is open to the player as CheckBoosterUnlock opens it at its level; the count
        /// is set through the game's own spend and grant. Returns the count held before.
        static int HoldBoosters(string id, int count)
        {
            M3.UnlockBooster(id);
            int before = M3.GetBoosterCount(id);
            M3.CostBooster(id, before);
            M3.AddBoosterCount(id, count);
            return before;
        }

        static void RestoreBoosters(string id, int count)
        {
            M3.CostBooster(id, M3.GetBoosterCount(id));
            M3.AddBoosterCount(id, count);
        }

        [Fact]
        public void RunningOutOfMovesOffersAContinueAndGemsBuyTheMovesToPlayOn()
        {
            EnsureEnergyToPlay();
            long energy = User.energyData.curValue;
            ZTableM3TimesPrice.Entry price = ZTableManager.Instance.GetM3TimesPriceByID(1);
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.GEM, price.CostGem, "test"));
            long gems = User.GetGems();
            PlayLevel();

            ZM3GameContinueDialog offer = LoseLevel();
            Assert.Equal(0, Controller.eraseRuntime.moveLeft);
            Assert.Equal(price.CostGem.ToString(), offer.costGem.text);
            Assert.True(offer.move.activeSelf);
            Click(offer, "Buy");

            Assert.True(PlayerLoopHost.RunUntil(() => Stable() && TopIs("Game_Dialog") && GameDialog.limitLabelMove.text == Config.M3BuyStepNum.ToString(), 300));
            Assert.Equal(gems - price.CostGem, User.GetGems());
            Assert.Equal(Config.M3BuyStepNum, Controller.eraseRuntime.moveLeft);
            Assert.Equal(1, Controller.eraseRuntime.ContinueTimes);

            // Play goes on: the next move lines up three E and costs one of the bought moves.
            Drag(2, 3, ZDirection.TOP);
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));
            Assert.Equal(new[] { "CEDAC", "DDBBA", "BCBCD", "CDEAB", "ABCDE" }, Rows());
            Assert.Equal(Config.M3BuyStepNum - 1, Controller.eraseRuntime.moveLeft);

            Quit();
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, (int)(energy - User.energyData.curValue), "test"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void ClosingTheGemOfferForTheVideoGivesTheVideosMoves()
        {
            EnsureEnergyToPlay();
            long energy = User.energyData.curValue;
            long gems = User.GetGems();
            PlayLevel();
            Click(LoseLevel(), "Close");
            Assert.True(PlayerLoopHost.RunUntil(() => TopIs("Main_Video_Dailog"), 100));
            int reward = ZTableManager.Instance.GetAdsVideoByID("add_steps_time").GetRewardParamByIndex(0);

            Click(Top, "Watch");

            Assert.True(PlayerLoopHost.RunUntil(() => Stable() && TopIs("Game_Dialog"), 600));
            Assert.Equal(reward, Controller.eraseRuntime.moveLeft);
            Assert.Equal(gems, User.GetGems());
            Drag(2, 3, ZDirection.TOP);
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));
            Assert.Equal(reward - 1, Controller.eraseRuntime.moveLeft);

            Quit();
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, (int)(energy - User.energyData.curValue), "test"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void DecliningTheContinueShowsTheRestartDialogAndHomeLeavesTheLevel()
        {
            EnsureEnergyToPlay();
            long energy = User.energyData.curValue;
            long gems = User.GetGems();
            PlayLevel();

            ZM3GameContinueDialog offer = LoseLevel();
            Click(offer, "Close");
            DeclineVideo();

            ZM3GameRestartDialog restart = RestartDialog();
            Assert.Equal(gems, User.GetGems());
            Assert.Equal(0, M3.GetWinCount());
            Click(restart, "Close");

            Assert.True(PlayerLoopHost.RunUntil(AtHome, 300));
            Assert.Equal(energy - Config.EnterM3Energy, User.energyData.curValue);
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, Config.EnterM3Energy, "test"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void RetryOnTheRestartDialogStartsTheLevelAgain()
        {
            EnsureEnergyToPlay(2);
            long energy = User.energyData.curValue;
            int level = User.GetLevel();
            PlayLevel();
            Click(LoseLevel(), "Close");
            DeclineVideo();
            ZM3GameRestartDialog restart = RestartDialog();
            ZEraseMapController lost = Controller;

            Click(restart, "Play");

            // The level's own file, on a new board, for another energy.
            Assert.True(PlayerLoopHost.RunUntil(() => Stable() && Controller != lost && TopIs("Game_Dialog"), 300));
            ZTableM3Level.Entry entry = ZTableManager.Instance.GetM3LevelByID(level);
            TextAsset file = Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>("Levels/" + entry.LevelFile, true);
            ZEraseMapData map = new ZEraseMapData();
            JsonUtility.FromJsonOverwrite(file.text, map);
            Assert.Equal(level, Controller.eraseRuntime.levelId);
            Assert.Equal(map.limit, Controller.eraseRuntime.moveLeft);
            Assert.Equal(energy - 2 * Config.EnterM3Energy, User.energyData.curValue);

            Quit();
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, (int)(energy - User.energyData.curValue), "test"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void ABoosterWithNoneLeftIsBoughtWithGemsAndArmed()
        {
            ZTableBooster.Entry booster = ZTableManager.Instance.GetBoosterByID(OneErase);
            int held = HoldBoosters(OneErase, 0);
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.GEM, booster.BuyPrice, "test"));
            long gems = User.GetGems();
            EnsureEnergyToPlay();
            long energy = User.energyData.curValue;
            PlayLevel();
            ZM3BoosterBtn btn = BoosterButton(OneErase);
            Assert.True(btn.buy.activeSelf);
            // A booster first seen plays its unlock animation, which takes no clicks.
            PlayerLoopHost.RunFrames(60);

            Click(btn, "");
            Assert.True(TopIs("Game_Buy_Booster_2type_Dialog"));
            ZM3BuyBooster2TypeDialog buy = (ZM3BuyBooster2TypeDialog)Top;
            Assert.Equal(booster.BuyPrice.ToString(), buy.price.text);
            Click(buy, "Pack/Buy");

            Assert.True(PlayerLoopHost.RunUntil(() => TopIs("Game_Dialog"), 100));
            Assert.Equal(gems - booster.BuyPrice, User.GetGems());
            Assert.Equal(booster.BuyNum, M3.GetBoosterCount(OneErase));
            Assert.Equal(booster.BuyNum.ToString(), btn.num.text);
            // The bought booster is armed at once for the next tap on the board.
            Assert.Equal(OneErase, GameDialog.boosterId);

            // A second press puts it back unused.
            Click(btn, "");
            Assert.Equal("", GameDialog.boosterId);
            Assert.Equal(booster.BuyNum, M3.GetBoosterCount(OneErase));

            Quit();
            RestoreBoosters(OneErase, held);
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, (int)(energy - User.energyData.curValue), "test"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void APreBoosterWithNoneLeftIsBoughtOnTheStartDialogAndSpentWhenTheLevelStarts()
        {
            const string preLine = "pre_line_erase";
            string remembered = "m3.booster." + preLine;
            int chosen = PlayerPrefs.GetInt(remembered, 0);
            ZTableBooster.Entry booster = ZTableManager.Instance.GetBoosterByID(preLine);
            int held = HoldBoosters(preLine, 0);
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.GEM, booster.BuyPrice, "test"));
            long gems = User.GetGems();
            EnsureEnergyToPlay();
            long energy = User.energyData.curValue;

            Send(GameEvents.ErasePrepare.Create(User.GetLevel()));
            ZM3PregameDialog pregame = (ZM3PregameDialog)Top;
            ZM3BoosterItem item = null;
            foreach (ZM3BoosterItem i in pregame.boosterParent.GetComponentsInChildren<ZM3BoosterItem>())
            {
                if (i.boosterId == preLine)
                {
                    item = i;
                }
            }
            Assert.True(item.buy.activeSelf);
            Click(item, "Button");
            ZM3BuyBoosterDialog buy = (ZM3BuyBoosterDialog)Top;
            Assert.Equal("Game_Buy_Booster_Dialog", buy.dialogName);
            Click(buy, "Buy");

            Assert.True(PlayerLoopHost.RunUntil(() => TopIs("Game_Start_Dialog"), 100));
            Assert.Equal(gems - booster.BuyPrice, User.GetGems());
            Assert.Equal(booster.BuyNum, M3.GetBoosterCount(preLine));
            Assert.True(item.selected);

            // Play ignores taps in the first 3 seconds of the game's clock.
            PlayerLoopHost.RunUntil(() => Time.time > 3.5f, 200);
            Click(pregame, "Play");
            Assert.True(PlayerLoopHost.RunUntil(() => Stable() && M3.GetBoosterCount(preLine) == booster.BuyNum - 1, 300));
            Assert.Equal(new[] { preLine }, Controller.eraseRuntime.usedItems);

            Quit();
            RestoreBoosters(preLine, held);
            PlayerPrefs.SetInt(remembered, chosen);
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, (int)(energy - User.energyData.curValue), "test"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void AHeldBoosterTappedOnThePieceRemovesItAndCostsOne()
        {
            int held = HoldBoosters(OneErase, 2);
            EnsureEnergyToPlay();
            long energy = User.energyData.curValue;
            PlayLevel();
            ZM3BoosterBtn btn = BoosterButton(OneErase);
            PlayerLoopHost.RunFrames(60);

            Click(btn, "");
            Assert.Equal(OneErase, GameDialog.boosterId);
            Send(GameEvents.EraseAction.Create(ZEraseActionType.TAP, new ZCoordinate(4, 0), ZDirection.NONE));
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));

            // The E at the bottom right is gone, its column fell one row and the column's D came in.
            Assert.Equal(new[] { "DEBBD", "BCAEC", "AABCA", "CDEAD", "ABCDB" }, Rows());
            Assert.Equal(1, M3.GetBoosterCount(OneErase));
            Assert.Equal("1", btn.num.text);
            Assert.Equal("", GameDialog.boosterId);
            Assert.Equal(1, Controller.eraseRuntime.moveLeft);

            Quit();
            RestoreBoosters(OneErase, held);
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, (int)(energy - User.energyData.curValue), "test"));
            Assert.Empty(_errors);
        }
    }
}
