using System;
using System.IO;
using GameEvents;
using UnityEngine;
using Xunit;
using ZJson;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// Logging in online, saving to and loading from the server, and mail, against the game server's
    /// stand-in on 127.0.0.1. Each test starts its own server; afterwards the game is left logged in
    /// locally on the server setting and the profile it had before.
    [Collection("World")]
    public class NetworkTests : IDisposable
    {
        readonly GameServer.Server _server = new GameServer.Server();
        readonly string _url;
        readonly GameObject _listener;
        readonly string _profileBefore;
        readonly string _mainUrlBefore;
        readonly ZUserVersionMap.RecordMergeResult _mergeBefore;
        int _mailCount = -1;

        public NetworkTests(GameWorld world)
        {
            _url = _server.Start();
            _mainUrlBefore = PlayerPrefs.GetString("main_url");
            _profileBefore = Player.User.ToJson().ToString();
            _mergeBefore = ZAccountManager.Instance.lastTimeMergeResult;
            _listener = new GameObject("network test listener");
            _listener.AddComponent<ZComponentBase>().GetEventComp().Listen<MailCount>(e => _mailCount = e.count);
        }

        public void Dispose()
        {
            // Back on the world's setting (else the stopped server's address, where nothing
            // answers either): the game plays on locally and later tests call no server.
            _server.Stop();
            LogIn(string.IsNullOrEmpty(_mainUrlBefore) ? _url : _mainUrlBefore);
            Player.User.Load(JSONObject.Create(_profileBefore));
            ZAccountManager.Instance.lastTimeMergeResult = _mergeBefore;
            ZEventManager.Instance.Send(SaveLocalUserData.Create());
            UnityEngine.Object.Destroy(_listener);
            PlayerLoopHost.Step();
        }

        [Fact]
        public void LoggingInPutsThePlayerOnlineOnTheServersClock()
        {
            const int offset = 3600;
            _server.TimeOffsetSeconds = offset;

            Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LogIn(_url));

            Assert.True(FennoDorRuntime.Instance.hasLoggedIn);
            AssertNear(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + offset, ZTimeUtils.StableServerTime);
            // The account the server gave this device is the player's, and the login saved the
            // profile there.
            string uid = _server.UidOfClient(Player.User.GetClientId());
            Assert.Equal(uid, Player.User.GetUserId());
            Assert.NotNull(_server.GetSavedData(uid));

            // The next login takes the server's clock again.
            _server.TimeOffsetSeconds = 0;
            Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LogIn(_url));
            AssertNear(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ZTimeUtils.StableServerTime);
        }

        [Fact]
        public void CoinsSavedToTheServerComeBackOnAClearedDevice()
        {
            Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LogIn(_url));
            string uid = Player.User.GetUserId();
            long coins = Player.User.GetCoins() + 500;

            ZEventManager.Instance.Send(UserAddItem.Create(ZUserData.ItemType.COIN, 500, "test"));
            PlayerLoopHost.Step();
            // Going to the background saves the profile to the server.
            PlayerLoopHost.Pause(true);
            PlayerLoopHost.Pause(false);
            Assert.True(WaitFor(() => SavedCoins(uid) == coins.ToString()));

            // The device loses its profile: a fresh one as a first start has.
            ZUserData fresh = new ZUserData();
            fresh.ownedHouses.addFirstHouse();
            Player.User.Load(fresh.ToJson());
            Assert.NotEqual(coins, Player.User.GetCoins());

            Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LogIn(_url));

            Assert.Equal(ZUserVersionMap.RecordMergeResult.UseServer, ZAccountManager.Instance.lastTimeMergeResult);
            Assert.Equal(coins, Player.User.GetCoins());
            Assert.Equal(uid, Player.User.GetUserId());
        }

        [Fact]
        public void AMailSentToThePlayerIsLoadedIntoTheInbox()
        {
            Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LogIn(_url));
            int before = _mailCount;
            MailContent mail = new MailContent
            {
                type = "system",
                title = "Welcome back",
                message = "The garden misses you",
                data = new MailData(),
            };

            // As the debug panel does: a mail to oneself, then the inbox asks the server.
            ZEventManager.Instance.Send(MailSend.Create(mail, Player.User.GetUserId()));
            Assert.True(WaitFor(() =>
            {
                ZEventManager.Instance.Send(MailFetchFromServer.Create());
                return _mailCount == before + 1;
            }));

            // The inbox is kept in the device's cache file.
            string cache = File.ReadAllText(Application.persistentDataPath + "/mail" + Player.User.GetClientId());
            JSONObject mails = JSONObject.Create(cache).GetField("mails");
            Mail loaded = new Mail();
            loaded.ReadJson(mails[mails.Count - 1]);
            Assert.Equal("The garden misses you", loaded.content.message);
            Assert.Equal(Player.User.GetUserId(), loaded.content.from.id);

            // Reading it takes it out of the inbox.
            ZEventManager.Instance.Send(MailConsumeOne.Create(loaded.id));
            Assert.Equal(before, _mailCount);
        }

        [Fact]
        public void AServerThatDoesNotAnswerLeavesThePlayerOnTheLocalProfile()
        {
            Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LogIn(_url));
            long coins = Player.User.GetCoins();
            _server.Stop();

            // LogIn has waited for LoginFinished, which the local login sends too.
            Assert.Equal(ZLoginLogic.LoginState.LOCAL_LOGIN, LogIn(_url));

            Assert.False(FennoDorRuntime.Instance.hasLoggedIn);
            Assert.Equal(coins, Player.User.GetCoins());
        }

        /// The profile keeps its numbers as text.
        string SavedCoins(string uid)
        {
            string saved = _server.GetSavedData(uid);
            string coins = null;
            if (saved != null)
            {
                JSONObject.Create(saved).GetField(ref coins, "_coins");
            }
            return coins;
        }

        static void AssertNear(long expected, long actual)
        {
            Assert.InRange(actual, expected - 3, expected + 3);
        }
    }
}
