/*
 * Defines the login and user-data events. Request events (SocialRetriveLogin, GetLoginStatus,
 * LoginEnsureToken) carry a callback through which the handler reports success or the current
 * ZLoginLogic.LoginState. Notification events carry their result directly: server user data with a
 * success flag, or an updated config JSONObject. The rest have no fields and act as bare signals.
 */
using System;
using UnityEngine;
using ZJson;

namespace GameEvents
{
	public class SocialRetriveLogin : FennoDorEventBase<SocialRetriveLogin>
	{
		public Action<bool> callback;

		public static SocialRetriveLogin Create(Action<bool> callback)
		{
			// The parameterless Create resolves to the inherited base factory, because this class
			// only adds an overload that takes a callback.
			var ev = Create();
			ev.callback = callback;

			return ev;
		}
	}

	public class GetLoginStatus : FennoDorEventBase<GetLoginStatus>
	{
		public Action<ZLoginLogic.LoginState> callback;

		public static GetLoginStatus Create(Action<ZLoginLogic.LoginState> callback)
		{
			var ev = FennoDorEventBase<GetLoginStatus>.Create();
			ev.callback = callback;
			return ev;
		}
	}

	/// <summary>
	/// Check isSuccess before using jsonFile. The two are set independently, so the JSON is not
	/// guaranteed on failure.
	/// </summary>
	public class ServerUserDataGot : FennoDorEventBase<ServerUserDataGot>
	{
		public bool isSuccess;
		public JSONObject jsonFile;

		public static ServerUserDataGot Create(bool isSuccess, JSONObject jsonFile)
		{
			var ev = FennoDorEventBase<ServerUserDataGot>.Create();
			ev.isSuccess = isSuccess;
			ev.jsonFile = jsonFile;

			return ev;
		}
	}

	public class ResourceUseDefaultOtaConfig : FennoDorEventBase<ResourceUseDefaultOtaConfig>
	{
	}

	public class FacebookVerifiedFailed : FennoDorEventBase<FacebookVerifiedFailed>
	{
	}

	public class ServerConfigUpdated : FennoDorEventBase<ServerConfigUpdated>
	{
		public JSONObject config;

		/// <summary>
		/// Keeps the JSONObject reference as given, so handlers share one config object.
		/// </summary>
		public static ServerConfigUpdated Create(JSONObject config)
		{
			var ev = FennoDorEventBase<ServerConfigUpdated>.Create();
			ev.config = config;
			return ev;
		}
	}

	public class LoginEnsureToken : FennoDorEventBase<LoginEnsureToken>
	{
		public Action<bool> callback;

		public static LoginEnsureToken Create(Action<bool> callback)
		{
			var ev = FennoDorEventBase<LoginEnsureToken>.Create();
			ev.callback = callback;
			return ev;
		}
	}

	/// <summary>
	/// Payload-free signal. SaveLocalUserData below is its counterpart.
	/// </summary>
	public class LoadLocalUserData : FennoDorEventBase<LoadLocalUserData>
	{
	}

	public class SaveLocalUserData : FennoDorEventBase<SaveLocalUserData>
	{
	}
}
