using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// One world per process: the game's singletons are static, so every test shares it. The game is
    /// started the way start/ starts it: the "Main" scene that start/ builds.
    public class GameWorld
    {
        public readonly bool booted;
        /// What the home screen's coin and gem labels showed right after boot.
        public readonly string bootCoins;
        public readonly string bootGems;
        /// The exceptions logged while booting.
        public readonly List<string> bootErrors = new List<string>();
        /// The new player's profile as the first home screen found it, its first story just begun.
        public readonly string newPlayer;

        public GameWorld()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            PlayerLoopHost.PersistentDataPath = dir;
            // The game's server setting points at a port of this machine where nothing listens, so
            // the login runs offline without calling the addresses the code names.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            PlayerPrefs.SetString("main_url", "http://127.0.0.1:" + port);
            // The OTA root setting points there too. The device last heard of OTA version 67 (a
            // login keeps what the server names), so the boot's offline check keeps asking for that
            // version's list, as after a cut-off download, until a server serves it.
            PlayerPrefs.SetString("ota_url", "http://127.0.0.1:" + port + "/ota");
            PlayerPrefs.SetInt("CURRENT_OTA_VERSION", 67);
            Application.LogCallback onLog = Player.CollectErrors(bootErrors);
            MainScene.Load();
            booted = PlayerLoopHost.RunUntil(() => Singleton<ZUIManager>.Instance.FindDialogByName("Main_Dialog") != null, 3000);
            if (booted)
            {
                newPlayer = Player.User.ToJson().ToString();
                PassStoriesAndTutorials();
                booted = TopDialogName() == "Main_Dialog";
            }
            // A second of frames lets the home screen's components start.
            PlayerLoopHost.RunFrames(30);
            Application.logMessageReceived -= onLog;
            FennoDorDialogBase main = Singleton<ZUIManager>.Instance.FindDialogByName("Main_Dialog");
            if (main != null)
            {
                bootCoins = main.GetComponentInChildren<ZUserCoinLabel>().GetComponentInChildren<Text>().text;
                bootGems = main.GetComponentInChildren<ZUserGemLabel>().GetComponentInChildren<Text>().text;
            }
        }

        /// The tests play as a player past the stories and tutorials, as the debug console's switch
        /// makes one (every tutorial and story passed, the running ones finished), the levels'
        /// tutorial boards behind them too.
        static void PassStoriesAndTutorials()
        {
            ZUserData user = Player.User;
            user.DebugSetAllFTEData();
            user.DebugSetAllStoryPassed();
            foreach (ZTableM3Level.Entry level in ZTableManager.Instance.GetM3Level().entries)
            {
                user.m3UserData.SetIntroFinished(level.Id);
            }
            Player.Send(GameEvents.FteForceFinishAll.Create());
            Player.Send(GameEvents.StoryForceFinishAll.Create());
            // The finished story still gives its item, whose dialog comes half a second later.
            PlayerLoopHost.RunUntil(() => TopDialogName() == "Main_Story_Item_Dialog", 60);
            Player.PopDialogsToHome();
        }

        public static string TopDialogName()
        {
            FennoDorDialogBase top = Singleton<ZUIManager>.Instance.GetTop();
            return top == null ? null : top.dialogName;
        }
    }

    [CollectionDefinition("World")]
    public class WorldCollection : ICollectionFixture<GameWorld>
    {
    }
}
