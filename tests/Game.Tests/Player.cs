using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using GameEvents;
using TaldaVel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// What the test classes do as the player in the same way: sending events, tapping buttons,
    /// waiting for dialogs and the board, logging in to a server, putting the profile back.
    public static class Player
    {
        public static ZUserData User { get { return Singleton<FennoDorRuntime>.Instance.userData; } }

        public static ZTableGameConfig.Entry Config { get { return ZTableManager.Instance.GetGameConfigByID(1); } }

        public static ZMainDialog Home { get { return Singleton<ZUIManager>.Instance.FindDialogByName("Main_Dialog") as ZMainDialog; } }

        public static FennoDorDialogBase Top { get { return Singleton<ZUIManager>.Instance.GetTop(); } }

        public static ZEraseMapController Controller { get { return Singleton<ZEraseManager>.Instance.eraseController; } }

        public static ZEraseGameDialog GameDialog { get { return Singleton<ZUIManager>.Instance.FindDialogByName("Game_Dialog") as ZEraseGameDialog; } }

        public static void Send(FennoDorEvent e)
        {
            Singleton<ZEventManager>.Instance.Send(e);
        }

        /// Exceptions, which the engine and DOTween log and swallow as in Unity, are added to errors
        /// until the returned callback is taken off Application.logMessageReceived.
        public static Application.LogCallback CollectErrors(List<string> errors)
        {
            Application.LogCallback onLog = (message, stack, type) =>
            {
                if (type == LogType.Exception || message.StartsWith("DOTween: an error"))
                {
                    errors.Add(message + "\n" + stack);
                }
            };
            Application.logMessageReceived += onLog;
            return onLog;
        }

        public static void Click(Component root, string path)
        {
            root.transform.Find(path).GetComponent<Button>().onClick.Invoke();
        }

        public static bool TopIs(string dialogName)
        {
            return PlayerLoopHost.RunUntil(() => GameWorld.TopDialogName() == dialogName, 300);
        }

        /// Closes the dialogs over the home screen, the top one first.
        public static void PopDialogsToHome()
        {
            ZUIManager ui = Singleton<ZUIManager>.Instance;
            for (int i = 0; i < 10 && GameWorld.TopDialogName() != "Main_Dialog"; i++)
            {
                ui.PopDialog(ui.GetTop());
                PlayerLoopHost.RunFrames(30);
            }
        }

        /// Loads a profile taken with User.ToJson() and saves it as the device's.
        public static void RestoreProfile(string profile)
        {
            User.Load(JSONObject.Create(profile));
            Send(SaveLocalUserData.Create());
        }

        /// A level file read as ZM3StartBaseDialog reads one.
        public static ZEraseMapData LoadMap(string name)
        {
            TextAsset text = Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>(name, true);
            ZEraseMapData map = new ZEraseMapData();
            JsonUtility.FromJsonOverwrite(text.text, map);
            map.VersionFix();
            return map;
        }

        /// Nothing falls, matches or plays, and the board takes the next move.
        public static bool Stable()
        {
            ZEraseMapController c = Controller;
            return c != null && c.isWaitingForInput && c.eraseFlow.timeline.AllSegmentCount() <= 1 && !c.eraseMapBoard.animPlayer.isRunning;
        }

        /// The quit the game offers mid-level: settings, home, confirm.
        public static void Quit()
        {
            GameDialog.OnSetting();
            PlayerLoopHost.Step();
            ((ZM3GameSettingsDialog)Top).OnHome();
            PlayerLoopHost.Step();
            ((ZM3EndGameDialog)Top).OnEnd();
            Assert.True(PlayerLoopHost.RunUntil(() => GameWorld.TopDialogName() == "Main_Dialog" && Controller == null, 300));
        }

        /// Steps frames until done; the server answers on its own threads, so frames leave it a
        /// millisecond each. False after 20 seconds.
        public static bool WaitFor(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > 20)
                {
                    return false;
                }
                PlayerLoopHost.Step();
                Thread.Sleep(1);
            }
            return true;
        }

        public static ZLoginLogic.LoginState LoginState()
        {
            ZLoginLogic.LoginState state = ZLoginLogic.LoginState.NONE;
            Send(GetLoginStatus.Create(s => state = s));
            return state;
        }

        /// Does what starts a login and waits for LoginFinished, which every way through the login
        /// sends.
        public static bool LoginFinishesAfter(Action start)
        {
            int finished = 0;
            GameObject listener = new GameObject("login finished listener");
            listener.AddComponent<ZComponentBase>().GetEventComp().Listen<LoginFinished>(e => finished++);
            try
            {
                start();
                return WaitFor(() => finished > 0);
            }
            finally
            {
                UnityEngine.Object.Destroy(listener);
            }
        }

        /// Logs in as the login dialog does once loading ends, on the server at url (null: the one
        /// set), and waits for LoginFinished; stepAfterLogin lets one more frame run before the
        /// state is asked.
        public static ZLoginLogic.LoginState LogIn(string url, bool stepAfterLogin = false)
        {
            // A login still under way (the boot's own, at first) drops a new StartLogin.
            Assert.True(WaitFor(() => LoginState() != ZLoginLogic.LoginState.LOGGING_IN));
            if (url != null)
            {
                PlayerPrefs.SetString("main_url", url);
                FennoDorConfig.MainServerList.Load();
            }
            Assert.True(LoginFinishesAfter(() => Send(StartLogin.Create())));
            if (stepAfterLogin)
            {
                PlayerLoopHost.Step();
            }
            return LoginState();
        }

        /// Starts a game server's stand-in and logs in to it; mainUrl is the server setting before.
        public static GameServer.Server GoOnline(out string mainUrl)
        {
            GameServer.Server server = new GameServer.Server();
            string url = server.Start();
            mainUrl = PlayerPrefs.GetString("main_url");
            Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LogIn(url, true));
            return server;
        }
    }
}
