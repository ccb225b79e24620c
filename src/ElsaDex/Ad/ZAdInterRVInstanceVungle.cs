/*
 * Adapts Vungle rewarded video, whose SDK is driven through static methods and static events. The
 * first instance created initializes the SDK once per process, and every instance subscribes its
 * own handlers to the shared events, so each instance hears events for all placements. Load
 * results arrive through the playable event rather than a per-request callback; Cache requests the
 * load and Show plays the placement, both turning SDK exceptions into a logged false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaDex.Ad
{
    public class ZAdInterRVInstanceVungle : ZAdInterRVInstance
    {
        /// <summary>
        /// Last known playability per placement ID, filled lazily by IsReady and overwritten by
        /// each playable event.
        /// </summary>
        Dictionary<string, bool> m_PlayableAds = new Dictionary<string, bool>();

        /// <summary>
        /// Static, so it is shared by all instances and the SDK init below runs for the first
        /// instance only.
        /// </summary>
        private static bool vungle_sdk_inited = false;
        public ZAdInterRVInstanceVungle(ZAdInterAdUnit pAdUnit) : base(pAdUnit)
        {
            if (!vungle_sdk_inited)
            {
                // Only the first instance's placement ID is passed to init.
                string[] ad_units = new string[1] { GetAdUnitId() };
                string adsAppId = GetAppId();

                Debug.Log(string.Format("initialize vungle sdk {2} with: {0} - {1}", GetAppId(), GetAdUnitId(), Vungle.VersionInfo));
                Vungle.init(adsAppId, ad_units);

                vungle_sdk_inited = true;
            }

            InitializeEventHandlers();
        }

        private string GetAppId()
        {
            return Singleton<ZAd>.Instance.AdInitConfig.VungleAppID;
        }

        public override bool IsReady()
        {
            string adUnitId = GetAdUnitId();

            // The SDK is asked only on the first lookup; after that the stored value stands until
            // a playable event changes it, e.g. false from the first call stays false until the
            // SDK reports the placement playable.
            if (!m_PlayableAds.ContainsKey(adUnitId))
            {
                m_PlayableAds[adUnitId] = Vungle.isAdvertAvailable(adUnitId);
            }

            return m_PlayableAds[adUnitId];
        }

        private void InitializeEventHandlers()
        {
            // Setup delegate for SDK initialize success
            Vungle.onInitializeEvent += Vungle_onInitializeEvent;

            // Setup delegate to get notified when an ad starts playing
            Vungle.onAdStartedEvent += Vungle_onAdStartedEvent;

            // Setup delegate to get notified when an ad finished
            Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;

            // Setup delegate to get notified when an ad playable states changed
            Vungle.adPlayableEvent += Vungle_AdPlayableEvent;
        }

        private void DeInitializeEventHandlers()
        {
            // Deinitialize event handlers
            Vungle.onInitializeEvent -= Vungle_onInitializeEvent;
            Vungle.onAdStartedEvent -= Vungle_onAdStartedEvent;
            Vungle.onAdFinishedEvent -= Vungle_onAdFinishedEvent;
            Vungle.adPlayableEvent -= Vungle_AdPlayableEvent;
        }

        /// <summary>
        /// Only this instance's placement counts: playable reports a load success, not playable a
        /// load failure.
        /// </summary>
        private void Vungle_AdPlayableEvent(string placement, bool playable)
        {
            Debug.Log(string.Format("ZAdInterRVInstanceVungle, ad {0} is playable: {1}", placement, playable));
            // Stored before the placement check, so the table also records other instances'
            // placements.
            m_PlayableAds[placement] = playable;

            if (placement != GetAdUnitId())
            {
                return;
            }
            if (playable)
            {
                ImplAdLoadSucceed();
            }
            else
            {
                ImplAdLoadFailed(string.Format("ad {0} is not playable", placement));
            }
        }

        /// <summary>
        /// Runs in each subscribed instance when the SDK reports it is initialized, muting ad
        /// sound.
        /// </summary>
        private void Vungle_onInitializeEvent()
        {
            Debug.Log("Vungle Ad SDK Initialized Successfully");
            // Disable Video Ad Sound
            Vungle.setSoundEnabled(false);
            Debug.Log("Vungle Ad Sound disabled");
        }

        private void Vungle_onAdStartedEvent(string obj)
        {
            Debug.Log("ZAdInterRVInstanceVungle, Vungle Ad " + obj + " Started");
        }

        private void Vungle_onAdFinishedEvent(string arg1, AdFinishedEventArgs arg2)
        {
            Debug.Log(string.Format("ZAdInterRVInstanceVungle, Vungle Ad {0} onAdFinished, Is watch finished: {1}, Watched Time: {2}, Was Clicked: {3}", 
                arg1, arg2.IsCompletedView, arg2.TimeWatched, arg2.WasCallToActionClicked));
            // Completion is reported only for a fully watched ad; the close follows in both cases.
            if (arg2.IsCompletedView)
            {
                ImplAdCompleted();
            }

            ImplAdClose();
        }

        public override bool Cache()
        {
            try
            {
                // Removing then re-adding the handlers keeps exactly one subscription of each for
                // this instance however often Cache runs; removing a handler that is not
                // subscribed does nothing.
                DeInitializeEventHandlers();
                InitializeEventHandlers();

                Vungle.loadAd(GetAdUnitId());
                Debug.Log("ZAdInterRVInstanceVungle, Load ad: " + GetAdUnitId());

                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return false;
            }
        }

        protected override bool Show()
        {
            try
            {
                Vungle.playAd(GetAdUnitId());
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return false;
            }
        }
    }
}
