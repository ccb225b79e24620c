using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameEvents;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// The device, billing and ad services, through the game's own classes and the stand-ins that
    /// answer for the outside world: the store declines, an ad loads, shows and completes.
    [Collection("World")]
    public class ServicesTests
    {
        [Fact]
        public void ADeclinedPurchaseGrantsNothingAndRecordsNoPayment()
        {
            ZUserData user = FennoDorRuntime.Instance.userData;
            ZTableIapStore.Entry gems = ZTableManager.Instance.GetIapStoreByID(1);
            string payoutsFile = Application.persistentDataPath + "/payouts" + user.GetClientId();
            long gemsBefore = user.GetGems();
            int buysBefore = user.iapData.GetProductBuyCount(gems.Id);
            bool paidBefore = user.iapData.IsPaidUser();
            int consumedBefore = user.ConsumedTransactions.Count;
            int payoutsBefore = PendingPayouts(payoutsFile, gems.GetPlatformIdentifier());
            List<string> failures = new List<string>();
            GameObject listener = new GameObject("iap listener");
            listener.AddComponent<ZComponentBase>().GetEventComp().Listen<IAP_PurchaseFailed>(e => failures.Add(e.productId + " " + e.reason));

            // The store starts once a user is known; a shop item then asks for the product.
            ZEventManager.Instance.Send(IAP_Init.Create(user.GetUserId()));
            PlayerLoopHost.Step();
            Assert.True(Singleton<ZIAP>.Instance.Initialized);
            ZEventManager.Instance.Send(IAP_BuyProduct.Create(gems.Id, "shop"));
            PlayerLoopHost.RunFrames(30);

            Assert.Equal(new[] { gems.GetPlatformIdentifier() + " " + PurchaseFailureReason.PaymentDeclined }, failures);
            Assert.Equal(gemsBefore, user.GetGems());
            Assert.Equal(buysBefore, user.iapData.GetProductBuyCount(gems.Id));
            Assert.Equal(paidBefore, user.iapData.IsPaidUser());
            Assert.Equal(consumedBefore, user.ConsumedTransactions.Count);
            // The payout queued for this purchase is dropped and the next purchase is not blocked.
            Assert.Equal(payoutsBefore, PendingPayouts(payoutsFile, gems.GetPlatformIdentifier()));
            Assert.False(Singleton<ZIAP>.Instance.IsPurchasing);

            UnityEngine.Object.Destroy(listener);
            PlayerLoopHost.Step();
        }

        static int PendingPayouts(string file, string productId)
        {
            if (!File.Exists(file))
            {
                return 0;
            }
            return ZIAPGamePayouts.FromJSON(JSONObject.Create(File.ReadAllText(file))).List.Count(p => p.productId == productId);
        }

        /// Out of moves twice: the player watches the first video and gets the table's extra moves,
        /// then closes the second offer, which shows one video fewer left today, and gets none.
        [Fact]
        public void AWatchedVideoGivesTheExtraMovesAndAClosedOfferGivesNone()
        {
            ZTableAdsVideo.Entry video = ZTableManager.Instance.GetAdsVideoByID("add_steps_time");
            List<string> answers = new List<string>();
            Action<bool, int> callback = (ok, moves) => answers.Add(ok + " " + moves);

            // As the match-3 game does, the video is offered once one is loaded.
            bool available = false;
            Assert.True(PlayerLoopHost.RunUntil(() =>
            {
                ZEventManager.Instance.Send(ZGA_CheckRvAvailability.Create(ZAdLogic.RvType.addSteps, a => available = a));
                return available;
            }, 300));
            ZMainVideoDialog offer = OfferVideo(callback);
            Assert.Equal("Extra Moves", offer.uiTitle.text);
            int leftBefore = VideosLeft(offer);

            offer.onWatch();
            Assert.True(PlayerLoopHost.RunUntil(() => answers.Count > 0, 300));
            Assert.Equal(new[] { "True " + video.GetRewardParamByIndex(0) }, answers);
            Assert.Null(Singleton<ZUIManager>.Instance.FindDialogByName("Main_Video_Dailog"));

            answers.Clear();
            offer = OfferVideo(callback);
            Assert.Equal(leftBefore - 1, VideosLeft(offer));
            offer.OnClose();
            PlayerLoopHost.RunFrames(30);
            Assert.Equal(new[] { "False 0" }, answers);
            Assert.Null(Singleton<ZUIManager>.Instance.FindDialogByName("Main_Video_Dailog"));

            // Offline, Watch tells the waiting game no as well.
            answers.Clear();
            offer = OfferVideo(callback);
            NetworkReachability reachability = Application.internetReachability;
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                offer.onWatch();
                PlayerLoopHost.RunFrames(30);
            }
            finally
            {
                Application.internetReachability = reachability;
            }
            Assert.Equal(new[] { "False 0" }, answers);
        }

        static ZMainVideoDialog OfferVideo(Action<bool, int> callback)
        {
            ZEventManager.Instance.Send(ZGA_TryShowRv.Create(ZAdLogic.RvType.addSteps, callback));
            ZMainVideoDialog offer = Singleton<ZUIManager>.Instance.FindDialogByName("Main_Video_Dailog") as ZMainVideoDialog;
            Assert.NotNull(offer);
            return offer;
        }

        // "Videos left today: N"
        static int VideosLeft(ZMainVideoDialog offer)
        {
            string text = offer.uiRemainingTimes.text;
            return int.Parse(text.Substring(text.LastIndexOf(' ') + 1));
        }

        [Fact]
        public void TheEditorDeviceGivesEnglishAndACountryOutsideTheGdprList()
        {
            ZPlatformUtils device = ZPlatformUtils.Instance;
            Assert.IsType<ZPlatformUtilsEditor>(device);

            // Boot restores the device language, and strings show in it.
            string lang = device.GetSystemLanguage();
            Assert.Equal("EN", lang);
            Assert.Equal(lang, FennoDorSettings.Instance.currentLanguage);
            Assert.Equal(lang, ZLocalizationManager.Instance.CurrentLang);
            Assert.Equal("Extra Moves", ZLocalizationManager.Instance.Translate("TID_UI_VIDEO_STEPS_TITLE"));

            // The GDPR step asks for consent only in the listed countries.
            string country = device.GetCountryCode();
            Assert.Equal("US", country);
            Assert.DoesNotContain(country.ToUpper(), FennoDorConfig.EUR_COUNTRY);
        }
    }
}
