/*
 * Checks the state the shared "World" fixture boots into. The home screen is reached with config
 * entry 1's opening coins and gems, no login dialog is left, and no boot error was recorded.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("World")]
    public class BootTests
    {
        readonly GameWorld _world;

        public BootTests(GameWorld world)
        {
            _world = world;
        }

        [Fact]
        public void BootReachesTheHomeScreenWithTheOpeningCoinsAndGems()
        {
            Assert.True(_world.booted);
            // Entry 1 is the config whose InitCoin and InitGem the boot is expected to show as the
            // player's starting coins and gems.
            ZTableGameConfig.Entry config = ZTableManager.Instance.GetGameConfigByID(1);
            Assert.Equal(config.InitCoin.ToString(), _world.bootCoins);
            Assert.Equal(config.InitGem.ToString(), _world.bootGems);
            Assert.Null(Object.FindObjectOfType<ZMainLoginDialog>());
            Assert.Empty(_world.bootErrors);
        }
    }
}
