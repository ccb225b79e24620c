using System;
using UnityEngine;
using ElsaDex.Ad.GameEvents;

namespace ElsaDex.Ad
{
	/// <summary>
	/// InterAd unit: the abstraction of an InterAd
	/// </summary>
	public class ZAdInterAdUnit: ZAdInterInstance.Listener
	{
		/// <summary>
		/// config information, parsed from config.json file
		/// </summary>
		ZAdUnitItem m_config;
		/// <summary>
		/// the concrete implementation based on each AdNetwork
		/// </summary>
		ZAdInterInstance m_instance;
		/// <summary>
		/// Ad Unit Groups
		/// </summary>
		protected IInstanceContainer m_instanceContainer;
		/// <summary>
		/// mark caching is on going
		/// </summary>
		protected bool m_bIsCaching;
		/// <summary>
		/// has cached ad
		/// </summary>
		private bool m_bAdAvailable;
		/// <summary>
		/// Current Ecpm of inter Ad Unit
		/// </summary>
		private float m_Ecpm;
		/// <summary>
		/// count of retries left for loading an Ad
		/// will be reset to the value of m_config.RetryCount, when one Ad is closed
		/// </summary>
		private int m_CanRetryTimes;
		/// <summary>
		/// Total Cache Count
		/// </summary>
		public static int ms_TotalCacheCount;
		/// <summary>
		/// Current Cache request count
		/// </summary>
		public static int ms_CurrentCacheCount;

		/// <summary>
		/// Init must run before any member that reads m_config, or those calls throw
		/// NullReferenceException.
		/// </summary>
		public ZAdInterAdUnit (IInstanceContainer instanceContainer)
		{
			m_instanceContainer = instanceContainer;
			m_bAdAvailable = false;

			m_CanRetryTimes = 0;
		}

		/// <summary>
		/// Init with configuration details in <paramref name="adunitItem"/>
		/// </summary>
		/// <param name="adunitItem">Item from config.json file, the whole config.json file is parsed into a ZAdSDKConfig explicitly</param>
		/// <returns>true, if succeed, false otherwise</returns>
		public bool Init(ZAdUnitItem adunitItem)
		{
			m_config = adunitItem;
			// Starts from the configured value. SetEcpm may replace it later.
			m_Ecpm = m_config.Ecpm;
			m_bAdAvailable = false;
			return true;
		}
		
		/// <summary>
		/// Release resources and status
		/// </summary>
		public void Release()
		{

		}
        
		/// <summary>
		/// flag identifying the inter ad unit item in config.json is Floor Ad Unit
		/// </summary>
		public bool IsInitFloor ()
		{
			return m_config.IsInitFloor;
		}

        /// <summary>
        /// whether the inter ad unit is bidding type or not
        /// </summary>
        public bool IsBidding ()
		{
			return m_config.IsBidding;
		}
		/// <summary>
		/// Get Ad Unit configuration
		/// </summary>
		/// <returns></returns>
		public ZAdUnitItem GetConfig ()
		{
			return m_config;
		}

        public ZADTYPE GetAdType()
        {
            return m_config.AdType;
        }

		/// <summary>
		/// Set dynamic Ecpm
		/// </summary>
		/// <param name="ecpm"></param>
		public void SetEcpm (float ecpm)
		{
			m_Ecpm = ecpm;
		}

		/// <summary>
		/// get dynamic Ecpm of current inter ad unit
		/// </summary>
		/// <returns></returns>
		public float GetEcpm ()
		{
			return m_Ecpm;
		}

		public string GetPartner()
		{
			return m_config.Partner;
		}

		public string GetKeyInAdUnitGroup()
		{
			// Produces keys such as "partner:True" or "partner:False", from bool.ToString. Units
			// of the same partner and bidding type share a key.
			return GetPartner() + ":" + IsBidding();
		}
		
		public string GetAdUnitId()
		{
			return m_config.AdUnit;
		}

		/// <summary>
		/// Cache Ad for further show
		/// </summary>
		/// <returns>true, when the Ad request made</returns>
		/// <returns>false, when the previous caching request is not finished, or there is already cached Ad available, or the request could not be made</returns>
		public virtual bool CacheAd()
		{
			if (IsCaching)
			{
				Debug.Log("ZAdInterAdUnit::CacheAd, Last cache request is not finished yet");
				return false;
			}
			
			if (HasCachedAd())
			{
				Debug.Log(string.Format("ZAdInterAdUnit::CacheAd, {0}:{1} Has Cached Ad, so skip the ad request", GetPartner(), GetAdUnitId()));
				return false;
			}

			// Each fresh CacheAd refills the retry budget. Retries from onAdLoadFailed go through
			// MakeAdRequest directly so that they spend it.
			m_CanRetryTimes = m_config.RetryCount;
			return MakeAdRequest();
		}

		/// <summary>
		/// get the AdInterInstance
		/// </summary>
		/// <returns>if there is no instance yet, this function will create one</returns>
		/// <returns>if there is an instance already, this function will return it</returns>
		protected ZAdInterInstance GetOrCreateAdInst()
		{
			if (m_instance != null)
				return m_instance;

			// Create returns null when the partner cannot be instantiated. The listener is
			// attached only once, when the instance is first created.
			m_instance = ZAdInterInstance.Create(this);
			if (m_instance == null)
				return null;
			
			m_instance.SetListener(this);
			return m_instance;
		}

		/// <summary>
		/// Caching next Ad
		/// </summary>
		/// <returns>true, when the request has been sent or there is already cached Ad Available</returns>
		/// <returns>false, when last caching request has not end yet, and skip this one</returns>
		/// <returns>false, when the cache limitation is reached or the ad instance could not be created</returns>
		protected virtual bool MakeAdRequest()
		{
			if (m_bIsCaching)
			{
				Debug.LogErrorFormat("MakeAdRequest, fast fail if a caching request is made already");
				return false;
			}

			/// reach the cache Limitation
			if (!Singleton<ZAd>.Instance.CacheLimitation.IsNewCacheAvailable(GetPartner()))
			{
				Debug.LogFormat("[ZAdInterAdUnit::MakeAdRequest][{0}], reach cache limitation of {1}, skip this ad reqeust",
				                GetAdUnitId(), GetPartner());
				return false;
			}

			ZAdInterInstance inst = GetOrCreateAdInst();
			if (inst == null)
			{
				Debug.LogError(string.Format("[ZAdInterAdUnit::MakeAdRequest][{0}], Failed to create ad instance of Partner: {1}",
				                            GetAdUnitId(), GetPartner()));
				return false;
			}
			
			// Returns true without a new request or counter change when the previous load is still
			// usable.
			if (inst.IsReady() && m_bAdAvailable)
			{
				Debug.Log(string.Format("[ZAdInterAdUnit::MakeAdRequest][{0}], last time loaded Ad still available, skip this ad request",
				                        GetAdUnitId()));
				return true;
			}

			// The flag is set before Cache is called, so a request made during the call is
			// refused. The partner request is recorded here even if Cache then returns false.
			m_bIsCaching = true;
			Debug.Log(string.Format("[ZAdInterAdUnit::MakeAdRequest][{0}], start making ad request",
			                        GetAdUnitId()));

			ms_CurrentCacheCount++;
			ms_TotalCacheCount++;
			
			Singleton<ZAd>.Instance.CacheLimitation.RecordAdRequest(GetPartner());
			
			bool bRequested = inst.Cache();
			if (!bRequested)
				m_bIsCaching = false;
			return bRequested;
		}

		/// <summary>
		/// Check whether already has cached Ad
		/// </summary>
		/// <returns></returns>
		public bool HasCachedAd()
		{
			return m_instance != null && m_instance.IsReady() && m_bAdAvailable;
		}
		/// <summary>
		/// Check whether there is already caching request made but has not get Ad available yet
		/// </summary>
		/// <value></value>
		public bool IsCaching
		{
			get
			{
				return m_bIsCaching;
			}
		}

		/// <summary>
		/// callback of AdInstance onAdLoadSucceed
		/// each of the callback only take place once
		/// </summary>
		public override void onAdLoadSucceed ()
		{
			// Clear the caching flag before the checks below, so the unit can request again even
			// when they bail out. HasCachedAd still requires IsReady, so a true flag alone does
			// not count as a cached ad.
			m_bIsCaching = false;
			m_bAdAvailable = true;

			if (!m_instance.IsReady())
			{
				Debug.LogError("ZAdInterAdUnit::onAdLoadSucceed, onAdLoadSucceed should be callbacked after ad instance is set ready");
				return;
			}
			if(m_instanceContainer == null)
			{
				Debug.LogError("ZAdInterAdUnit::onAdLoadSucceed, no valid m_instanceContainer, initialization not succeed");
				return;
			}

			Debug.Log(string.Format("[ZAdInterAdUnit::onAdLoadSucceed][{0}]", GetAdUnitId()));
			m_instanceContainer.RegisterAdInstance(m_instance);
			NotifyAdLoaded();
		}

		protected virtual void NotifyAdLoaded()
		{
			if (m_config.AdType == ZADTYPE.INTERSTITIAL)
			{
				Singleton<ZEventManager>.Instance.Send(FennoDorEventBase<ZInterAdLoaded>.Create());
			}
			else if (m_config.AdType == ZADTYPE.REWARD_VIDEO)
			{
				Singleton<ZEventManager>.Instance.Send(FennoDorEventBase<ZRewardAdLoaded>.Create());
			}
		}
		/// <summary>
		/// callback of AdInstance onAdLoadFailed
		/// </summary>
		/// <param name="szErrMsg">the reason of failure</param>
		public override void onAdLoadFailed (string szErrMsg)
		{
			m_bIsCaching = false;
			if (szErrMsg == null)
				szErrMsg = "unknown reason";
			Debug.Log(string.Format("[ZAdInterAdUnit::onAdLoadFailed][{0}]: {1}",
			                        GetAdUnitId(), szErrMsg));

			// Once the budget is spent, failures are only logged. Retrying resumes only after
			// CacheAd or onAdClose refills m_CanRetryTimes.
			if (m_CanRetryTimes > 0)
			{
				--m_CanRetryTimes;
			
				// The try number counts up as the budget runs down. With RetryCount 3, the first
				// failure leaves 2 retries and gives try 1 with a 5 s base. The next failures give
				// 10 s and then 20 s. Jitter in [0, 3) s is added, so the first retry fires
				// between 5 and 8 s.
				int currentTry = m_config.RetryCount - m_CanRetryTimes;
				float baseSeconds = 5.0f * (float)Math.Pow(2, currentTry - 1);
				float randomFactor = (float)Singleton<ZAd>.Instance.Random.NextDouble() * 3.0f;
				
				float seconds = baseSeconds + randomFactor;
				Debug.Log(string.Format("[ZAdInterUnit::onAdLoadFailed][{0}]: schedule reload for the {1}th time after {2} seconds",
				                        GetAdUnitId(), currentTry, seconds));

				Singleton<ZTimerManager>.Instance.ScheduleTimedCallback(seconds, () => {
					// A request may already have started by the time this fires, for example from
					// a close or a timeout. Only issue a new one when none is in flight, so a
					// delayed retry never doubles up.
					if (!m_bIsCaching)
						MakeAdRequest();
					return true;
				});
			}
		}
		
		/// <summary>
		/// callback of AdInstance onAdLifetimeout
		/// </summary>
		public override void onAdLifeTimeout ()
		{
			// Drop availability first. Otherwise HasCachedAd inside CacheAd could still see a
			// ready instance and skip reloading the expired ad.
			if (m_bAdAvailable)
				m_bAdAvailable = false;
			CacheAd();
		}
        /// <summary>
        /// callback of AdInstance onAdClick
        /// </summary>
        public override void onAdClick()
		{
			Debug.Log(string.Format("[ZAdInterAdUnit::onAdClick][{0}]",
			                        GetAdUnitId()));
			
			if (m_instance != null)
			{
				new ZAdTracker("ad_click").ApplyAdInstParam(m_instance).Send();
			}
		}
		
        /// <summary>
        /// callback of AdInstance onAdClose
        /// </summary>
        public override void onAdClose()
		{
			Debug.Log(string.Format("[ZAdInterAdUnit::onAdClose][{0}]",
			                        GetAdUnitId()));
			// Clear the flag before MakeAdRequest below. Otherwise the ready check there could
			// report the closed ad as still available and skip the reload.
			m_bAdAvailable = false;
			if (m_instance != null)
			{
				new ZAdTracker("ad_close").ApplyAdInstParam(m_instance).Send();
			}

			NotifyAdClose();
			/// reset inter Ad Unit retrying times
			m_CanRetryTimes = m_config.RetryCount;
			/// restart next loading in time
			MakeAdRequest();
		}

		protected virtual void NotifyAdClose()
		{
			if (m_config.AdType == ZADTYPE.INTERSTITIAL)
			{
				Singleton<ZEventManager>.Instance.Send(FennoDorEventBase<ZAdInterClosedEvent>.Create());
			}
			else if (m_config.AdType == ZADTYPE.REWARD_VIDEO)
			{
				Singleton<ZEventManager>.Instance.Send(FennoDorEventBase<ZRewardAdClosed>.Create());
			}
		}
	}
}
