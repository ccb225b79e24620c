// Stand-in for the Facebook SDK for Unity's FB class (Facebook.Unity), written for this project; not Facebook's code.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET }

	/// <summary>
	/// Every call answers at once, on the caller's thread. Sign-in succeeds only for the user a
	/// test put on the device with <see cref="FBStandIn.SignIn"/>; otherwise it answers cancelled.
	/// The Graph API answers "/me" and "/me/friends" from that user once logged in.
	/// </summary>
	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			FBStandIn.User user = FBStandIn.user;
			FBResult result;
			if (user == null)
			{
				result = new FBResult(null, new Dictionary<string, object> { { "cancelled", true } });
			}
			else
			{
				AccessToken.CurrentAccessToken = new AccessToken(user.id, DateTime.Now.AddDays(60));
				result = new FBResult(null, new Dictionary<string, object> {
					{ "user_id", user.id },
					{ "expiration_timestamp", new DateTimeOffset(AccessToken.CurrentAccessToken.ExpirationTime).ToUnixTimeSeconds().ToString() },
					{ "granted_permissions", new List<object>(permissions ?? new string[0]) }
				});
			}
			if (callback != null) callback(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>
		/// Graph API: "/me" gives {id, name}; "/me/friends" gives {data: [{id, name}, ...]}. Asked
		/// while logged out, or for any other path, it answers with an error.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			FBStandIn.User user = FBStandIn.user;
			string path = query == null ? string.Empty : query.Split('?')[0].Trim('/');
			FBResult result;
			if (!IsLoggedIn || user == null || user.id != AccessToken.CurrentAccessToken.UserId)
			{
				result = FBResult.Failed("An active access token must be used to query information about the current user.");
			}
			else if (path == "me")
			{
				result = new FBResult(null, UserDict(user));
			}
			else if (path == "me/friends")
			{
				List<object> data = new List<object>();
				foreach (FBStandIn.User friend in FBStandIn.friends)
					data.Add(UserDict(friend));
				result = new FBResult(null, new Dictionary<string, object> { { "data", data } });
			}
			else
			{
				result = FBResult.Failed("Unknown path components: /" + path);
			}
			if (callback != null) callback(result);
		}

		/// <summary>Answers with the request sent "to" the given ids; an error while logged out.</summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			FBResult result;
			if (!IsLoggedIn)
				result = FBResult.Failed("Not logged in");
			else
				result = new FBResult(null, new Dictionary<string, object> {
					{ "request", Guid.NewGuid().ToString("N") },
					{ "to", new List<object>(to ?? new string[0]) }
				});
			if (callback != null) callback(result);
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) { }

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null) { }

		static Dictionary<string, object> UserDict(FBStandIn.User u)
		{
			return new Dictionary<string, object> { { "id", u.id }, { "name", u.name } };
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		internal AccessToken(string userId, DateTime expirationTime)
		{
			UserId = userId;
			ExpirationTime = expirationTime;
		}

		public string UserId { get; private set; }
		public DateTime ExpirationTime { get; private set; }
	}
}
