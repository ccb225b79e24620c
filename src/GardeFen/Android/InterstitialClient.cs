/*
 * Wraps a Java interstitial ad object and turns its callbacks into C# events. The constructor gets
 * the current Unity activity, builds the Java interstitial with that activity and this proxy as
 * its listener, and then calls create with the placement id. LoadAd, LoadAdFromBid, IsValid, Show
 * and Destroy then forward to that object by Java method name. Java calls back into the lowercase
 * on… methods, and each one raises its matching event when it has subscribers. Destroy and the
 * finalizer share the destroyed flag, so finalization releases the Java object only if Destroy has
 * not run.
 */
using UnityEngine;
using System;
using GardeFen;
using GardeFen.Common;
using GardeFen.Api;

#pragma warning disable 0067

namespace GardeFen.Android
{
    /// <summary>
    /// Bridges one Java interstitial ad object to C# events. Java invokes the lowercase on...
    /// methods below by name through the com.elsadex.fbanu.UnityAdListener interface, so renaming
    /// them stops delivery.
    /// </summary>
    public class InterstitialClient : AndroidJavaProxy, IInterstitialClient
    {

        #region fields

        /// <summary>
        /// Set once in the constructor and never reassigned; every interface method calls into it
        /// by Java method name.
        /// </summary>
        private AndroidJavaObject interstitial;

        private bool destroyed;

        #endregion

        #region events

        public event EventHandler<EventArgs> OnInterstitialAdDidLoad;

        public event EventHandler<EventArgs> OnInterstitialAdWillLogImpression;

        public event EventHandler<AdFailedToLoadEventArgs> OnInterstitialAdDidFailWithError;

        public event EventHandler<EventArgs> OnInterstitialAdDidClick;

        public event EventHandler<EventArgs> OnInterstitialAdWillClose;

        public event EventHandler<EventArgs> OnInterstitialAdDidClose;

        #endregion

        /// <summary>
        /// The base call makes this object act as the named Java listener interface, which is what
        /// allows it to be handed to the Java constructor below as the listener argument.
        /// </summary>
        public InterstitialClient(string placementId) : base("com.elsadex.fbanu.UnityAdListener")
        {
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            interstitial = new AndroidJavaObject("com.elsadex.fbanu.Interstitial", unityActivity, this);
            interstitial.Call("create", placementId);
        }

        ~InterstitialClient()
        {
            if (!destroyed)
            {
                // A finalizer runs on the runtime's finalizer thread, which is not necessarily
                // attached to the JVM, so it is attached before Destroy makes its JNI call.
                AndroidJNI.AttachCurrentThread();
                Destroy();
            }
        }

        #region IInterstialClient implementation

        public void Destroy()
        {
            interstitial.Call("destroy");
            destroyed = true;
        }

        public void Register(GameObject gameObject)
        {
            // Do nothing
        }

        public void LoadAd()
        {
            interstitial.Call("load");
        }

        public void LoadAdFromBid(string bidPayload)
        {
            interstitial.Call("loadFromBid", bidPayload);
        }

        public bool IsValid()
        {
            return interstitial.Call<bool>("isValid");
        }

        public bool Show()
        {
            // Returns true whatever the Java call does, so this result gives the caller no success
            // signal.
            interstitial.Call("show");
            return true;
        }

        #endregion

        #region Java Callbacks

        public void onInterstitialAdDidLoad()
        {
            // The null check skips raising when nobody subscribed; invoking a null event field
            // would throw a NullReferenceException.
            if (OnInterstitialAdDidLoad != null)
            {
                OnInterstitialAdDidLoad(this, EventArgs.Empty);
            }
        }

        public void onInterstitialAdWillLogImpression()
        {
            if (OnInterstitialAdWillLogImpression != null)
            {
                OnInterstitialAdWillLogImpression(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The reason string from Java is passed through unchanged as Message, and the event args
        /// are built only when a handler is attached.
        /// </summary>
        public void onInterstitialAdDidFailWithError(String errorReason)
        {
            if (OnInterstitialAdDidFailWithError != null)
            {
                var args = new AdFailedToLoadEventArgs()
                {
                    Message = errorReason
                };
                OnInterstitialAdDidFailWithError(this, args);
            }
        }

        public void onInterstitialAdDidClick()
        {
            if (OnInterstitialAdDidClick != null)
            {
                OnInterstitialAdDidClick(this, EventArgs.Empty);
            }
        }

        public void onInterstitialAdWillClose()
        {
            if (OnInterstitialAdWillClose != null)
            {
                OnInterstitialAdWillClose(this, EventArgs.Empty);
            }
        }

        public void onInterstitialAdDidClose()
        {
            if (OnInterstitialAdDidClose != null)
            {
                OnInterstitialAdDidClose(this, EventArgs.Empty);
            }
        }

        #endregion

    }

}
