using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// One world per process: the game's singletons are static, so every test shares it.
    public class GameWorld
    {
        public GameWorld()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            PlayerLoopHost.PersistentDataPath = dir;
        }
    }

    [CollectionDefinition("World")]
    public class WorldCollection : ICollectionFixture<GameWorld>
    {
    }
}
