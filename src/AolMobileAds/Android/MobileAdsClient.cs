/*
 * Exposes one shared client that starts the Android ad SDK by passing a site id to a static Java
 * initialize method.
 */
using UnityEngine;

using AolMobileAds.Common;

namespace AolMobileAds.Android
{
    public class MobileAdsClient : IMobileAdsClient
    {
        /// <summary>
        /// The private constructor and the eagerly created static instance make Instance the only
        /// way to obtain this client.
        /// </summary>
        private MobileAdsClient(){}

        private static MobileAdsClient instance = new MobileAdsClient();
        public static MobileAdsClient Instance {
            get
            {
                return instance;
            }
        }

        public void Initialize(string siteId)
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass mobileAds = new AndroidJavaClass("com.elsadex.aolau.MobileAdsClient");
            mobileAds.CallStatic("initialize", siteId);
        }
    }
}
