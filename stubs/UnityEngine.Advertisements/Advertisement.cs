// Stand-in for Unity Ads (UnityEngine.Advertisements), written for this project; not Unity's code.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public enum PlacementState { Ready, NotAvailable }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	/// <summary>
	/// Every placement is ready once Initialize ran; Show plays it to the end at once and reports
	/// Finished.
	/// </summary>
	public static class Advertisement
	{
		static bool _initialized;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId, bool testMode) { _initialized = true; }

		public static bool IsReady(string placementId) { return _initialized; }

		public static PlacementState GetPlacementState(string placementId)
		{
			return _initialized ? PlacementState.Ready : PlacementState.NotAvailable;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = _initialized ? ShowResult.Finished : ShowResult.Failed;
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
		}
	}
}
