// Stand-in for Firebase Analytics (Firebase.Analytics), written for this project; not Google's code.
namespace Firebase.Analytics
{
	public class Parameter
	{
		public Parameter(string parameterName, string parameterValue) { }
		public Parameter(string parameterName, long parameterValue) { }
		public Parameter(string parameterName, double parameterValue) { }
	}

	/// <summary>Events go nowhere: there is no analytics backend here.</summary>
	public static class FirebaseAnalytics
	{
		public static void SetAnalyticsCollectionEnabled(bool enabled) { }

		public static void LogEvent(string name) { }

		public static void LogEvent(string name, params Parameter[] parameters) { }
	}
}
