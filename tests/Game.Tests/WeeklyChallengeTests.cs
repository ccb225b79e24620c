using System;
using System.Collections.Generic;
using GameEvents;
using TaldaVel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// The weekly challenge through the home's Challenge button: online it opens the challenge map,
    /// the first stage is played and won, and the player moves on with the steps charged and the
    /// tickets paid; offline the button only shows a tip. The game ships the challenge switched
    /// off (ZChallengeLogic._disableChallenge), so the online test opens this week's challenge
    /// through the user data's own call, as the logic does when the week opens. Stage 1's level
    /// files are the fixed board Levels/weekly_001 (won by one drag). Every test puts the profile
    /// back, goes offline again and leaves the home screen on top.
    [Collection("World")]
    public class WeeklyChallengeTests : IDisposable
    {
        readonly List<string> _errors = new List<string>();
        readonly List<string> _tips = new List<string>();
        readonly Application.LogCallback _onLog;
        readonly string _profile;
        readonly GameObject _listener;
        GameServer.Server _server;
        string _mainUrl;

        public WeeklyChallengeTests(GameWorld world)
        {
            Assert.True(world.booted);
            _onLog = CollectErrors(_errors);
            _profile = User.ToJson().ToString();
            _listener = new GameObject("weekly test listener");
            _listener.AddComponent<ZComponentBase>().GetEventComp().Listen<PromptShowTip>(e => _tips.Add(e.text));
        }

        public void Dispose()
        {
            PopDialogsToHome();
            RestoreProfile(_profile);
            if (_server != null)
            {
                _server.Stop();
                LogIn(_mainUrl, true);
                RestoreProfile(_profile);
            }
            PlayerLoopHost.RunFrames(2);
            Application.logMessageReceived -= _onLog;
            UnityEngine.Object.Destroy(_listener);
            PlayerLoopHost.Step();
        }

        void GoOnline()
        {
            _server = Player.GoOnline(out _mainUrl);
            PlayerLoopHost.RunFrames(31);
        }

        [Fact]
        public void OnlineTheFirstStageIsWonAndThePlayerMovesOnWithStepsChargedAndTicketsPaid()
        {
            GoOnline();
            Assert.False(FennoDorRuntime.Instance.isOffline);
            ZTableGameConfig.Entry config = ZTableManager.Instance.GetGameConfigByID(1);
            ZTableM3StageWeekly.Entry stage = ZTableManager.Instance.GetM3StageWeeklyByID(1);
            Send(ChangeUserLevel.Create(stage.NeedM3MainLevel - User.GetLevel(), "test"));
            PlayerLoopHost.RunFrames(31);
            ZUserChallengeData challenge = User.challengeData;
            challenge.OpenNewChallenge(ZChallengeHelper.GetChallengeId(), config.WeeklyChStartMoves);
            long tickets = User.GetTickets();

            // The map opens with one stop per stage; a new challenge first shows its start dialog.
            Click(Home, "UI/Bottom/Menu/Challenge");
            Assert.True(TopIs("Main_Weekly_Challenge_Start_Dialog"));
            ZMainWeeklyChallengeDialog map = Singleton<ZUIManager>.Instance.FindDialogByName("Main_Weekly_Challenge_Dialog") as ZMainWeeklyChallengeDialog;
            Assert.NotNull(map.challengeMapRoot.GetComponentInChildren<ZChallengeMap>());
            ZWeeklyLevelNode[] nodes = map.mapRoot.GetComponentsInChildren<ZWeeklyLevelNode>();
            Assert.Equal(ZChallengeHelper.GetNodeList().Count, nodes.Length);
            Assert.True(nodes[0].currentNode.activeSelf);
            Assert.Equal("1", map.challengeLevelLabel.text);
            Click(Top, "Start");
            Assert.True(TopIs("Main_Weekly_Challenge_Dialog"));
            Assert.False(challenge.isNew);

            // The first stop opens the stage's pre-game dialog; Play starts it with the week's steps.
            nodes[0].GetComponent<Button>().onClick.Invoke();
            Assert.True(TopIs("Game_Start_Dialog"));
            PlayerLoopHost.RunUntil(() => Time.time > 3.5f, 200);
            Click(Top, "Play");
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));
            Assert.Equal(FennoDorMode.CHALLENGE, Controller.eraseRuntime.gameMode);
            Assert.Equal(config.WeeklyChStartMoves, Controller.eraseRuntime.moveLeft);

            // One drag collects the goal: the success and the stage's complete dialog follow.
            Send(EraseAction.Create(ZEraseActionType.DRAG, new ZCoordinate(2, 2), ZDirection.TOP));
            Assert.True(TopIs("Game_Weekly_Level_Complete_Dialog"));
            Assert.Equal(1, challenge.position);
            Assert.Equal(config.WeeklyChStartMoves - 1, challenge.stepLeft);
            Assert.Equal(tickets + stage.RewardTicket, User.GetTickets());
            Click(Top, "Continue");

            // Back on the map, the second stop is the current one; closing it goes home.
            Assert.True(PlayerLoopHost.RunUntil(() => GameWorld.TopDialogName() == "Main_Weekly_Challenge_Dialog" && Controller == null, 300));
            // A second, in which the map that the level's end asked for has loaded and shown again.
            PlayerLoopHost.RunFrames(30);
            Assert.Equal("2", map.challengeLevelLabel.text);
            Click(Top, "Close");
            Assert.True(TopIs("Main_Dialog"));
            Assert.Empty(_errors);
        }

        [Fact]
        public void OfflineTheChallengeButtonShowsTheOfflineTipAndOpensNothing()
        {
            Assert.True(FennoDorRuntime.Instance.isOffline);
            Assert.Equal("Main_Dialog", GameWorld.TopDialogName());
            Click(Home, "UI/Bottom/Menu/Challenge");
            PlayerLoopHost.RunFrames(30);
            Assert.Equal("Main_Dialog", GameWorld.TopDialogName());
            Assert.Null(Singleton<ZUIManager>.Instance.FindDialogByName("Main_Weekly_Challenge_Dialog"));
            Assert.Equal(new[] { ZLocalizationManager.Instance.Translate("TID_CODE_OFFLINE_WARNING_TEXT") }, _tips);
            Assert.Empty(_errors);
        }
    }
}
