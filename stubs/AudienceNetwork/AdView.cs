// Stand-in for the Facebook Audience Network Unity SDK's AdView (AudienceNetwork), written for this project; not Facebook's code.
using UnityEngine;

namespace AudienceNetwork
{
    /// <summary>A banner that loads at once when asked; nothing is drawn.</summary>
    public class AdView
    {
        public AdView(string placementId, AdSize size)
        {
        }

        public FBAdViewBridgeCallback AdViewDidLoad { get; set; }
        public FBAdViewBridgeErrorCallback AdViewDidFailWithError { get; set; }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            if (AdViewDidLoad != null) AdViewDidLoad();
        }

        public bool Show(double y)
        {
            return true;
        }

        public bool Show(AdPosition position)
        {
            return true;
        }
    }
}

namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        /// <summary>The screen's height in points, one point per pixel here.</summary>
        public static double height()
        {
            return Screen.height;
        }
    }
}
