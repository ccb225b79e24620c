// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api), written for this project; not Google's code.
using System;

namespace GoogleMobileAds.Api
{
	// Every ad here loads at once when asked, and a shown ad runs to its end at once: the events
	// fire on the caller's thread during LoadAd/Show (the game's adapters hand them to the main thread).

	public class MobileAds
	{
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		AdRequest() { }

		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }

			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public const int FullWidth = -1;

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		internal int Width { get; private set; }
		internal int Height { get; private set; }
	}

	public enum AdPosition { Top, Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs { }

	public class BannerView
	{
		readonly AdSize _size;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { _size = adSize; }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public void LoadAd(AdRequest request)
		{
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public void Show() { }
		public void Hide() { }
		public void SetPosition(AdPosition adPosition) { }

		/// <summary>The banner's height at one pixel per point.</summary>
		public float GetHeightInPixels() { return _size.Height; }
	}

	public class InterstitialAd
	{
		bool _loaded;

		public InterstitialAd(string adUnitId) { }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request)
		{
			_loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return _loaded; }

		public void Show()
		{
			if (!_loaded) return;
			_loaded = false;
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { _loaded = false; }
	}

	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd _instance = new RewardBasedVideoAd();
		bool _loaded;

		RewardBasedVideoAd() { }

		public static RewardBasedVideoAd Instance { get { return _instance; } }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdCompleted;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			_loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return _loaded; }

		/// <summary>The video opens, is watched to the end and closes.</summary>
		public void Show()
		{
			if (!_loaded) return;
			_loaded = false;
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdCompleted != null) OnAdCompleted(this, EventArgs.Empty);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
