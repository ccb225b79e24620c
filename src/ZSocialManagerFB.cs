/*
 * Wraps the Facebook Unity SDK. Init starts the SDK and activates the app, and LogIn and LogOut
 * manage the session. Graph API and app-request calls are turned into ZSocial result codes and
 * info objects passed to callbacks. IsLoggedIn reports false for ten seconds after LogOut, using
 * the time stored in _lastTimeLogout. Failure paths pass a fresh empty object or list to the
 * callback, and Messenger checks and sharing go straight to ZPlatformUtils.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using ElsaDex;
using UnityEngine;

public class ZSocialManagerFB : Singleton<ZSocialManagerFB>
{
	/// <summary>
	/// Set to false at the start of Init and to true once the SDK reports itself initialized.
	/// </summary>
	public bool IsInitialized { get; private set; }

	// The date time of last logout
    private DateTime _lastTimeLogout = new DateTime();

    /// <summary>
    /// LogOut resets this to false; nothing in this class sets it to true.
    /// </summary>
    private bool _binding = false;
    public bool Binding
    {
        get
        {
            return _binding;
        }
        set
        {
            _binding = value;
        }
    }

    #region Init

	public void Init(System.Action<bool> callback = null)
	{
        // Reset first so callers see false until the SDK init callback confirms success.
        IsInitialized = false;
        if (!FB.IsInitialized)
        {
            FB.Init(() =>
                {
                    // The init callback can run without success, so FB.IsInitialized is checked
                    // again before reporting true.
                    if (FB.IsInitialized)
                    {
                        IsInitialized = true;

                        // we can also monitoring the power of fb ads
                        FB.ActivateApp();

                        if (callback != null)
                        { 
                            callback(true);
                        }
                    }
                    else
                    {
                        if (callback != null)
                        { 
                            callback(false);
                        }

                        Debug.LogWarning("Failed to Initialize the Facebook SDK");
                    }
                },
                (bool isGameShown) =>
                    {
                    }
            );
        }
        else
        {
            // When the SDK is already up, the flag is set and the app activated without calling
            // FB.Init again.
            IsInitialized = true;
            FB.ActivateApp();
        }
	}

    #endregion

    #region Check Status

    public bool IsJustLoggedOut()
    {
        // The default _lastTimeLogout lies in year one, so before any LogOut the difference is
        // huge and this returns false. Example: a LogOut at 12:00:00 makes this true until just
        // before 12:00:10.
        return (DateTime.Now - _lastTimeLogout).TotalSeconds < 10;
    }

    public bool IsLoggedIn()
	{
		// Block the fb login after the user log out in 10s
		if (IsJustLoggedOut())
		{
			return false;
		}

		return FB.IsLoggedIn;
    }

    #endregion

    #region Authorization

    public void LogIn(Action<ZSocial.ActionResult, ILoginResult> callback)
    {
        Debug.LogFormat("FB >> LogIn()");

        // Requests the profile, email and friends read permissions in one login prompt.
        List<string> perm = new List<string>()
        { 
            "public_profile",
            "email",
            "user_friends"
        };

        FB.LogInWithReadPermissions(perm, (ILoginResult result) =>
            {
				// Success is judged by the SDK login state after the prompt, not by result fields.
				// Every other outcome, including an error, is reported as Cancel together with the
				// raw result.
				if (FB.IsLoggedIn)
				{
                    Debug.LogFormat("FB >> success");
                    callback(ZSocial.ActionResult.Success, result);
                }
                else
                {
                    Debug.LogFormat("FB >> Fail");
                    Debug.LogWarning("Failed to LogIn Facebook " + result.Error);
					callback(ZSocial.ActionResult.Cancel, result);
				}
            });
    }

    public void LogOut()
    {
        // The time is stamped before the SDK logout, so IsLoggedIn blocks immediately.
        _lastTimeLogout = DateTime.Now;
        FB.LogOut();

        Binding = false;
    }

    #endregion

    #region Profile

    /// <summary>
    /// Walks picture, then data, then url in a Graph response. Returns an empty string when picture
    /// is absent or not a dictionary, or when data is not a dictionary or lacks url.
    /// </summary>
    string _GetPictureUrl(IDictionary<string, object> dict)
    {
        if (dict.ContainsKey("picture"))
        {
            Dictionary<string, object> picture = dict["picture"] as Dictionary<string, object>;
            if (picture != null)
            {
                Dictionary<string, object> data = picture["data"] as Dictionary<string, object>;
                if (data != null && data.ContainsKey("url"))
                {
                    return data["url"].ToString();
                }
            }
        }

        return string.Empty;
    }

    public void FetchUserInfo(Action<ZSocial.ActionResult, ZSocial.UserInfo> callback)
    {
        // picture.type(large) asks the Graph API for the large picture, which _GetPictureUrl then
        // finds under picture.data.url.
        var fields = string.Format("id,name,first_name,last_name,link,gender,locale,email,location,picture.type(large)");
        var dict = new Dictionary<string, string>() { { "fields", fields } };

        Debug.LogFormat("FetchUserInfo >>");

        FB.API("/me", HttpMethod.GET, (IGraphResult result) =>
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    IDictionary<string, object> data = result.ResultDictionary;
                    ZSocial.UserInfo info = new ZSocial.UserInfo();

                    // Each field is copied only when present, so missing keys leave the UserInfo
                    // defaults in place.
                    if (data.ContainsKey("id"))
                    {
                        info.id = data["id"].ToString();

                        Debug.LogFormat("FetchUserInfo >> id: {0}", info.id);
                    }

                    if (data.ContainsKey("name"))
                    {
                        info.name = data["name"].ToString();

                        Debug.LogFormat("FetchUserInfo >> name: {0}", info.name);
                    }

                    if (data.ContainsKey("link"))
                    {
                        info.link = data["link"].ToString();

                        Debug.LogFormat("FetchUserInfo >> link: {0}", info.link);
                    }

                    if (data.ContainsKey("gender"))
                    {
                        info.gender = data["gender"].ToString();
                    }

                    if (data.ContainsKey("locale"))
                    {
                        info.locale = data["locale"].ToString();
                    }

                    if (data.ContainsKey("email"))
                    {
                        info.email = data["email"].ToString();

                        Debug.LogFormat("FetchUserInfo >> email: {0}", info.email);
                    }

                    info.picture = _GetPictureUrl(data);

					callback(ZSocial.ActionResult.Success, info);
                }
                else
                {
                	Debug.LogWarning("Failed to FetchUserInfo " + result.Error);
					// Failure still calls back, with a new empty UserInfo rather than null.
					callback(ZSocial.ActionResult.Fail, new ZSocial.UserInfo());
                }
            },
            dict
        );
    }

    #endregion

    #region Friends

    /// <summary>
    /// Fetches the friend list with id, name and large picture per entry.
    /// </summary>
    public void FetchFriendsInfo(Action<ZSocial.ActionResult, List<ZSocial.FriendInfo>> callback, int? count = null)
    {
        var fields = string.Format("id,name,picture.type(large)");
        var dict = new Dictionary<string, string>() { { "fields", fields } };

        FB.API("/me/friends", HttpMethod.GET, (IGraphResult result) =>
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    IDictionary<string, object> data = result.ResultDictionary;
                    // Success needs an empty error and a data entry holding a list. Any other
                    // shape falls through to the Fail callback with an empty list.
                    if (data.ContainsKey("data"))
                    {
                        List<object> infos = data["data"] as List<object>;
                        if (infos != null)
                        {
                            List<ZSocial.FriendInfo> friendInfos = new List<ZSocial.FriendInfo>();
                            foreach (var info in infos)
                            {
                                // Entries that are not dictionaries are skipped. A missing id or
                                // name stays null, and a missing picture becomes an empty string.
                                Dictionary<string, object> infoDict = info as Dictionary<string, object>;
                                if (infoDict != null)
                                {
                                    string id = null;
                                    string name = null;
                                    string picture = null;

                                    if (infoDict.ContainsKey("id"))
                                    {
                                        id = infoDict["id"].ToString();
                                    }

                                    if (infoDict.ContainsKey("name"))
                                    {
                                        name = infoDict["name"].ToString();

                                        Debug.LogFormat("FB >> FetchFriendsInfo, name: {0}", name);
                                    }

                                    picture = _GetPictureUrl(infoDict);

                                    ZSocial.FriendInfo friendInfo = new ZSocial.FriendInfo(id, name, picture);
                                    friendInfos.Add(friendInfo);
                                }
                            }

                            callback(ZSocial.ActionResult.Success, friendInfos);
                            return;
                        }
                    }
                }

                Debug.LogWarning("Failed to FetchUserInfo " + result.Error);
                callback(ZSocial.ActionResult.Fail, new List<ZSocial.FriendInfo>());
            },
            dict
        );
    }

    public void SendMessageToFriends(string msg, string title, List<string> fbids, Action<ZSocial.ActionResult, List<string>> callback)
	{
        // title travels through recipientsStringArray into the request's title argument. Filters,
        // exclusions and the recipient limit are null, and data is empty.
        string message = msg;
        string recipientsStringArray = title;
        List<string> to = fbids;

		FB.AppRequest(
			message,
			to,
			null,
			null,
			null,
			string.Empty,
            recipientsStringArray,
			(IAppRequestResult result) =>
				{
					// A result without a to entry counts as failure even when the error is empty.
					if (string.IsNullOrEmpty(result.Error)
						&& result.ResultDictionary.ContainsKey("to"))
					{
						List<string> ids = new List<string>();
						object value = result.ResultDictionary["to"];
						// Recipients can arrive as a comma-separated string or as a list, and both
						// become a list of ids. Example: "12,34" gives 12 and 34. Any other type
						// yields Success with an empty list.
						if (value is string)
						{
							string text = value as string;
							foreach (var v in text.Split(','))
							{
								ids.Add(v);
							}
						}
						else if (value is List<object>)
						{
							List<object> objs = value as List<object>;
							foreach (var obj in objs)
							{
								ids.Add(obj.ToString());
							}
						}

						callback(ZSocial.ActionResult.Success, ids);
                    }
                    else
                    {
                        Debug.LogWarning("Failed to Invite " + result.Error);
                        callback(ZSocial.ActionResult.Fail, new List<string>());
                    }
                }
			);
    }

    #endregion

    #region Fb Messenger

    public bool IsFbMessengerInstalled()
    {
        return ZPlatformUtils.Instance.IsFbMessengerInstalled();
    }

    public void ShareToFbMessenger(string title, string subtitle, string imageUrl, string url)
    {
        ZPlatformUtils.Instance.ShareToFbMessenger(title, subtitle, imageUrl, url);
    }

    #endregion
}
