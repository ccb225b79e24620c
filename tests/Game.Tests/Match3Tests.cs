using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TaldaVel;
using UnityEngine;
using Xunit;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// The match-3 game as the game joins it: ZEraseLogic builds ZEraseRuntimeData and
    /// ZEraseMapController under Game_Dialog on EraseStartGame, board gestures come in as
    /// EraseAction, and frames run until the board waits for input again. The boards under
    /// Resources/Match3Tests hold fixed pieces, and the pieces that fall in come from each column's
    /// pre-placed list, so no roll of the game's random decides a result; where the game rolls
    /// (a won level's bonus time, a shipped level's board), a test checks only what every roll
    /// gives. Every test leaves through the game's own end (quit or win), so the home screen is on
    /// top again.
    [Collection("World")]
    public class Match3Tests : IDisposable
    {
        readonly List<string> _errors = new List<string>();
        readonly Application.LogCallback _onLog;

        public Match3Tests(GameWorld world)
        {
            Assert.True(world.booted);
            _onLog = CollectErrors(_errors);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= _onLog;
        }

        static void StartLevel(string name)
        {
            StartLevel(name, User.GetLevel());
        }

        static void StartLevel(string name, int levelId)
        {
            ZEraseMapData map = LoadMap("Match3Tests/" + name);
            Send(GameEvents.EraseStartGame.Create(levelId, new[] { map }, new ZEraseMapExtraData(map), new string[0]));
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));
        }

        /// The player's level on a board, as the pre-game dialog's Play sends it with the level's
        /// map; the level's end, as the game sends it, is added to finished while the returned
        /// listener lives.
        static GameObject PlayLevel(string name, List<GameEvents.EraseGameFinish> finished)
        {
            GameObject listener = new GameObject("listener");
            listener.AddComponent<ZComponentBase>().GetEventComp().Listen<GameEvents.EraseGameFinish>(e => finished.Add(e));
            Send(GameEvents.ErasePlayLevel.Create(User.GetLevel(), new[] { LoadMap("Match3Tests/" + name) }, new string[0]));
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));
            return listener;
        }

        /// The player drags a piece towards a neighbour, as ZEraseInputBoard reports it.
        static void Drag(int x, int y, ZDirection dir)
        {
            Send(GameEvents.EraseAction.Create(ZEraseActionType.DRAG, new ZCoordinate(x, y), dir));
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));
        }

        /// The board's rows, top row first: a normal piece by its letter, a line piece as "-"
        /// (LINE_H) or "|" (LINE_V).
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
                    string name = e == null ? "." : e.name.ToString();
                    row.Append(name == "LINE_H" ? "-" : name == "LINE_V" ? "|" : name.Replace("NORMAL_", ""));
                }
                rows[map.height - 1 - y] = row.ToString();
            }
            return rows;
        }

        static void EnsureEnergyToPlay()
        {
            if (!User.energyData.hasUnlimitedEnergy && User.energyData.curValue < Config.EnterLife)
            {
                Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, Config.EnterLife, "test"));
            }
        }

        [Fact]
        public void PlayStartsTheCurrentLevelOnAFullBoardWithNoMatchAndQuittingGoesHome()
        {
            EnsureEnergyToPlay();
            long energy = User.energyData.curValue;
            ZTableM3Level.Entry level = ZTableManager.Instance.GetM3LevelByID(User.GetLevel());
            ZEraseMapData file = LoadMap("Levels/" + level.LevelFile);

            Send(GameEvents.ErasePrepare.Create(level.Id));
            ZM3PregameDialog pregame = Singleton<ZUIManager>.Instance.GetTop() as ZM3PregameDialog;
            Assert.Equal(file.targets[0].count.ToString(), pregame.targets[0].num.text);
            // Play ignores taps in the first 3 seconds of the game's clock.
            PlayerLoopHost.RunUntil(() => Time.time > 3.5f, 200);
            pregame.Play();
            Assert.Equal(energy - Config.EnterM3Energy, User.energyData.curValue);
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));

            Assert.Equal("Game_Dialog", GameWorld.TopDialogName());
            Assert.Equal(file.limit.ToString(), GameDialog.limitLabelMove.text);
            ZEraseMap map = Controller.eraseMap;
            for (int x = 0; x < map.width; x++)
            {
                for (int y = 0; y < map.height; y++)
                {
                    ZCoordinate co = new ZCoordinate(x, y);
                    bool air = file.GetElement(co) == ZElementName.AIR;
                    Assert.Equal(!air, map.GetElement(co) != null && map.GetElement(co).group == ZElementGroup.NORMAL);
                }
            }
            Assert.Empty(ZPatternUtil.FindErasePatterns(map));
            Assert.True(map.HasPossibleMove());

            Quit();
            // Quitting gives nothing back; the spent energy is returned for the tests after.
            Assert.Equal(energy - Config.EnterM3Energy, User.energyData.curValue);
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, Config.EnterM3Energy, "test"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void ThreeInARowAreClearedAndTheirColumnsFallAndRefill()
        {
            StartLevel("line_of_three");

            Drag(2, 2, ZDirection.TOP);

            // The swap lined up A A A in the middle row; the pieces above fell one row and the
            // columns' pre-placed C, D, E came in at the top.
            Assert.Equal(new[] { "CDEBC", "DEBEA", "BCBCD", "CDEAB", "ABCDE" }, Rows());
            Assert.Equal(19, Controller.eraseRuntime.moveLeft);
            Assert.Equal("19", GameDialog.limitLabelMove.text);
            Quit();
            Assert.Empty(_errors);
        }

        [Fact]
        public void ASwapThatLinesUpNothingGoesBackAndCostsNoMove()
        {
            StartLevel("line_of_three");
            string[] before = Rows();

            Drag(0, 0, ZDirection.RIGHT);

            Assert.Equal(before, Rows());
            Assert.Equal(20, Controller.eraseRuntime.moveLeft);
            Quit();
            Assert.Empty(_errors);
        }

        [Fact]
        public void FourInARowLeaveALinePieceWhereThePieceCameIn()
        {
            StartLevel("four_in_a_row");

            Drag(2, 2, ZDirection.TOP);

            // Four across make the piece that clears a column (m3_msg four_one_line_h: genLineV).
            Assert.Equal(new[] { "ABCDC", "DEBBA", "BC|BB", "CDEAB", "ABCDE" }, Rows());
            Assert.Equal(19, Controller.eraseRuntime.moveLeft);
            Quit();
            Assert.Empty(_errors);
        }

        [Fact]
        public void CollectingTheGoalOnTheLastMoveWinsTheLevel()
        {
            EnsureEnergyToPlay();
            int levelId = User.GetLevel();
            long energy = User.energyData.curValue;
            long coins = User.GetCoins();
            List<GameEvents.EraseGameFinish> finished = new List<GameEvents.EraseGameFinish>();
            GameObject listener = PlayLevel("goal", finished);
            Assert.Equal(energy - Config.EnterM3Energy, User.energyData.curValue);
            ZLevelTargetData target = Controller.eraseRuntime.goal.targets[0];
            Assert.Equal(ZLvTarget.NORMAL_A, target.target);
            Assert.Equal(0, target.current);

            Send(GameEvents.EraseAction.Create(ZEraseActionType.DRAG, new ZCoordinate(2, 2), ZDirection.TOP));
            Assert.True(PlayerLoopHost.RunUntil(() => GameWorld.TopDialogName() == "Game_Level_Complete_Dialog", 300));

            GameEvents.EraseGameFinish finish = Assert.Single(finished);
            Assert.True(finish.success);
            Assert.Equal(3, finish.runtime.goal.targets[0].current);
            Assert.True(finish.runtime.goal.IsTargetFinished());
            int reward = ZTableManager.Instance.GetM3LevelByID(levelId).RewardBasicCoin;
            Assert.Equal(coins + reward, User.GetCoins());
            Assert.Equal(Math.Min(energy - Config.EnterM3Energy + Config.SuccessM3Energy, Config.MaxEnergy), User.energyData.curValue);
            bool hasNext = ZTableManager.Instance.GetM3LevelByID(levelId + 1) != null;
            Assert.Equal(hasNext ? levelId + 1 : levelId, User.GetLevel());

            // The player's coins and level go back through the game's own spend and level change
            // before going home, so what a new level opens on the home screen stays out of this test.
            Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.COIN, reward, ok => { }, "test"));
            Send(GameEvents.ChangeUserLevel.Create(levelId - User.GetLevel(), "test"));
            (Singleton<ZUIManager>.Instance.GetTop() as ZM3GameLevelCompleteDialog).OnContinue();
            Assert.True(PlayerLoopHost.RunUntil(() => GameWorld.TopDialogName() == "Main_Dialog" && Controller == null, 300));
            Assert.Equal(coins, User.GetCoins());
            Assert.Empty(_errors);
            UnityEngine.Object.Destroy(listener);
        }

        [Fact]
        public void TheBotFindsTheOnlyMoveWithoutChangingTheBoard()
        {
            StartLevel("line_of_three");
            string[] before = Rows();

            // As the level editor's bot button joins it to the running game.
            ZBotAI bot = new ZBotAI(false);
            bot.Init(Controller.eraseFlow);
            ZBotAI.AIMove move = bot.GetMove();

            Assert.Equal(ZBotAI.AIMoveType.SWAP, move.type);
            Assert.Equal(new[] { new ZCoordinate(2, 2), new ZCoordinate(2, 3) }, new[] { move.coFrom, move.coTo }.OrderBy(c => c.y));
            Assert.Equal(before, Rows());
            Assert.True(Controller.Swap(move.coFrom, move.coTo));
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));
            Assert.Equal(19, Controller.eraseRuntime.moveLeft);
            Quit();
            Assert.Empty(_errors);
        }

        [Fact]
        public void AGoalMetWithMovesLeftPlaysTheBonusAndPaysOut()
        {
            EnsureEnergyToPlay();
            int levelId = User.GetLevel();
            long energy = User.energyData.curValue;
            long coins = User.GetCoins();
            List<GameEvents.EraseGameFinish> finished = new List<GameEvents.EraseGameFinish>();
            // The board's one move meets the goal with four of its five moves left.
            GameObject listener = PlayLevel("goal_with_moves_left", finished);
            Send(GameEvents.EraseAction.Create(ZEraseActionType.DRAG, new ZCoordinate(2, 2), ZDirection.TOP));
            Assert.True(PlayerLoopHost.RunUntil(() => GameWorld.TopDialogName() == "Game_Level_Complete_Dialog", 1500));

            GameEvents.EraseGameFinish finish = Assert.Single(finished);
            Assert.True(finish.success);
            Assert.Equal(0, finish.runtime.moveLeft);
            Assert.True(finish.runtime.bonusScore > 0);
            int reward = ZTableManager.Instance.GetM3LevelByID(levelId).RewardBasicCoin + finish.runtime.bonusScore;
            Assert.Equal(coins + reward, User.GetCoins());
            Assert.Equal(levelId + 1, User.GetLevel());

            // Coins and level go back through the game's own spend and level change before the
            // player taps Continue to go home.
            Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.COIN, reward, ok => { }, "test"));
            Send(GameEvents.ChangeUserLevel.Create(levelId - User.GetLevel(), "test"));
            Click(Top, "Continue");
            Assert.True(PlayerLoopHost.RunUntil(() => GameWorld.TopDialogName() == "Main_Dialog" && Controller == null, 300));
            Assert.Equal(coins, User.GetCoins());
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, (int)(energy - User.energyData.curValue), "test"));
            Assert.Empty(_errors);
            UnityEngine.Object.Destroy(listener);
        }

        [Fact]
        public void ALevel3MoveFillsTheEnergyBarAndTheBoardComesToRest()
        {
            const int level = 3;
            Assert.True(level >= Config.M3EnergyOpenLevel);
            StartLevel("line_of_three", level);

            // Three normal pieces score 30 towards the bar, short of m3_max_energy: no spade flies,
            // and the board comes to rest.
            Drag(2, 2, ZDirection.TOP);
            Assert.Equal(30, Controller.eraseRuntime.energyScore);
            Assert.Equal("30", GameDialog.energyValue.text);
            Assert.Equal(19, Controller.eraseRuntime.moveLeft);
            Quit();
            Assert.Empty(_errors);
        }

        [Fact]
        public void AJellyEntryListedFirstStillGivesTheCreatorJelly()
        {
            ZEraseMapData map = LoadMap("Match3Tests/line_of_three");
            map.creators[0].elements.Insert(0, new ZEraseMapData.KeyValue("JELLY_L1", 100));
            ZEraseElementCreator creator = new ZEraseElementCreator(map, null);
            Assert.True(creator.HasJelly());
            Assert.Equal(ZElementName.JELLY_L1, creator.RollJelly(new ZCoordinate(0, 4)));
        }

        [Fact]
        public void GiftBoxesDropNoMoreJamBagsThanTheLevelsLimit()
        {
            ZEraseMapData map = LoadMap("Match3Tests/line_of_three");
            map.jamBagCountLimit = 1;
            map.magicBoxCreator = new ZEraseMapData.CreatorData();
            map.magicBoxCreator.elements.Add(new ZEraseMapData.KeyValue("JAM_BAG1", 10));
            map.magicBoxCreator.elements.Add(new ZEraseMapData.KeyValue("NORMAL_A", 10));
            ZEraseElementCreator creator = new ZEraseElementCreator(map, null);
            int jamBags = 0;
            for (int i = 0; i < 50; i++)
            {
                if (creator.GiftBoxDrop() == ZElementName.JAM_BAG1) jamBags++;
            }
            Assert.True(jamBags <= 1, jamBags + " jam bags");
        }

        [Fact]
        public void AChosenPreBoosterIsPutOnTheBoard()
        {
            const string preLine = "pre_line_erase";
            ZM3UserData m3 = User.m3UserData;
            m3.UnlockBooster(preLine);
            m3.AddBoosterCount(preLine, 1);
            EnsureEnergyToPlay();
            long energy = User.energyData.curValue;
            ZTableM3Level.Entry level = ZTableManager.Instance.GetM3LevelByID(User.GetLevel());

            // As the pre-game dialog's Play sends it with the booster chosen, on the level's own
            // board of random pieces.
            Send(GameEvents.ErasePlayLevel.Create(level.Id, new[] { LoadMap("Levels/" + level.LevelFile) }, new[] { preLine }));
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));

            ZEraseMap map = Controller.eraseMap;
            int lines = 0;
            for (int x = 0; x < map.width; x++)
            {
                for (int y = 0; y < map.height; y++)
                {
                    ZEraseElement e = map.GetElement(new ZCoordinate(x, y));
                    if (e != null && (e.name == ZElementName.LINE_H || e.name == ZElementName.LINE_V))
                    {
                        lines++;
                    }
                }
            }
            Assert.Equal(1, lines);

            Quit();
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, (int)(energy - User.energyData.curValue), "test"));
            Assert.Empty(_errors);
        }
    }
}
