// Stand-in for the InMobi Unity plugin (InMobiAds.Api), written for this project; not InMobi's code.
using System;

namespace InMobiAds.Api
{
	public class InMobiPlugin
	{
		public InMobiPlugin(string accountId) { }
	}

	public class AdLoadFailedEventArgs : EventArgs
	{
		public string Error { get; set; }
	}

	public class AdInteractionEventArgs : EventArgs { }

	public class AdRewardActionCompletedEventArgs : EventArgs { }

	/// <summary>
	/// Loads at once when asked; a shown ad is dismissed at once. The events fire on the caller's
	/// thread (the game's adapter hands them to the main thread).
	/// </summary>
	public class InterstitialAd
	{
		bool _ready;

		public InterstitialAd(string placementId) { }

		public event EventHandler<EventArgs> OnAdLoadSucceeded;
		public event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
		public event EventHandler<EventArgs> OnAdDismissed;
		public event EventHandler<EventArgs> OnUserLeftApplication;

		public void LoadAd()
		{
			_ready = true;
			if (OnAdLoadSucceeded != null) OnAdLoadSucceeded(this, EventArgs.Empty);
		}

		public bool isReady() { return _ready; }

		public void Show()
		{
			if (!_ready) return;
			_ready = false;
			if (OnAdDismissed != null) OnAdDismissed(this, EventArgs.Empty);
		}
	}
}
