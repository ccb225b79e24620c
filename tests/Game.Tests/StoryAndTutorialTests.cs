using System;
using System.Collections.Generic;
using GameEvents;
using TaldaVel;
using UnityEngine;
using Xunit;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// A new player's first minutes: the story the first home screen tells, and the tutorial board
    /// of the first level with its guide. Each test starts from the new player's profile the world
    /// kept at boot, and puts back the profile it found (every story and tutorial passed), with no
    /// guide left running and the home on top.
    [Collection("World")]
    public class StoryAndTutorialTests : IDisposable
    {
        readonly GameWorld _world;
        readonly List<string> _errors = new List<string>();
        readonly Application.LogCallback _onLog;
        readonly string _profile;

        public StoryAndTutorialTests(GameWorld world)
        {
            Assert.True(world.booted);
            _world = world;
            _onLog = CollectErrors(_errors);
            _profile = User.ToJson().ToString();
        }

        public void Dispose()
        {
            PopDialogsToHome();
            ZIntroLogic intro = FennoDorRuntime.Instance.GetLogic<ZIntroLogic>();
            if (intro.IsIntroRunning())
            {
                // The guide the test left running is given up, as the game gives up one the player
                // is stuck in, and dropped.
                ZIntroManager.Instance.FinishGroup((ZIntroManager.Group)intro.GetRunningGroup());
                Send(IntroPause.Create(true));
            }
            RestoreProfile(_profile);
            PlayerLoopHost.RunFrames(2);
            Application.logMessageReceived -= _onLog;
        }

        static string Tr(string tid)
        {
            return ZLocalizationManager.Instance.Translate(tid);
        }

        /// The story dialog on top, once its line has been typed out.
        static ZStoryDialogBase StoryLine(ZTableStoryContent.Entry line)
        {
            Assert.True(TopIs("Main_Story_Type_" + line.Type + "_Dialog"), "top: " + GameWorld.TopDialogName());
            ZStoryDialogBase dialog = (ZStoryDialogBase)Top;
            Assert.True(PlayerLoopHost.RunUntil(() => dialog.txtContent.text == Tr(line.Content), 300));
            return dialog;
        }

        [Fact]
        public void TheFirstHomeScreenTellsTheFirstStoryWhoseChoiceEndsWithItsItem()
        {
            RestoreProfile(_world.newPlayer);
            ZTableStory.Entry story = ZTableManager.Instance.GetStoryByID("story_1");
            Assert.Equal((int)ZStoryTriggerType.GameToHome, story.Trigger);
            ZTableItem.Entry item = ZTableManager.Instance.GetItemByID(Convert.ToInt32(story.GetNextEventParamByIndex(0)));
            int held = User.m3UserData.GetBoosterCount(item.TypeParam);

            Send(GameToHome.Create(false, null, null));
            ZTableStoryContent.Entry first = ZTableManager.Instance.GetStoryContentByID(story.GetDialogByIndex(0));
            Click(StoryLine(first), "");
            ZTableStoryContent.Entry second = ZTableManager.Instance.GetStoryContentByID(story.GetDialogByIndex(1));
            Click(StoryLine(second), "");

            // The last line asks the player to choose.
            ZTableStoryContent.Entry choice = ZTableManager.Instance.GetStoryContentByID(story.GetDialogByIndex(2));
            Assert.Equal(ZStoryDialogType.TYPE_NORMAL_WITH_OPTION, choice.Type);
            ZStoryDialogBase dialog = StoryLine(choice);
            Assert.Equal(Tr(choice.GetOptionByIndex(0)), dialog.txtOption1.text);
            Assert.Equal(Tr(choice.GetOptionByIndex(1)), dialog.txtOption2.text);
            Assert.False(dialog.goOption3.activeSelf);
            Click(dialog, "Content/Option1");

            // The story is passed with the choice made, and its item is given and shown.
            Assert.True(TopIs("Main_Story_Item_Dialog"), "top: " + GameWorld.TopDialogName());
            ZStoryItemDialog shown = (ZStoryItemDialog)Top;
            Assert.Equal(System.IO.Path.GetFileName(item.Icon), shown.imgItem.sprite.name);
            Assert.Equal(held + 1, User.m3UserData.GetBoosterCount(item.TypeParam));
            Assert.Equal(1, User.GetPassedStoryOptionId(story.Id));
            Click(shown, "Claim");
            Assert.True(TopIs("Main_Dialog"));
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        [Fact]
        public void TheFirstLevelOpensOnItsTutorialBoardWhoseGuidedSwapPassesTheGuide()
        {
            RestoreProfile(_world.newPlayer);
            // The player has heard the first story, so the home tells none on the way back.
            User.SetStoryPassed("story_1", 1);
            ZTableM3Level.Entry level = ZTableManager.Instance.GetM3LevelByID(User.GetLevel());
            ZEraseMapData board = LoadMap("Levels/" + level.GetTutorialLevelFileByIndex(0));
            ZIntroLogic intro = FennoDorRuntime.Instance.GetLogic<ZIntroLogic>();

            Send(ErasePrepare.Create(level.Id));
            PlayerLoopHost.RunUntil(() => Time.time > 3.5f, 200);
            Click(Top, "Play");
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));
            Assert.Equal(0, Controller.eraseRuntime.currentPage);
            Assert.Equal(board.width, Controller.eraseMap.width);

            // The guide shows its message over the swap it asks for, and lets nothing but a swap through.
            Assert.Equal("intro_level_" + level.Id + "_1", intro.GetRunningStepName());
            ZIntroDialog guide = UnityEngine.Object.FindObjectOfType<ZIntroDialog>();
            Assert.True(PlayerLoopHost.RunUntil(() => guide.themeUIs[0].msg.text == Tr("TID_INTRO_LEVEL_" + level.Id), 300));
            Assert.True(guide.GetComponent<ZIntroMask>().IsBlockTouch);
            int moves = Controller.eraseRuntime.moveLeft;

            Send(EraseAction.Create(ZEraseActionType.DRAG, new ZCoordinate(2, 2), ZDirection.TOP));
            Assert.True(PlayerLoopHost.RunUntil(Stable, 300));
            Assert.False(intro.IsIntroRunning());
            Assert.True(User.IsFTEPassed(ZIntroManager.Group.IntroLevel1));
            Assert.False(guide.gameObject.activeSelf);
            Assert.Equal(moves - 1, Controller.eraseRuntime.moveLeft);
            Quit();
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }
    }
}
