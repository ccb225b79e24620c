/*
 * Runs xUnit tests of energy, the get-coins dialog and Facebook in the shared "World" collection,
 * taking its booted GameWorld. The constructor hooks the log to gather exceptions, snapshots the
 * profile JSON and the Facebook guide flag, and makes a listener object; Dispose undoes these and
 * then asserts that the home dialog is on top. Each test drives the game through the helpers
 * imported from Player (Send, Click, TopIs, WaitFor), stepping PlayerLoopHost frames until the
 * expected dialog shows. Every test ends by asserting that no exception was logged. GoOnline keeps
 * the started server and the main URL, so Dispose can stop the one and log back in to the other.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// Energy (the energy dialogs and the gem refill), the get-coins dialog, and Facebook: the
    /// guide, connecting, the friends list, and the login on a later start. Every test puts the
    /// profile, the Facebook account and the server setting back, and leaves the home on top.
    [Collection("World")]
    public class EnergyAndSocialTests : IDisposable
    {
        /// <summary>
        /// PlayerPrefs key of the flag that the guide test deletes so the guide can pop again.
        /// Dispose writes the saved value back, so a key that was absent comes back as 0 rather
        /// than absent.
        /// </summary>
        const string KeyFbGuide = "HAS_POPUP_FB_GUIDE";

        /// <summary>
        /// Filled only by the log callback below; each test fails with the joined messages and
        /// stacks if it is not empty at the end.
        /// </summary>
        readonly List<string> _errors = new List<string>();
        readonly Application.LogCallback _onLog;
        readonly string _profile;
        readonly int _fbGuidePopped;
        readonly GameObject _listener;
        /// <summary>
        /// Stays null unless a test called GoOnline; Dispose checks it to decide whether to stop a
        /// server and log in again.
        /// </summary>
        GameServer.Server _server;
        /// <summary>
        /// Set through GoOnline's out parameter, and passed to LogIn in Dispose to return to the
        /// main server.
        /// </summary>
        string _mainUrl;

        public EnergyAndSocialTests(GameWorld world)
        {
            Assert.True(world.booted);
            // Only LogType.Exception is kept, so errors, warnings and plain logs never fail a
            // test.
            _onLog = (message, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    _errors.Add(message + "\n" + stack);
                }
            };
            Application.logMessageReceived += _onLog;
            // A profile never bound to Facebook saves no id or name; the snapshot names them empty so
            // that loading it takes back what a sign-in set.
            JSONObject profile = JSONObject.Create(User.ToJson().ToString());
            foreach (string field in new[] { "_facebookId", "_facebookName" })
            {
                if (!profile.HasField(field))
                {
                    profile.SetField(field, "");
                }
            }
            // The snapshot is kept as a string, so later changes to User leave it as it was;
            // Dispose hands it to RestoreProfile.
            _profile = profile.ToString();
            // Reads 0 when the key is absent, which is the value Dispose writes back in that case.
            _fbGuidePopped = PlayerPrefs.GetInt(KeyFbGuide, 0);
            _listener = new GameObject("energy and social test listener");
            // The ZComponentBase gives the Facebook test an event component to listen for
            // SocialLoggedIn; Dispose destroys the object.
            _listener.AddComponent<ZComponentBase>();
        }

        public void Dispose()
        {
            PopDialogsToHome();
            FBStandIn.SignOut();
            PlayerPrefs.SetInt(KeyFbGuide, _fbGuidePopped);
            RestoreProfile(_profile);
            if (_server != null)
            {
                // After stopping the test server, the login to the main URL runs and the profile
                // is restored a second time, so the snapshot is what remains after that login.
                _server.Stop();
                LogIn(_mainUrl, true);
                RestoreProfile(_profile);
            }
            // Two frames let queued work run while exceptions are still being collected; the hook
            // is removed only afterwards.
            PlayerLoopHost.RunFrames(2);
            Application.logMessageReceived -= _onLog;
            UnityEngine.Object.Destroy(_listener);
            // One step lets the Destroy take effect before the final check of the top dialog.
            PlayerLoopHost.Step();
            Assert.Equal("Main_Dialog", GameWorld.TopDialogName());
        }

        static string Tr(string tid)
        {
            // Assertions compare against the translated text, so they match what the dialog shows
            // in the current language.
            return ZLocalizationManager.Instance.Translate(tid);
        }

        static T TopAs<T>(string dialogName) where T : FennoDorDialogBase
        {
            // Fails with the name of the dialog actually on top if the named one does not get
            // there within the limit of 300.
            Assert.True(PlayerLoopHost.RunUntil(() => GameWorld.TopDialogName() == dialogName, 300), "top: " + GameWorld.TopDialogName());
            PlayerLoopHost.Step();
            // An `as` cast gives null for a dialog of another type, which the NotNull below turns
            // into a failure.
            T dialog = Top as T;
            Assert.NotNull(dialog);
            return dialog;
        }

        static void SetLevel(int level)
        {
            // Sends the difference from the current level, so going from level 3 to 5 sends +2 and
            // going from 7 to 5 sends -2.
            Send(ChangeUserLevel.Create(level - User.GetLevel(), "test"));
            PlayerLoopHost.RunFrames(31);
        }

        void GoOnline()
        {
            _server = Player.GoOnline(out _mainUrl);
            PlayerLoopHost.RunFrames(31);
        }

        [Fact]
        public void TheEnergyDialogFitsTheEnergyHeldAndGemsRefillIt()
        {
            EnergyData energy = User.energyData;
            // Adding MaxEnergy fills the bar whatever it held before.
            Send(UserAddItem.Create(ZUserData.ItemType.ENERGY, Config.MaxEnergy, "test"));
            Assert.True(energy.hasFullEnergy);

            // Full: the message, whose button plays the next level.
            Send(ShowEnergyDialog.Create());
            ZCommonMessageImageDialog full = TopAs<ZCommonMessageImageDialog>("Common_Message_Image_Dialog");
            Assert.Equal(Tr("TID_CODE_ENERGY_FULL"), full.desc.text);
            Click(full, "Close");
            Assert.True(TopIs("Main_Dialog"));

            // Not full: the details offer a refill at RefillEnergyPrice gems.
            energy.DecreaseEnergy(2);
            // Grants exactly the refill price in gems so the purchase can be afforded; the step
            // lets the grant land before the balance is read.
            Send(UserAddItem.Create(ZUserData.ItemType.GEM, Config.RefillEnergyPrice, "test"));
            PlayerLoopHost.Step();
            long gems = User.GetGems();
            Send(ShowEnergyDialog.Create());
            ZMainEnergyDetailsDialog details = TopAs<ZMainEnergyDetailsDialog>("Main_Energy_Details_Dailog");
            Assert.True(details.buttonBuyGroup.activeSelf);
            Assert.Equal(Config.RefillEnergyPrice.ToString(), details.buttonBuyText.text);
            Assert.True(details.cdTimeGroup.activeSelf);
            Click(details, "Confirm");
            Assert.True(TopIs("Main_Dialog"));
            Assert.True(PlayerLoopHost.RunUntil(() => energy.hasFullEnergy, 300));
            // The refill costs exactly its price. For example, a price of 10 on a balance of 50
            // leaves 40.
            Assert.Equal(gems - Config.RefillEnergyPrice, User.GetGems());

            // Unlimited: its own dialog.
            Singleton<FennoDorRuntime>.Instance.GetLogic<ZUserDataLogic>().AddUnlimitedEnergyTime(600);
            Send(ShowEnergyDialog.Create());
            ZMainEnergyUnlimitedDialog unlimited = TopAs<ZMainEnergyUnlimitedDialog>("Main_Energy_Unlimited_Dialog");
            Click(unlimited, "Close");
            Assert.True(TopIs("Main_Dialog"));
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        [Fact]
        public void TheCoinButtonOffersALevelToEarnCoins()
        {
            // Full energy first, so confirming the coin dialog reaches the game start dialog.
            Send(UserAddItem.Create(ZUserData.ItemType.ENERGY, Config.MaxEnergy, "test"));
            Click(Home, "UI/Coin");
            ZMainGetCoinDialog dialog = TopAs<ZMainGetCoinDialog>("Main_Get_Coin_Dialog");
            Assert.True(dialog.lblCoinTitle.gameObject.activeSelf);
            // The coin variant of the dialog shows the coin title and hides the ticket title.
            Assert.False(dialog.lblTicketTitle.gameObject.activeSelf);

            Click(dialog, "Confirm");
            ZM3PregameDialog start = TopAs<ZM3PregameDialog>("Game_Start_Dialog");
            Click(start, "Close");
            Assert.True(TopIs("Main_Dialog"));
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        [Fact]
        public void TheFacebookGuidePopsAtItsLevelAndACancelledLoginChangesNothing()
        {
            // With the key deleted, the guide counts as never shown.
            PlayerPrefs.DeleteKey(KeyFbGuide);
            // One level below Config.FbLoginGuide, the logged_in pop condition must leave the home
            // on top.
            SetLevel(Config.FbLoginGuide - 1);
            Send(PopCondition.Create(ZPopDialogLogic.PopCondition.logged_in));
            PlayerLoopHost.RunFrames(30);
            Assert.Equal("Main_Dialog", GameWorld.TopDialogName());

            SetLevel(Config.FbLoginGuide);
            Send(PopCondition.Create(ZPopDialogLogic.PopCondition.logged_in));
            ZFacebookGuideDialog guide = TopAs<ZFacebookGuideDialog>("Main_FB_Guide_Dialog");
            // The guide advertises the gem reward for binding Facebook.
            Assert.Equal(Config.FbGemReward.ToString(), guide.txtFbCoinReward.text);

            // Online, with nobody signed in to Facebook: the login answers cancelled.
            Click(guide, "Close");
            Assert.True(TopIs("Main_Dialog"));
            GoOnline();
            // Going online may push dialogs over the home, so they are popped one by one, waiting
            // 30 frames after each.
            while (GameWorld.TopDialogName() != "Main_Dialog")
            {
                Singleton<ZUIManager>.Instance.PopDialog(Top);
                PlayerLoopHost.RunFrames(30);
            }
            Click(Home, "UI/Left/Facebook");
            // The cancelled login must end with the home on top and no binding in progress; the
            // player then has no Facebook id and no bound account.
            Assert.True(WaitFor(() => GameWorld.TopDialogName() == "Main_Dialog" && !Singleton<ZSocialManagerFB>.Instance.Binding));
            PlayerLoopHost.RunFrames(30);
            Assert.True(string.IsNullOrEmpty(User.FacebookId));
            Assert.False(User.HasBoundFb);
            Assert.False(Singleton<ZSocialManagerFB>.Instance.IsLoggedIn());
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        [Fact]
        public void ConnectingToFacebookBindsThePlayerAndListsTheFriends()
        {
            GoOnline();
            while (GameWorld.TopDialogName() != "Main_Dialog")
            {
                Singleton<ZUIManager>.Instance.PopDialog(Top);
                PlayerLoopHost.RunFrames(30);
            }
            FBStandIn.SignIn("fb-100", "Ann");
            FBStandIn.AddFriend("fb-200", "Bob");
            string loggedIn = null;
            _listener.GetComponent<ZComponentBase>().GetEventComp().Listen<SocialLoggedIn>(e => loggedIn = e.fbId);
            long gems = User.GetGems();

            Click(Home, "UI/Left/Facebook");
            Assert.True(WaitFor(() => loggedIn != null));
            Assert.Equal("fb-100", loggedIn);
            Assert.Equal("fb-100", User.FacebookId);

            // The login that carries the Facebook id pops the bind reward.
            Assert.True(WaitFor(() => GameWorld.TopDialogName() == "Main_Get_Reward_Dialog"));
            PlayerLoopHost.Step();
            Click(Top, "Confirm");
            Assert.True(User.HasBoundFb);
            Assert.True(TopIs("Main_Dialog"));
            // Confirming the bind reward must raise the gems by exactly FbGemReward.
            Assert.True(PlayerLoopHost.RunUntil(() => User.GetGems() == gems + Config.FbGemReward, 300));

            // Friends: the dialog lists the friend that Facebook gives, ranked with the player.
            ZMainFriendDialog friends = null;
            // The friends list may not be ready at first. Each try opens the dialog and succeeds
            // once its friends root is visible; otherwise it pops the dialog and waits 30 frames
            // before trying again.
            Assert.True(WaitFor(() =>
            {
                Click(Home, "UI/Left/Friends");
                PlayerLoopHost.Step();
                friends = Top as ZMainFriendDialog;
                if (friends.uiFriendsRoot.activeSelf)
                {
                    return true;
                }
                Singleton<ZUIManager>.Instance.PopDialog(friends);
                PlayerLoopHost.RunFrames(30);
                return false;
            }));
            PlayerLoopHost.RunFrames(30);
            Transform content = friends.transform.Find("Friends/ScrollView/Viewport/Content");
            List<string> names = new List<string>();
            // Only active rows count, since inactive rows under the content are not listed
            // entries.
            foreach (Transform row in content)
            {
                if (row.gameObject.activeSelf)
                {
                    names.Add(row.Find("root/fbname").GetComponent<Text>().text);
                }
            }
            Assert.True(names.Contains("Bob"), string.Join("|", names));
            // Two rows: the friend Bob and the player ranked with him.
            Assert.Equal(2, names.Count);
            Click(friends, "Close");
            Assert.True(TopIs("Main_Dialog"));
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        /// The next start is the end of the SDK's session (the access token the program held) while
        /// the device's Facebook sign-in and the saved profile stay; then the start's login runs.
        [Fact]
        public void APlayerWhoBoundFacebookIsLoggedInToItOnTheNextStartWithoutATap()
        {
            GoOnline();
            PopDialogsToHome();
            FBStandIn.SignIn("fb-300", "Cy");
            Click(Home, "UI/Left/Facebook");
            Assert.True(WaitFor(() => GameWorld.TopDialogName() == "Main_Get_Reward_Dialog"));
            PlayerLoopHost.Step();
            Click(Top, "Confirm");
            Assert.True(User.HasBoundFb);
            Assert.Equal("fb-300", User.FacebookId);

            FB.LogOut();
            Assert.False(Singleton<ZSocialManagerFB>.Instance.IsLoggedIn());
            // The start's login must succeed and then, with no tap, log Facebook back in.
            Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LogIn(null, true));

            Assert.True(WaitFor(() => Singleton<ZSocialManagerFB>.Instance.IsLoggedIn()));
            PlayerLoopHost.RunFrames(2);
            // Once logged in, the home shows the friends button and hides the Facebook login
            // button.
            Assert.True(Home.goFriends.activeSelf);
            Assert.False(Home.goFbLogin.activeSelf);
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }
    }
}
