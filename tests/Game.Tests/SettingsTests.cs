/*
 * Drives the settings, quit and forced-update flows through the live UI and checks the profile,
 * preferences and labels they change. The constructor snapshots the profile as JSON and hooks the
 * error collector that NoErrors reads. It also puts a listener object in the scene whose event
 * component appends each PromptShowTip text to _tips. Tests act with Click, advance frames with
 * PlayerLoopHost and read the dialog stack through Top and TopIs. Dispose unhooks logging,
 * destroys the listener, pops dialogs back to home, reloads the snapshot and steps one frame.
 */
using System;
using System.Collections.Generic;
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// The settings' language and name dialogs, the quit dialog the back key opens on the home screen
    /// and the update dialog a server's config asks for. Every test leaves the home screen on top with
    /// the profile it found.
    [Collection("World")]
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Log errors gathered while the test runs; NoErrors fails with all of them joined in its
        /// message.
        /// </summary>
        readonly List<string> _errors = new List<string>();
        /// <summary>
        /// Tip texts in arrival order; tests compare the whole list, so an extra or missing tip
        /// fails the equality check.
        /// </summary>
        readonly List<string> _tips = new List<string>();
        readonly Application.LogCallback _onLog;
        readonly GameObject _listener;
        /// <summary>
        /// Profile JSON taken before the test runs, which Dispose loads back.
        /// </summary>
        readonly string _profileBefore;

        /// Counts the OnApplicationQuit that Application.Quit sends to the scripts.
        class QuitWatcher : MonoBehaviour
        {
            /// <summary>
            /// Counts up by one per quit, so a Cancel that quit anyway would already read 1 before
            /// Confirm.
            /// </summary>
            public int quits;

            /// <summary>
            /// Unity sends this message to the scene's scripts when the application quits, so the
            /// watcher only has to exist in the scene.
            /// </summary>
            void OnApplicationQuit()
            {
                quits++;
            }
        }

        public SettingsTests(GameWorld world)
        {
            // The shared GameWorld fixture must have booted the game, since every test here starts
            // from its home screen and singletons.
            Assert.True(world.booted);
            _profileBefore = User.ToJson().ToString();
            _onLog = CollectErrors(_errors);
            _listener = new GameObject("settings test listener");
            // The listener lives until Dispose destroys it, so tips from the whole test, including
            // refusals, end up in _tips.
            _listener.AddComponent<ZComponentBase>().GetEventComp().Listen<PromptShowTip>(e => _tips.Add(e.text));
        }

        public void Dispose()
        {
            // Logging is unhooked first, so errors raised by the teardown itself are not collected
            // for a test that has already finished.
            Application.logMessageReceived -= _onLog;
            UnityEngine.Object.Destroy(_listener);
            PopDialogsToHome();
            RestoreProfile(_profileBefore);
            // Unity carries out Destroy at the end of a frame, so one step lets the listener and
            // popped dialogs go before the next test.
            PlayerLoopHost.Step();
        }

        void NoErrors()
        {
            Assert.True(_errors.Count == 0, string.Join("\n\n", _errors));
        }

        static string Translate(string tid)
        {
            // Looks up a text id in the loaded string table, so expected tip texts follow the
            // tables rather than literal strings.
            return Singleton<ZLocalizationManager>.Instance.Translate(tid);
        }

        static string TextAt(Component root, string path)
        {
            // Transform.Find returns null for a missing path, so a wrong path fails here with a
            // NullReferenceException rather than an assertion.
            return root.transform.Find(path).GetComponent<Text>().text;
        }

        /// Menu, then Settings, on the home screen.
        static FennoDorDialogBase OpenSettings()
        {
            // The Settings entry sits inside the bottom menu, so the menu button is clicked first.
            Click(Home, "UI/Bottom/MenuButton");
            Click(Home, "UI/Bottom/Menu/Settings");
            Assert.True(TopIs("Main_Settings_Dialog"));
            FennoDorDialogBase settings = Top;
            // Two frames run once the dialog is on top, before callers click or read anything in
            // it.
            PlayerLoopHost.RunFrames(2);
            return settings;
        }

        static void CloseSettings(FennoDorDialogBase settings)
        {
            Click(settings, "Close");
            Assert.True(TopIs("Main_Dialog"));
            // Clicks the menu button a second time to match the click OpenSettings made, so tests
            // pair the two helpers.
            Click(Home, "UI/Bottom/MenuButton");
        }

        [Fact]
        public void ChoosingFrenchInTheLanguageDialogShowsTheHomeScreenInFrench()
        {
            // Energy is filled to Config.MaxEnergy so the home's energy timer shows its
            // full-energy text, a fixed string that can be checked in French.
            Send(UserAddItem.Create(ZUserData.ItemType.ENERGY, Config.MaxEnergy, "test"));
            FennoDorDialogBase settings = OpenSettings();
            try
            {
                Click(settings, "Language");
                Assert.True(TopIs("Main_Language_Dialog"));
                FennoDorDialogBase languages = Top;
                PlayerLoopHost.Step();
                // The languages the string table marks available, each named in its own language.
                List<string> listed = new List<string>();
                foreach (Transform item in languages.transform.Find("Languages"))
                {
                    // Inactive entries are skipped; each listed entry reads "code: label", for
                    // example "EN: English".
                    if (item.gameObject.activeSelf) listed.Add(item.name + ": " + TextAt(item, "Label"));
                }
                // The order checked is the children's order under Languages.
                Assert.Equal(new[] { "EN: English", "FR: Français" }, listed);

                Click(languages, "Languages/FR");
                Assert.True(TopIs("Main_Settings_Dialog"));
                // The choice is checked both in the runtime setting and in PlayerPrefs under
                // "settings.lang".
                Assert.Equal("FR", Singleton<FennoDorSettings>.Instance.currentLanguage);
                Assert.Equal("FR", PlayerPrefs.GetString("settings.lang"));
                Assert.Equal("Paramètres", TextAt(Home, "UI/Bottom/Menu/Settings/Label"));
                Assert.Equal("Jouer", TextAt(Home, "UI/Play/Label"));
                // The energy label is read only after a further step, while the menu and play
                // labels are checked at once.
                PlayerLoopHost.Step();
                Assert.Equal("Énergie pleine", TextAt(Home, "UI/Energy/Time"));

                // Back to English the same way.
                Click(settings, "Language");
                Assert.True(TopIs("Main_Language_Dialog"));
                PlayerLoopHost.Step();
                Click(Top, "Languages/EN");
                Assert.True(TopIs("Main_Settings_Dialog"));
                Assert.Equal("Settings", TextAt(Home, "UI/Bottom/Menu/Settings/Label"));
                CloseSettings(settings);
                NoErrors();
            }
            finally
            {
                // Runs even when an assertion fails, so later tests in the collection do not start
                // in French.
                Singleton<FennoDorSettings>.Instance.currentLanguage = "EN";
            }
        }

        [Fact]
        public void ANewNameShowsInTheSettingsWhileAnEmptyOrBadNameAndASecondChangeAreRefused()
        {
            // Needs a profile with no rename yet, since a single change is all the test expects to
            // be allowed.
            Assert.Equal(0, User.nameChangedTimes);
            FennoDorDialogBase settings = OpenSettings();
            Click(settings, "Name/ChangeName");
            Assert.True(TopIs("Main_Name_Change_Dialog"));
            FennoDorDialogBase dialog = Top;
            InputField input = dialog.transform.Find("Input").GetComponent<InputField>();

            // A whitespace-only name counts as empty; each refusal adds one tip, in this order,
            // and leaves the dialog open with the count unchanged.
            input.text = "  ";
            Click(dialog, "Confirm");
            input.text = "big idiot";
            Click(dialog, "Confirm");
            PlayerLoopHost.Step();
            Assert.Equal(new[] { Translate("TID_CODE_NAME_EMPTY"), Translate("TID_CODE_NAME_BAD_WORD") }, _tips);
            Assert.Equal("Main_Name_Change_Dialog", GameWorld.TopDialogName());
            Assert.Equal(0, User.nameChangedTimes);

            input.text = "Mira";
            Click(dialog, "Confirm");
            Assert.True(TopIs("Main_Settings_Dialog"));
            Assert.Equal("Mira", User.GetUserName());
            Assert.Equal(1, User.nameChangedTimes);
            Assert.Equal("Mira", TextAt(settings, "Name/Label"));
            // The Disable overlay on the button being active marks the rename as used up.
            Assert.True(settings.transform.Find("Name/ChangeName/Disable").gameObject.activeSelf);

            // The one change is used up: the button only tells so.
            Click(settings, "Name/ChangeName");
            PlayerLoopHost.Step();
            Assert.Equal("Main_Settings_Dialog", GameWorld.TopDialogName());
            // Only the newest tip is checked, because the two earlier refusals are still in _tips.
            Assert.Equal(Translate("TID_CODE_CAN_NOT_CHANGE_NAME_AGAIN"), _tips[_tips.Count - 1]);
            CloseSettings(settings);
            NoErrors();
        }

        [Fact]
        public void TheBackKeyOnTheHomeScreenAsksToQuitAndItsConfirmQuits()
        {
            // Created before the back key is pressed, so it is in the scene when Confirm quits.
            QuitWatcher watcher = new GameObject("quit watcher").AddComponent<QuitWatcher>();
            try
            {
                // What FennoDorLogic does when the back key goes down.
                Singleton<ZUIManager>.Instance.OnBackKey();
                Assert.True(TopIs("Main_Android_Quit_Dialog"));
                // The quit dialog opens over the home screen, which stays loaded beneath it.
                Assert.NotNull(Home);
                Assert.Equal(Translate("TID_UI_QUIT_GAME_DESC"), TextAt(Top, "Message"));
                Click(Top, "Cancel");
                Assert.True(TopIs("Main_Dialog"));
                // Cancel returns to the home screen without any quit being seen.
                Assert.Equal(0, watcher.quits);

                Singleton<ZUIManager>.Instance.OnBackKey();
                Assert.True(TopIs("Main_Android_Quit_Dialog"));
                Click(Top, "Confirm");
                // Confirm's quit shows as exactly one OnApplicationQuit on the watcher.
                Assert.Equal(1, watcher.quits);
                NoErrors();
            }
            finally
            {
                UnityEngine.Object.Destroy(watcher.gameObject);
            }
        }

        [Fact]
        public void AServerConfigAskingForAForcedUpdateOpensTheForcedUpdateDialog()
        {
            GameServer.Server server = new GameServer.Server();
            // The forced-update version is set one above the build's native version, so on login
            // the client is behind what the server demands.
            server.SetConfig("force_update_version_android", (FennoDorConfig.NativeVersion + 1).ToString());
            string url = server.Start();
            // The current server URL and merge result are saved so the finally block can log back
            // in and put the account state back.
            string mainUrl = PlayerPrefs.GetString("main_url");
            ZUserVersionMap.RecordMergeResult mergeBefore = ZAccountManager.Instance.lastTimeMergeResult;
            ZMainVersionUpdateDialog dialog = null;
            try
            {
                Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LogIn(url));
                // The update dialog is searched for among the UI manager's children rather than
                // read from the top of the stack.
                dialog = Singleton<ZUIManager>.Instance.GetComponentInChildren<ZMainVersionUpdateDialog>();
                Assert.NotNull(dialog);
                Assert.Equal("Main_Compel_Update_Dialog(Clone)", dialog.name);
                // In front of the dialogs, and with no way to close it.
                Assert.Equal(Singleton<ZUIManager>.Instance.transform, dialog.transform.parent);
                Assert.Null(dialog.transform.Find("Close"));
                Assert.Equal(Translate("TID_UI_UPDATE"), TextAt(dialog, "Update/Label"));
                NoErrors();
            }
            finally
            {
                // Teardown destroys the dialog, stops the local server, logs back in to the saved
                // URL, then restores the merge result that the logins may have overwritten.
                if (dialog != null) UnityEngine.Object.Destroy(dialog.gameObject);
                server.Stop();
                LogIn(mainUrl);
                ZAccountManager.Instance.lastTimeMergeResult = mergeBefore;
            }
        }
    }
}
