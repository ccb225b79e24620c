/*
 * Tests that drive the running game the way play would, checking the player's data, home-screen
 * widgets and dialogs. Each test sends game events through Player.Send and then advances the
 * engine with PlayerLoopHost, because the logic answers on later frames. Most tests run inside a
 * Faults scope, so an exception the engine only logged still fails the test when the scope ends.
 * Tests share one booted GameWorld through the "World" collection, so most of them give back the
 * coins, gems or energy they changed before finishing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// The player's data at work (ZUserDataLogic): grants, spends, energy recovery, saving.
    [Collection("World")]
    public class UserDataTests
    {
        /// <summary>
        /// Shared fixture from the "World" collection; only the coin test reads it, to require a
        /// finished boot.
        /// </summary>
        readonly GameWorld _world;

        public UserDataTests(GameWorld world)
        {
            _world = world;
        }

        /// Exceptions the engine or DOTween logged instead of throwing (Unity's way) while it lives.
        sealed class Faults : IDisposable
        {
            readonly List<string> _seen = new List<string>();

            public Faults()
            {
                // Subscribing here and unsubscribing in Dispose limits the capture to the `using`
                // scope of one test.
                Application.logMessageReceived += OnLog;
            }

            void OnLog(string condition, string stackTrace, LogType type)
            {
                // Messages of any type are kept if they begin with the DOTween prefix; everything
                // else counts only when logged as an exception.
                if (type == LogType.Exception || condition.StartsWith("DOTween: a"))
                {
                    _seen.Add(condition + "\n" + stackTrace);
                }
            }

            public void Dispose()
            {
                // Unsubscribes before asserting, so a failing assertion cannot leave the handler
                // attached to the static event for later tests.
                Application.logMessageReceived -= OnLog;
                Assert.Empty(_seen);
            }
        }

        [Fact]
        public void GrantedCoinsShowOnTheHomeLabelAndAreSaved()
        {
            Assert.True(_world.booted);
            FennoDorDialogBase main = Singleton<ZUIManager>.Instance.FindDialogByName("Main_Dialog");
            Text label = main.GetComponentInChildren<ZUserCoinLabel>().GetComponent<Text>();
            long before = User.GetCoins();

            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, 250, "test"));
            // Two frames give the event time to be handled and the label time to redraw.
            PlayerLoopHost.RunFrames(2);
            try
            {
                Assert.Equal(before + 250, User.GetCoins());
                // The label shows the whole-number localized form ("F0"), so the expected text is
                // built the same way.
                Assert.Equal(GameUtils.ToLocalizedString(before + 250, "F0"), label.text);

                // What the next launch reads.
                ZUserData saved = new ZUserData();
                // Reads a fresh ZUserData from local storage, which proves the grant was written
                // and is not only held in memory.
                ZUserDataLogic.LoadFromLocal(saved);
                Assert.Equal(before + 250, saved.GetCoins());
            }
            finally
            {
                // A negative amount through the same event takes the 250 back, even when an
                // assertion above failed.
                Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, -250, "test"));
                PlayerLoopHost.RunFrames(2);
            }
        }

        [Fact]
        public void ACostAboveTheGemsHeldIsRefusedAndOpensTheShop()
        {
            using Faults faults = new Faults();
            long gems = User.GetGems();
            bool? paid = null;

            // The cost is one gem more than the player holds. `paid` stays null if the callback
            // never runs, and Assert.False then fails.
            Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, (int)gems + 1, ok => paid = ok, "test"));
            PlayerLoopHost.RunFrames(2);

            Assert.False(paid);
            Assert.Equal(gems, User.GetGems());
            Assert.Equal("Main_Shop_Dialog", GameWorld.TopDialogName());

            Singleton<ZUIManager>.Instance.GetTop().OnClose();
            // Waits at most 100 frames for the shop to close. The 60 frames after it catch a
            // charge that might arrive late.
            Assert.True(PlayerLoopHost.RunUntil(() => Singleton<ZUIManager>.Instance.FindDialogByName("Main_Shop_Dialog") == null, 100));
            PlayerLoopHost.RunFrames(60);
            Assert.Equal(gems, User.GetGems());
        }

        [Fact]
        public void ACoinShortfallOpensTheNoCoinDialogAndTheSpendGoesThroughOnceCoinsArrive()
        {
            using Faults faults = new Faults();
            long coins = User.GetCoins();
            List<bool> answers = new List<bool>();

            // This leaves the player 50 coins short. For example, holding 1000 coins means a cost
            // of 1050.
            Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.COIN, (int)coins + 50, ok => answers.Add(ok), "test"));
            PlayerLoopHost.RunFrames(2);
            Assert.Equal(new[] { false }, answers);
            Assert.Equal(coins, User.GetCoins());
            Assert.Equal("Main_No_Coin_Dialog", GameWorld.TopDialogName());

            // The missing coins come in while the dialog is open: the spend is made after all.
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, 50, "test"));
            // Once the 50 coins arrive, the dialog closes by itself and the callback runs again
            // with true. With 1000 coins, the balance goes to 1050, and paying 1050 leaves 0.
            Assert.True(PlayerLoopHost.RunUntil(() => Singleton<ZUIManager>.Instance.FindDialogByName("Main_No_Coin_Dialog") == null, 100));
            Assert.Equal(new[] { false, true }, answers);
            Assert.Equal(0, User.GetCoins());

            // Grants the original count back, since the balance is now zero.
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, (int)coins, "test"));
            PlayerLoopHost.RunFrames(2);
        }

        [Fact]
        public void SpentEnergyComesBackOnePointPerCooldown()
        {
            using Faults faults = new Faults();
            EnergyData energy = User.energyData;
            ZTableGameConfig.Entry config = ZTableManager.Instance.GetGameConfigByID(1);
            // Adding the configured maximum makes the next assertion pass only when energy reads
            // full.
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, config.MaxEnergy, "test"));
            Assert.True(energy.hasFullEnergy);

            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, -3, "test"));
            // Spends three points; with MaxEnergy 20, curValue reads 17.
            PlayerLoopHost.RunFrames(60);
            Assert.Equal(config.MaxEnergy - 3, energy.curValue);

            // Two cooldowns and a minute later (the game's stable clock moves on, as on the next
            // launch): two points are back, the third is on its way.
            ZTimeUtils.CheckLocalStableTimeByStorage(ZTimeUtils.GetLocalStableTime() + 2 * config.PerEnergyRecoverCd + 60);
            // The clock has moved two cooldowns plus 60. After the frames let recovery run, 17
            // becomes 19, and the third point needs another cooldown minus 60.
            PlayerLoopHost.RunFrames(31);
            Assert.Equal(config.MaxEnergy - 1, energy.curValue);
            // A wait of cooldown-120 falls short of the remaining cooldown-60, while cooldown-30
            // covers it.
            Assert.False(energy.hasFullEnergyInFuture(config.PerEnergyRecoverCd - 120));
            Assert.True(energy.hasFullEnergyInFuture(config.PerEnergyRecoverCd - 30));

            // Returns the last point so energy ends full.
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.ENERGY, 1, "test"));
            PlayerLoopHost.RunFrames(1);
        }

        [Fact]
        public void BuyingAFurnitureGroupCostsItsPriceAndRaisesTheRoomsBeauty()
        {
            using Faults faults = new Faults();
            FennoDorDialogBase main = Singleton<ZUIManager>.Instance.FindDialogByName("Main_Dialog");
            ZFurnitureGroupView table = null;
            foreach (ZFurnitureGroupView view in main.GetComponentsInChildren<ZFurnitureGroupView>())
            {
                // Keeps the last view with this name. If none matches, table stays null and the
                // next line throws.
                if (view.groupName == "fg_table") table = view;
            }
            ZFurnitureGroupData group = table.GetData();
            Assert.True(group.unlocked);
            ZRoomData room = group.roomData;
            long coins = User.GetCoins();
            int beauty = room.beautyValue;
            string top = GameWorld.TopDialogName();

            // Tap the table's icon, then Buy on the panel that opens.
            table.transform.Find("icon_button").GetComponent<Button>().onClick.Invoke();
            ZDecorationBuyPanel buy = main.GetComponentInChildren<ZDecorationBuyPanel>();
            Assert.Equal(group.entry.PriceNum.ToString(), buy.costText.text);
            // Calls the panel's buy handler directly, as its Buy button would.
            buy.onBuy();

            Assert.Equal(coins - group.entry.PriceNum, User.GetCoins());
            Assert.True(group.decorated);

            // Once the coins have flown, the style choice opens: pick the first (free) style.
            ZDecorationSelectPanel select = null;
            // The lambda stores the panel it finds in `select`, which is used once the wait ends.
            Assert.True(PlayerLoopHost.RunUntil(() => (select = main.GetComponentInChildren<ZDecorationSelectPanel>()) != null, 100));
            // Child "1" is the first style, which is also the id checked below.
            select.furnitureGroup.transform.Find("1").GetComponent<Button>().onClick.Invoke();
            select.onConfirm();
            PlayerLoopHost.RunFrames(60);

            Assert.Equal(1, group.selectShowId);
            // The room's beauty rises by exactly the chosen style entry's Beauty.
            Assert.Equal(beauty + group.getDecoratedFurnitureEntry(1).Beauty, room.beautyValue);
            Assert.False(select.gameObject.activeSelf);
            Assert.Equal(top, GameWorld.TopDialogName());

            // Refunds the price so the coin balance is back where it started.
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, group.entry.PriceNum, "test"));
            PlayerLoopHost.RunFrames(2);
        }

        [Fact]
        public void TheDebugPanelsZeroButtonEmptiesBothCoinsAndGems()
        {
            using Faults faults = new Faults();
            long coins = User.GetCoins();
            long gems = User.GetGems();
            // More gems than coins, so each must go by its own count.
            Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.GEM, (int)coins + 100, "test"));
            // Creates the debug dialog in the scene so the next line can find it.
            ZCommonDebugDialog.Load();
            ZCommonDebugDialog panel = UnityEngine.Object.FindObjectOfType<ZCommonDebugDialog>();
            try
            {
                foreach (Button button in panel.GetComponentsInChildren<Button>(true))
                {
                    // Clicks every button whose label text equals this string, including inactive
                    // ones.
                    if (button.GetComponentInChildren<Text>(true).text == "金币钻石清0") button.onClick.Invoke();
                }
                Assert.Equal(0, User.GetCoins());
                Assert.Equal(0, User.GetGems());
            }
            finally
            {
                UnityEngine.Object.Destroy(panel.gameObject);
                // Coins are zero here, so this grants back the original count.
                Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, (int)(coins - User.GetCoins()), "test"));
                // The extra gems were emptied as well, so this restores exactly the gems held
                // before the test.
                Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.GEM, (int)(gems - User.GetGems()), "test"));
                PlayerLoopHost.RunFrames(2);
            }
        }

        [Fact]
        public void UnlimitedEnergyShowsOnTheEnergyWidgetUntilItRunsOut()
        {
            using Faults faults = new Faults();
            FennoDorDialogBase main = Singleton<ZUIManager>.Instance.FindDialogByName("Main_Dialog");
            GameObject unlimited = main.transform.Find("UI/Energy/Unlimited").gameObject;
            GameObject count = main.transform.Find("UI/Energy/Count").gameObject;

            // Grants unlimited energy through the logic itself, not through an event.
            Singleton<FennoDorRuntime>.Instance.GetLogic<ZUserDataLogic>().AddUnlimitedEnergyTime(600);
            // Thirty-one frames give the energy widget time to swap Count for Unlimited.
            PlayerLoopHost.RunFrames(31);
            Assert.True(User.energyData.hasUnlimitedEnergy);
            Assert.True(unlimited.activeSelf);
            Assert.False(count.activeSelf);

            // Moves the stable clock far enough forward that the unlimited time must have ended.
            ZTimeUtils.CheckLocalStableTimeByStorage(ZTimeUtils.GetLocalStableTime() + 3700);
            PlayerLoopHost.RunFrames(31);
            Assert.False(User.energyData.hasUnlimitedEnergy);
            Assert.False(unlimited.activeSelf);
            Assert.True(count.activeSelf);
        }
    }
}
