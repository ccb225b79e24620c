/*
 * Bridges one interstitial ad between C# and a Java object on Android. The constructor passes the
 * current Unity activity and this proxy to the Java interstitial. Commands then go out through
 * Create, Load, IsLoaded, Show and Destroy. The Java side reports back by calling the lowercase
 * listener methods, and each of them raises the matching C# event.
 */
using System;

using UnityEngine;

using AolMobileAds.Common;
using AolMobileAds.Api;

namespace AolMobileAds.Android
{
    /// <summary>
    /// As an AndroidJavaProxy for the listener interface named in the base call, this object lets
    /// Java invoke the lowercase methods below by name.
    /// </summary>
    public class InterstitialClient : AndroidJavaProxy, IInterstitialClient
    {
        /// <summary>
        /// Set once in the constructor, so every command method targets the same Java instance.
        /// </summary>
        AndroidJavaObject m_interstitial;

        public event EventHandler<EventArgs> OnLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnFailedToLoad;
        public event EventHandler<EventArgs> OnShown;
        public event EventHandler<EventArgs> OnShowFailed;
        public event EventHandler<EventArgs> OnClose;
        public event EventHandler<EventArgs> OnClicked;
        public event EventHandler<EventArgs> OnLeftApplication;
        public event EventHandler<EventArgs> OnExpired;

        public InterstitialClient()
            :base("com.elsadex.aolau.UnityAdListener")
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
            m_interstitial = new AndroidJavaObject("com.elsadex.aolau.Interstitial", activity, this);
        }

        public void Create(string adUnitId)
        {
            m_interstitial.Call("create", adUnitId);
        }

        public void Load()
        {
            m_interstitial.Call("load");
        }

        public bool IsLoaded()
        {
            // Unity's generic Call marshals the Java boolean returned by isLoaded back to a C#
            // bool.
            return m_interstitial.Call<bool>("isLoaded");
        }

        public void Show()
        {
            m_interstitial.Call("show");
        }

        public void Destroy()
        {
            m_interstitial.Call("destroy");
        }

        public void onLoaded()
        {
            // Each listener method checks for subscribers first. With none, the Java notification
            // is dropped instead of throwing NullReferenceException.
            if (OnLoaded != null)
            {
                OnLoaded(this, EventArgs.Empty);
            }
        }
        
        public void onFailedToLoad(string errorMessage)
        {
            if (OnFailedToLoad != null)
            {
                // The error text is wrapped in event arguments only when a subscriber exists, so a
                // failure nobody listens for allocates nothing.
                AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs()
                {
                    Message = errorMessage
                };
                OnFailedToLoad(this, args);
            }
        }
        public void onShown()
        {
            if (OnShown != null)
            {
                OnShown(this, EventArgs.Empty);
            }
        }
        public void onShowFailed()
        {
            if (OnShowFailed != null)
            {
                OnShowFailed(this, EventArgs.Empty);
            }
        }
        
        public void onClose()
        {
            if (OnClose != null)
            {
                OnClose(this, EventArgs.Empty);
            }
        }
        public void onClicked()
        {
            if (OnClicked != null)
            {
                OnClicked(this, EventArgs.Empty);
            }
        }
        public void onLeftApplication()
        {
            if (OnLeftApplication != null)
            {
                OnLeftApplication(this, EventArgs.Empty);
            }
        }
        public void onExpired()
        {
            if (OnExpired != null)
            {
                OnExpired(this, EventArgs.Empty);
            }
        }
    }
}
