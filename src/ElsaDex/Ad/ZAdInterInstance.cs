/*
 * Base class for one interstitial ad. The static Create picks a concrete subclass from the unit's
 * ad type and partner, and subclasses supply IsReady, Cache and Show. Callbacks from subclasses go
 * through the Impl methods, which pass them to the listener on the main thread. A successful load
 * stamps m_LoadedTime, which GetLeftValidSeconds and IsTimeout measure against. Set the listener
 * before calling Cache so load results reach it, and call ShowAt rather than Show so the timing
 * and show time are recorded first.
 */
using System;

namespace ElsaDex.Ad
{
    public abstract class ZAdInterInstance : ZAdInstance
    {
        /// <summary>
        /// ZAdInterAdUnit
        /// </summary>
        ZAdInterAdUnit m_pInterAdUnit = null;

        /// <summary>
        /// Listener
        /// </summary>
        ZAdInterInstance.Listener m_pListener = null;

        /// <summary>
        /// 显示的时机
        /// </summary>
        string m_strShowTiming = null;
        /// <summary>
        /// Set by ShowAt on every attempt, even a failed one, and stays at the default DateTime
        /// until the first ShowAt.
        /// </summary>
        DateTime m_showTime;

        /// <summary>
        /// 缓存的时间
        /// </summary>
        private DateTime m_LoadedTime;


        /// <summary>
        /// 检测广告是否准备好了
        /// </summary>
        public abstract bool IsReady();

        /// <summary>
        /// 缓存
        /// </summary>
        /// <returns></returns>
        public abstract bool Cache();

        /// <summary>
        /// 显示
        /// </summary>
        protected abstract bool Show();

        /// <summary>
        /// Subclasses pass the unit up from their own constructors. Each instance keeps that unit
        /// for its whole life.
        /// </summary>
        protected ZAdInterInstance(ZAdInterAdUnit pInterAdUnit)
        {
            this.m_pInterAdUnit = pInterAdUnit;
        }

        /// <summary>
        /// 创建插屏广告实例
        /// </summary>
        public static ZAdInterInstance Create(ZAdInterAdUnit pInterAdUnit)
        {
            // The unit must not be null here, because its config is read at once.
            ZADTYPE eAdType = pInterAdUnit.GetConfig().AdType;
            // Reward video units are handed to ZAdInterRVInstance.Create whatever their partner
            // is, so the partner switch below sees only other ad types.
            if (eAdType == ZADTYPE.REWARD_VIDEO)
            {
                return ZAdInterRVInstance.Create(pInterAdUnit);
            }

            ZAdInterInstance ret = null;
            string partner = pInterAdUnit.GetPartner();
            // The partner match is exact and case-sensitive. "aol", "ironSource" and any unlisted
            // partner leave ret null, so callers must check the result for null.
            switch (partner)
            {
                case "admob":
                    ret = new ZAdInterInstanceAdmob(pInterAdUnit);
                    break;
                case "facebook":
                    ret = new ZAdInterInstanceFacebook(pInterAdUnit);
                    break;
                case "aol":
                    break;
                case "inmobi":
                    ret = new ZAdInterInstanceInmobi(pInterAdUnit);
                    break;
                case "ironSource":
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 设置Listener
        /// </summary>
        public void SetListener(ZAdInterInstance.Listener pListener)
        {
            this.m_pListener = pListener;
        }

        /// <summary>
        /// 获取Listener
        /// </summary>
        public ZAdInterInstance.Listener GetListener()
        {
            return m_pListener;
        }

        /// <summary>
        /// 获得挂载位置
        /// </summary>
        public string GetShowTiming()
        {
            return m_strShowTiming;
        }

        /// <summary>
        /// 获得缓存的时间
        /// </summary>
        public DateTime GetLoadedTime()
        {
            return this.m_LoadedTime;
        }

        /// <summary>
        /// 获得能够被显示的时间 单位为秒
        /// </summary>
        protected int GetCacheValidSeconds()
        {
            // Reward video ads get their own validity window, and every other type shares the
            // general one.
            ZADTYPE adType = m_pInterAdUnit.GetAdType();
            switch (adType)
            {
                case ZADTYPE.REWARD_VIDEO:
                    {
                        return ZAdConstant.SECONDS_INTERVAL_CACHE_RV_AD_VALID_TIME;
                    }
                default:
                    {
                        return ZAdConstant.SECONDS_INTERVAL_CACHE_AD_VALID_TIME;
                    }
            }
        }

        /// <summary>
        /// 获得剩余时间 单位为秒
        /// </summary>
        public int GetLeftValidSeconds()
        {
            // Both ends use local time from DateTime.Now, so the gap is local wall-clock time.
            TimeSpan span = DateTime.Now - this.m_LoadedTime;
            // Truncation and the floor at 0 decide the edge cases. With a 3600-second window and
            // 3599.4 seconds elapsed, (int)0.6 gives 0, so the ad counts as expired. Once the
            // elapsed time is past the window, the negative result is clamped to 0.
            int nLeftSeconds = Math.Max((int)(GetCacheValidSeconds() - span.TotalSeconds), 0);
            return nLeftSeconds;
        }

        /// <summary>
        /// 是否已经超时
        /// </summary>
        public bool IsTimeout()
        {
            // True both after the window has passed and when no load has succeeded yet.
            return GetLeftValidSeconds() == 0;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public virtual void Release()
        {
        }

        /// <summary>
        /// 应用暂停或恢复
        /// </summary>
        public virtual void OnApplicationPause(bool paused)
        {
        }

        /// <summary>
        /// 显示广告
        /// </summary>
        /// <param name="szTiming">szTiming挂载位置</param>
        public bool ShowAt(string szTiming)
        {
            // The timing is stored before Show runs, so the subclass and any callbacks fired
            // during the show can read it through GetShowTiming.
            this.SetShowTiming(szTiming);

            // Stamped before Show, so it records the attempt even when Show returns false.
            m_showTime = DateTime.Now;
            if (this.Show())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获得显示时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetShowTime()
        {
            return m_showTime;
        }

        /// <summary>
        /// 使用竞价数据缓存
        /// </summary>
        public virtual bool CacheWithBid(string szBidPayload)
        {
            // By default bid-based caching is reported as unsupported. Subclasses that accept a
            // bid payload override this.
            return false;
        }

        /// <summary>
        /// 获得 ECPM
        /// </summary>
        public override float GetEcpm()
        {
            // With no unit this returns 0, and GetPartner and GetAdUnitId return an empty string.
            if (m_pInterAdUnit != null)
            {
                return m_pInterAdUnit.GetEcpm();
            }
            return 0;
        }

        /// <summary>
        /// 获得partner
        /// </summary>
        public string GetPartner()
        {
            if (m_pInterAdUnit != null)
            {
                return m_pInterAdUnit.GetPartner();
            }
            return string.Empty;
        }

        /// <summary>
        /// 获得AdUnitId
        /// </summary>
        public override string GetAdUnitId()
        {
            if (m_pInterAdUnit != null)
            {
                return m_pInterAdUnit.GetAdUnitId();
            }
            return string.Empty;
        }

        /// <summary>
        /// 获得AdUnit
        /// </summary>
        public ZAdInterAdUnit GetInterAdUnit()
        {
            return m_pInterAdUnit;
        }

        /// <summary>
        /// 设置显示时机
        /// </summary>
        protected void SetShowTiming(string szTiming)
        {
            m_strShowTiming = szTiming;
        }

        /// <summary>
        /// 广告超时
        /// </summary>
        public void Timeout()
        {
            // Unlike the Impl callbacks, this calls the listener right away on the caller's
            // thread. It changes no state, so the load time and IsTimeout are left as they were.
            if (GetListener() != null)
            {
                GetListener().onAdLifeTimeout();
            }
        }

        /// <summary>
        /// 加载成功
        /// </summary>
        protected void ImplAdLoadSucceed()
        {
            // The load time is set inside the same action that notifies the listener, so
            // onAdLoadSucceed can already read a fresh GetLoadedTime and a full
            // GetLeftValidSeconds.
            ExecuteOnMainThread(() =>
            {
                m_LoadedTime = DateTime.Now;

                if (GetListener() != null)
                {
                    GetListener().onAdLoadSucceed();
                }
            });
        }

        /// <summary>
        /// 失败
        /// </summary>
        protected void ImplAdLoadFailed(String errMsg)
        {
            // The listener is looked up when the action runs, not when the failure is reported. A
            // listener replaced in between gets the message.
            ExecuteOnMainThread(() =>
            {
                if (GetListener() != null)
                {
                    GetListener().onAdLoadFailed(errMsg);
                }
            });
        }

        /// <summary>
        /// 点击
        /// </summary>
        protected void ImplAdClick()
        {
            ExecuteOnMainThread(() =>
            {
                if (GetListener() != null)
                {
                    GetListener().onAdClick();
                }
            });
        }

        /// <summary>
        /// 关闭广告
        /// </summary>
        protected void ImplAdClose()
        {
            ExecuteOnMainThread(() =>
            {
                if (GetListener() != null)
                {
                    GetListener().onAdClose();
                }
            });
        }

        /// <summary>
        /// 完成
        /// </summary>
        protected void ImplAdCompleted()
        {
            // onAdCompleted has an empty default, so a listener that does not override it just
            // ignores completion.
            ExecuteOnMainThread(() =>
            {
                if (GetListener() != null)
                {
                    GetListener().onAdCompleted();
                }
            });
        }


        /// <summary>
        /// Receives the lifecycle events of one instance. Subclasses must implement the five
        /// abstract callbacks, and onAdCompleted is optional.
        /// </summary>
        public abstract class Listener
        {
            /// <summary>
            /// 广告加载成功
            /// </summary>
            public abstract void onAdLoadSucceed();

            /// <summary>
            /// 广告加载失败
            /// </summary>
            public abstract void onAdLoadFailed(string szErrMsg);

            /// <summary>
            /// 广告被点击
            /// </summary>
            public abstract void onAdClick();

            /// <summary>
            /// 广告关闭
            /// </summary>
            public abstract void onAdClose();

            /// <summary>
            /// 广告生命周期结束
            /// </summary>
            public abstract void onAdLifeTimeout();

            /// <summary>
            /// 广告播放完成(可选接口)
            /// </summary>
            public virtual void onAdCompleted() { }

            /// <summary>
            /// The protected constructor means only subclasses can create a listener.
            /// </summary>
            protected Listener()
            {
            }
        }
    }
}
