/*
 * Tests that drive the game through the Player helpers, checking the rating request after a won
 * level and the share dialog opened from settings. The constructor saves the profile as JSON and
 * hooks a log-error collector. Each test clicks through dialogs, asserts on their texts and on the
 * stored state, and checks that no errors were logged. Dispose then closes all dialogs back to the
 * home, restores the saved profile, unhooks the collector and destroys the listener object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// The rating the game asks for after a won level, and the share dialog. Every test puts back
    /// the profile it found and leaves the home on top.
    [Collection("World")]
    public class RatingAndShareTests : IDisposable
    {
        /// <summary>
        /// Filled with every error logged during a test; each test ends by asserting it is empty
        /// and prints the joined messages if not.
        /// </summary>
        readonly List<string> _errors = new List<string>();
        /// <summary>
        /// Kept so Dispose can remove this same delegate from Application.logMessageReceived.
        /// </summary>
        readonly Application.LogCallback _onLog;
        /// <summary>
        /// Profile JSON taken before the test runs, handed to RestoreProfile in Dispose.
        /// </summary>
        readonly string _profile;
        /// <summary>
        /// Carries the ZComponentBase whose event component the share test listens on.
        /// </summary>
        readonly GameObject _listener;

        public RatingAndShareTests(GameWorld world)
        {
            Assert.True(world.booted);
            _onLog = CollectErrors(_errors);
            _profile = User.ToJson().ToString();
            _listener = new GameObject("rating and share test listener");
            _listener.AddComponent<ZComponentBase>();
        }

        public void Dispose()
        {
            // Dialogs are closed first and two frames then run. Destroy only takes effect at the
            // end of a frame, so one more step lets the listener actually go.
            PopDialogsToHome();
            RestoreProfile(_profile);
            PlayerLoopHost.RunFrames(2);
            Application.logMessageReceived -= _onLog;
            UnityEngine.Object.Destroy(_listener);
            PlayerLoopHost.Step();
        }

        static string Tr(string tid)
        {
            return ZLocalizationManager.Instance.Translate(tid);
        }

        /// The game asks a player for a rating once per build; after this test it no longer asks.
        [Fact]
        public void AWinThatReachesTheRatingLevelAsksForARatingAndRatingLeadsHome()
        {
            // ChangeUserLevel takes a difference, not a target: at level 1 with FirstRateLevel 5
            // this adds 4, landing exactly on the rating level.
            Send(ChangeUserLevel.Create(Config.FirstRateLevel - User.GetLevel(), "test"));
            // The level's new feature has been announced, and the win starts no winning streak.
            User.shownFeatureLevel = Config.FirstRateLevel;
            User.m3UserData.ClearComboWin();
            // Energy enough to enter one level, Config.EnterLife of it.
            Send(UserAddItem.Create(ZUserData.ItemType.ENERGY, Config.EnterLife, "test"));

            // A replay of the first level, won with its one move (see RetentionTests).
            Send(ErasePlayLevel.Create(1, new[] { LoadMap("RetentionTests/won_in_one_move") }, new string[0]));
            // RunUntil returns false if the controller is not waiting for input within its limit
            // of 300, which fails the test.
            Assert.True(PlayerLoopHost.RunUntil(() => Controller != null && Controller.isWaitingForInput, 300));
            Send(EraseAction.Create(TaldaVel.ZEraseActionType.DRAG, new TaldaVel.ZCoordinate(2, 2), TaldaVel.ZDirection.TOP));
            // The win leaves no move, so the close-call share comes over the win first.
            Assert.True(TopIs("Main_Share_Dialog"), "top: " + GameWorld.TopDialogName());
            // The message is translated with 0 as its argument.
            Assert.Equal(ZLocalizationManager.Instance.Translate("TID_SHARE_FEW_STEPS_DESC", 0), ((ZMainShareDialog)Top).txtMessage.text);
            Click(Top, "Close");
            Assert.True(TopIs("Game_Level_Complete_Dialog"));
            (Top as TaldaVel.ZM3GameLevelCompleteDialog).OnContinue();

            Assert.True(TopIs("Main_Rate_A_Dialog"), "top: " + GameWorld.TopDialogName());
            Assert.Equal(Tr("TID_UI_RATE_A_DESC"), Top.transform.Find("Desc").GetComponent<Text>().text);
            Click(Top, "LoveIt");
            Assert.True(TopIs("Main_Rate_B_Dialog"), "top: " + GameWorld.TopDialogName());
            Click(Top, "Rate");
            // Rating stores the build number under this key; the -1 default means a missing key
            // fails the check.
            Assert.Equal(FennoDorConfig.BuildNumber, PlayerPrefs.GetInt("zrl.rated.version", -1));
            // Leaving for home takes frames, so the test waits until the home exists, the level
            // controller is gone and no level-complete dialog remains.
            Assert.True(PlayerLoopHost.RunUntil(() => Home != null && Controller == null
                && Singleton<ZUIManager>.Instance.FindDialogByName("Game_Level_Complete_Dialog") == null, 300), "top: " + GameWorld.TopDialogName());
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        [Fact]
        public void TheSettingsShareShowsThePictureAndItsMessageAndSharingHandsThePictureOn()
        {
            string picture = Path.Combine(Application.persistentDataPath, "share.jpg");
            // Deleted first, so finding the file at the end shows this share wrote it.
            File.Delete(picture);
            List<string> shared = new List<string>();
            // Each share event adds its entry id, so the test expects exactly one "settings"
            // entry.
            _listener.GetComponent<ZComponentBase>().GetEventComp().Listen<ZGB_SendShareSendBi>(e => shared.Add(e.shareEntryId));

            Click(Home, "UI/Bottom/MenuButton");
            Click(Home, "UI/Bottom/Menu/Settings");
            Assert.True(TopIs("Main_Settings_Dialog"));
            // Kept, because the share dialog returns to it.
            FennoDorDialogBase settings = Top;
            Click(settings, "Share");
            Assert.True(TopIs("Main_Share_Dialog"));
            ZMainShareDialog dialog = (ZMainShareDialog)Top;
            // The shown message is the translation of the settings share entry's Desc.
            Assert.Equal(Tr(ZTableManager.Instance.GetShareByID("settings").Desc), dialog.txtMessage.text);
            Assert.NotNull(dialog.imgPicture.texture);

            Click(dialog, "Share");
            Assert.True(TopIs("Main_Settings_Dialog"));
            Assert.Equal(new[] { "settings" }, shared);
            Assert.True(File.Exists(picture));
            Click(settings, "Close");
            Assert.True(TopIs("Main_Dialog"));
            Click(Home, "UI/Bottom/MenuButton");
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }
    }
}
