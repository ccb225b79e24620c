/*
 * Implements IInterstitialClient without showing ads. Each method only logs "Dummy" plus its own
 * name, read through reflection, and IsValid and Show both return true.
 */
using System.Reflection;

using GardeFen.Api;

using UnityEngine;

namespace GardeFen.Common
{
    public class DummyInterstitialClient : IInterstitialClient
    {
        public DummyInterstitialClient(string placementId)
        {
            // Inside a constructor, MethodBase.GetCurrentMethod().Name is ".ctor", so this logs
            // "Dummy .ctor with placement id: " followed by the id.
            Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name + " with placement id: " + placementId);
        }

        /// <summary>
        /// These events exist to satisfy the interface. Nothing in this class raises them, so
        /// subscribers are never notified.
        /// </summary>
        public event System.EventHandler<System.EventArgs> OnInterstitialAdDidLoad;
        public event System.EventHandler<System.EventArgs> OnInterstitialAdWillLogImpression;
        public event System.EventHandler<AdFailedToLoadEventArgs> OnInterstitialAdDidFailWithError;
        public event System.EventHandler<System.EventArgs> OnInterstitialAdDidClick;
        public event System.EventHandler<System.EventArgs> OnInterstitialAdWillClose;
        public event System.EventHandler<System.EventArgs> OnInterstitialAdDidClose;

        public void Destroy()
        {
            Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }
        public void Register(GameObject gameObject)
        {
            Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }
        public void LoadAd()
        {
            Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
        }
        public void LoadAdFromBid(string bidPayload)
        {
            Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name + " with playload: " + bidPayload);
        }
        public bool IsValid()
        {
            Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
            // Returning true lets callers proceed as though a valid ad exists.
            return true;
        }
        public bool Show()
        {
            Debug.Log("Dummy " + MethodBase.GetCurrentMethod().Name);
            return true;
        }
    }
}
