/*
 * Drives the home's shop and gem-video flows through the real UI, tapping buttons and dialogs and
 * then checking coins, gems and decoration state. The constructor snapshots the profile as JSON
 * and hooks an error collector onto the Unity log. Dispose pops dialogs, restores that snapshot,
 * re-enters the home and fails if anything was logged. The tests share the booted "World"
 * collection, so each one relies on the cleanup of the test before it.
 */
using System;
using System.Collections.Generic;
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Player;

namespace Game.Tests
{
    /// Shop and rewards: the no-coin dialog's gem purchase and the gem video's reward. Every test
    /// puts the profile back and leaves the home on top.
    [Collection("World")]
    public class ShopAndRewardTests : IDisposable
    {
        readonly List<string> _errors = new List<string>();
        readonly Application.LogCallback _onLog;
        /// <summary>
        /// Profile as JSON, taken before the test runs, so changes to coins, gems and level do not
        /// reach later tests.
        /// </summary>
        readonly string _profile;

        public ShopAndRewardTests(GameWorld world)
        {
            Assert.True(world.booted);
            _onLog = CollectErrors(_errors);
            _profile = User.ToJson().ToString();
        }

        public void Dispose()
        {
            PopDialogsToHome();
            RestoreProfile(_profile);
            // The home is entered again with the profile taken back, as a loaded profile does.
            Send(FennoDorEventBase<GoBackToMySweetHome>.Create());
            Assert.True(TopIs("Main_Dialog"));
            PlayerLoopHost.RunFrames(30);
            Application.logMessageReceived -= _onLog;
            // Checked only after the return home and its 30 frames, so errors raised during
            // cleanup also fail the test.
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        static T TopAs<T>(string dialogName) where T : FennoDorDialogBase
        {
            // The name is checked before the cast, so a wrong dialog fails with its name instead
            // of an invalid cast.
            Assert.True(TopIs(dialogName), "top: " + GameWorld.TopDialogName());
            return (T)Top;
        }

        /// A furniture group of the room for sale at a coin price.
        static ZFurnitureGroupView CoinGroupForSale()
        {
            foreach (ZFurnitureGroupView view in Home.GetComponentsInChildren<ZFurnitureGroupView>())
            {
                // Returns the first match in hierarchy order, or null when none is unlocked and
                // coin-priced.
                if (view.GetData().unlocked && view.GetData().entry.PriceType == 0)
                {
                    return view;
                }
            }
            return null;
        }

        [Fact]
        public void TheNoCoinDialogShowsTheShortfallAndBuyPaysItWithGems()
        {
            ZFurnitureGroupView view = CoinGroupForSale();
            Assert.NotNull(view);
            int price = view.GetData().entry.PriceNum;
            // 25 coins short, which 3 gems buy.
            Send(UserAddItem.Create(ZUserData.ItemType.COIN, price - 25 - (int)User.GetCoins(), "test"));
            // The gems are added on top of whatever the player holds, and the baseline is read
            // afterwards, so the later check isolates the 3-gem cost.
            Send(UserAddItem.Create(ZUserData.ItemType.GEM, 3, "test"));
            long gems = User.GetGems();

            view.transform.Find("icon_button").GetComponent<Button>().onClick.Invoke();
            Home.GetComponentInChildren<ZDecorationBuyPanel>().onBuy();
            ZMainNoCoinDialog dialog = TopAs<ZMainNoCoinDialog>("Main_No_Coin_Dialog");
            // The red number is the coins held and the number after the slash is the price.
            Assert.Equal("<color=#FF0000>" + (price - 25) + "</color>/" + price, dialog.txtCoin.text);
            Assert.Equal("3", dialog.txtGem.text);

            Click(dialog, "Buy");
            Assert.True(PlayerLoopHost.RunUntil(() => Singleton<ZUIManager>.Instance.FindDialogByName("Main_No_Coin_Dialog") == null, 100));
            Assert.True(view.GetData().decorated);
            // The gem purchase covers the 25-coin shortfall with 5 coins to spare, and those 5
            // remain after the price is paid.
            Assert.Equal(5, User.GetCoins());
            Assert.Equal(gems - 3, User.GetGems());
        }

        [Fact]
        public void TheHomesGemVideoGivesTheGemsItOffers()
        {
            ZTableAdsVideo.Entry video = ZTableManager.Instance.GetAdsVideoByID("gem");
            // Raises the level by the gap to UnlockLevel, or by 0 when already past it; at level 3
            // with an unlock at 5, it adds 2.
            Send(ChangeUserLevel.Create(Math.Max(0, video.UnlockLevel - User.GetLevel()), "test"));
            long gems = User.GetGems();
            // The icon's video mark shows once a video can be shown.
            Assert.True(PlayerLoopHost.RunUntil(() => Home.transform.Find("UI/Left/GemVideo/Video").gameObject.activeSelf, 300));

            Click(Home, "UI/Left/GemVideo");
            ZMainVideoDialog offer = TopAs<ZMainVideoDialog>("Main_Video_Dailog");
            // Drops the one prefix character before the number.
            int reward = int.Parse(offer.uiPriceNumber.text.Substring(1));
            Assert.InRange(reward, video.GetRewardParamByIndex(0), video.GetRewardParamByIndex(1));
            // Unticked, the next tap asks again instead of playing the video at once.
            Click(offer, "CheckBox");
            Click(offer, "Watch");

            ZMainVideoRewardDialog got = TopAs<ZMainVideoRewardDialog>("Main_Video_Reward_Dailog");
            Assert.Equal("x" + reward, got.uiPriceNumber.text);
            Click(got, "Receive");
            Assert.True(TopIs("Main_Dialog"));
            // The gems land some frames after the dialog closes, so the balance is polled rather
            // than read at once.
            Assert.True(PlayerLoopHost.RunUntil(() => User.GetGems() == gems + reward, 300));
        }
    }
}
