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
            booted = PlayerLoopHost.RunUntil(() => TopDialogName() == "Main_Dialog", 3000);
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
