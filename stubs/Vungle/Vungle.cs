// Stand-in for the Vungle Unity SDK (global Vungle class), written for this project; not Vungle's code.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs
{
	public bool WasCallToActionClicked { get; set; }
	public bool IsCompletedView { get; set; }
	public double TimeWatched { get; set; }
}

/// <summary>
/// init reports success at once, loadAd makes the placement playable at once, and playAd starts and
/// finishes a completed view at once; the events fire on the caller's thread.
/// </summary>
public static class Vungle
{
	static readonly HashSet<string> _playable = new HashSet<string>();

	public static event Action onInitializeEvent;
	public static event Action<string> onAdStartedEvent;
	public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<string, bool> adPlayableEvent;

	public static string VersionInfo { get { return "stand-in"; } }

	public static void init(string appId, string[] placements)
	{
		if (onInitializeEvent != null) onInitializeEvent();
	}

	public static void setSoundEnabled(bool isEnabled) { }

	public static bool isAdvertAvailable(string placementId) { return _playable.Contains(placementId); }

	public static void loadAd(string placementId)
	{
		_playable.Add(placementId);
		if (adPlayableEvent != null) adPlayableEvent(placementId, true);
	}

	public static void playAd(string placementId)
	{
		if (!_playable.Remove(placementId)) return;
		if (onAdStartedEvent != null) onAdStartedEvent(placementId);
		if (onAdFinishedEvent != null)
			onAdFinishedEvent(placementId, new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = 30 });
	}

	public static void onPause() { }

	public static void onResume() { }
}
