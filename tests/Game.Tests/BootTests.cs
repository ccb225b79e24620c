using UnityEngine;
using UnityEngine.UI;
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
            FennoDorDialogBase main = Singleton<ZUIManager>.Instance.FindDialogByName("Main_Dialog");
            ZTableGameConfig.Entry config = ZTableManager.Instance.GetGameConfigByID(1);
            Assert.Equal(config.InitCoin.ToString(), main.GetComponentInChildren<ZUserCoinLabel>().GetComponentInChildren<Text>().text);
            Assert.Equal(config.InitGem.ToString(), main.GetComponentInChildren<ZUserGemLabel>().GetComponentInChildren<Text>().text);
            Assert.Null(Object.FindObjectOfType<ZMainLoginDialog>());
        }
    }
}
