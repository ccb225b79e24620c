/*
 * Wraps one Audience Network AdView as a banner instance for the banner manager. The constructor
 * creates and registers the view, routes its load success and failure to the base class, and parks
 * it off screen. load requests an ad. show either places it at the top or computes an offset from
 * the bottom, and hide moves it off screen again rather than destroying it. The position comes
 * from the manager at construction and from setPosition, through the setAdPositionTop and
 * setAdPositionBottom overrides.
 */
using UnityEngine;

using AudienceNetwork;
using AudienceNetwork.Utility;

namespace ElsaDex.Ad
{
    public class ZAdBannerInstanceFacebook : ZAdBannerInstance
    {
        AdView m_banner;
        const int BANNER_HEIGHT = 50;
        const int IPHONEX_SAFE_AREA_TOP = 44;
        const int IPHONEX_SAFE_AREA_BOTTOM = 34;
        /// <summary>
        /// Default until the constructor applies manager.position.
        /// </summary>
        AdPosition m_position = AdPosition.BOTTOM;

        public ZAdBannerInstanceFacebook(ZAdUnitItem bannerAdUnitItem, ZAdBannerManager manager)
        :base(bannerAdUnitItem, manager)
        {
            setAdPosition(manager.position);

            m_banner = new AdView(GetAdUnitId(), AdSize.BANNER_HEIGHT_50);
            m_banner.Register(ZAd.Instance.gameObject);
            m_banner.AdViewDidLoad = HandleOnAdLoaded;
            m_banner.AdViewDidFailWithError = HandleOnAdFailedToLoad;
            // A negative offset keeps the view out of sight until show is called.
            m_banner.Show(-1000);

            Debug.LogFormat("[ZAdBannerInstanceFacebook.ctor]: [{0}] is created.", GetAdUnitId()); 
        }

        public override void load() {
            m_banner.LoadAd();
            Debug.LogFormat("[ZAdBannerInstanceFacebook.load]: [{0}] starts to load.", GetAdUnitId());
        }

        public override void show() {
            if (m_position == AdPosition.TOP) {
                m_banner.Show(m_position);
            }
            else {
                // A 50-pixel screen height is turned into world units through the main camera,
                // then subtracted from AdUtility.height() to place the banner one banner-height
                // above the bottom. Camera.main must exist.
                float bannerHeight = 50f;
                Vector3 editorOrigin = Camera.main.ScreenToWorldPoint(Vector3.zero);
                Vector3 editorTopRight = Camera.main.ScreenToWorldPoint(new Vector3(0f, bannerHeight, 0f));
                float height = editorTopRight.y - editorOrigin.y;
                m_banner.Show(AdUtility.height() - height);
            }
            
            Debug.LogFormat("[ZAdBannerInstanceFacebook.show]: [{0}] shows.", GetAdUnitId()); 
        }

        public override void hide() {
            m_banner.Show(-1000);
            Debug.LogFormat("[ZAdBannerInstanceFacebook.hide]: [{0}] hides.", GetAdUnitId()); 
        }

        public override void setPosition(ZAdBannerManager.Position position) {
            setAdPosition(position);
            // Shows the view at the new position right away.
            m_banner.Show(m_position);
            Debug.LogFormat("[ZAdBannerInstanceFacebook.setPosition]: [{0}] sets position ({1}).", GetAdUnitId(), m_position); 
        }

        public override int getHeightInPixels() {
            // Scales the 50-unit banner height by the ratio of Screen.height to
            // AdUtility.height().
            return (int)(Screen.height * (BANNER_HEIGHT / AdUtility.height()));
        }

        void HandleOnAdLoaded() {
            onLoadedImpl();
        }

        void HandleOnAdFailedToLoad(string error) {
            onFailedToLoadImpl();
        } 

        protected override void setAdPositionBottom() {
            m_position = AdPosition.BOTTOM;
        }

        protected override void setAdPositionTop() {
            m_position = AdPosition.TOP;
        }

        bool isIphoneX() {
            return Screen.width == 1125 && Screen.height == 2436;
        }
    }
}
