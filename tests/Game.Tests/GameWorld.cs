using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// One world per process: the game's singletons are static, so every test shares it. The game is
    /// started the way start/ starts it: the "Main" scene with one GameObject holding FennoDorRuntime.
    public class GameWorld
    {
        public readonly bool booted;

        public GameWorld()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            PlayerLoopHost.PersistentDataPath = dir;
            PlayerLoopHost.LoadScene("Main", () =>
            {
                new GameObject("FennoDorRuntime").AddComponent<FennoDorRuntime>();
            });
            booted = PlayerLoopHost.RunUntil(() => TopDialogName() == "Main_Dialog", 3000);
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
