using System;
using System.Collections.Generic;
using UnityEngine;
using ElsaDex;
using ZJson;

/// <summary>
/// The game's client of its own server. Every call is a POST of a JSON body to
/// FennoDorConfig.MainServer (the IAP calls go to FennoDorConfig.IAPServer) through ZHttpManager,
/// and the reply is a JSON object. After Login, the token it returned goes with every call as
/// "authorization: bearer". No network, no answer or an error status reaches the callback as a
/// failure, so each caller takes its own error path.
/// </summary>
public class FennoDorNetwork : Singleton<FennoDorNetwork>
{
    /// <summary>The error text the server gives when the account has logged in on another device.</summary>
    public const string ERROR_OTHER_LOGIN = "other_login";

    private string _uid = string.Empty;
    private string _token = string.Empty;

    public string uid
    {
        get { return _uid; }
    }

    public bool hasToken
    {
        get { return !string.IsNullOrEmpty(_token); }
    }

    /// <summary>
    /// A new dictionary on every call, since callers add their own keys to it.
    /// </summary>
    public Dictionary<string, object> GetCommonInfo()
    {
        Dictionary<string, object> info = new Dictionary<string, object>();
        info.Add("uid", _uid);
        info.Add("project", FennoDorConfig.GameNameForIAP);
        info.Add("appVersion", FennoDorConfig.AppVersion);
        info.Add("buildNo", FennoDorConfig.BuildNumber);
        return info;
    }

    #region login and user data

    /// <summary>
    /// The reply holds uid, token, server_time and new_user. A failed login clears the token, so
    /// later calls go out without one.
    /// </summary>
    public void Login(string clientId, string facebookId, Action<bool, JSONObject> callback)
    {
        JSONObject body = JSONObject.obj;
        body.SetField("client_id", clientId);
        body.SetField("facebook_id", facebookId ?? string.Empty);
        body.SetField("platform", ZPlatformUtils.Instance.GetPlatform());
        body.SetField("version", FennoDorConfig.AppVersion);
        _token = string.Empty;
        Post(FennoDorConfig.MainServer + "/v1/login", body, (ok, resp) =>
        {
            if (ok)
            {
                resp.GetField(ref _uid, "uid");
                resp.GetField(ref _token, "token");
            }
            callback(ok, resp);
        });
    }

    public void GetServerTime(Action<bool, int> callback)
    {
        Post(FennoDorConfig.MainServer + "/v1/time", JSONObject.obj, (ok, resp) =>
        {
            int time = 0;
            if (ok)
            {
                resp.GetField(ref time, "server_time");
            }
            callback(ok && time > 0, time);
        });
    }

    public void GetServerConfig(Action<bool, JSONObject> callback)
    {
        Post(FennoDorConfig.MainServer + "/v1/config", JSONObject.obj, (ok, resp) =>
        {
            callback(ok, ok ? resp.GetField("config") : null);
        });
    }

    /// <summary>
    /// The reply is the saved file as ZAccountManager.ParseServerFile reads it: data_id, data and
    /// ver_map, with data null for an account that has never saved.
    /// </summary>
    public void GetUserData(Action<bool, JSONObject> callback)
    {
        Post(FennoDorConfig.MainServer + "/v1/user/data/get", JSONObject.obj, callback);
    }

    public void SaveUserData(JSONObject data, JSONObject verMap, int dataId, Action<bool, JSONObject> callback)
    {
        JSONObject body = JSONObject.obj;
        body.SetField("data", data);
        body.SetField("ver_map", verMap);
        body.SetField("data_id", dataId);
        Post(FennoDorConfig.MainServer + "/v1/user/data/save", body, callback);
    }

    #endregion

    #region social, mail, pictures, bi

    /// <summary>
    /// The result is keyed by the ids asked for; each brief's Data holds the fields asked for,
    /// dotted paths ("_ownedHouses.newestRoomId") included, as the server read them from the
    /// player's saved data.
    /// </summary>
    public void GetUserBriefs(IdType idType, List<string> ids, List<string> fields, Action<bool, Dictionary<string, UserBrief>> callback)
    {
        JSONObject body = JSONObject.obj;
        body.SetField("id_type", idType.ToString());
        body.SetField("ids", StringArray(ids));
        body.SetField("fields", StringArray(fields));
        Post(FennoDorConfig.MainServer + "/v1/user/briefs", body, (ok, resp) =>
        {
            if (!ok)
            {
                callback(false, null);
                return;
            }
            Dictionary<string, UserBrief> briefs = new Dictionary<string, UserBrief>();
            JSONObject users = resp.GetField("users");
            if (users != null && users.IsObject)
            {
                for (int i = 0; i < users.keys.Count; i++)
                {
                    JSONObject user = users.list[i];
                    UserBrief brief = new UserBrief();
                    user.GetField(ref brief.Uid, "uid");
                    brief.Data = user.GetField("data") ?? JSONObject.obj;
                    briefs[users.keys[i]] = brief;
                }
            }
            callback(true, briefs);
        });
    }

    public void LoadMail(Action<bool, List<Mail>> callback)
    {
        Post(FennoDorConfig.MainServer + "/v1/mail/load", JSONObject.obj, (ok, resp) =>
        {
            if (!ok)
            {
                callback(false, null);
                return;
            }
            List<Mail> mails = new List<Mail>();
            JSONObject list = resp.GetField("mails");
            if (list != null && list.IsArray)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    Mail mail = new Mail();
                    mail.ReadJson(list[i]);
                    mails.Add(mail);
                }
            }
            callback(true, mails);
        });
    }

    public void ReadMail(List<string> ids, Action<bool> callback)
    {
        JSONObject body = JSONObject.obj;
        body.SetField("ids", StringArray(ids));
        Post(FennoDorConfig.MainServer + "/v1/mail/read", body, (ok, resp) =>
        {
            if (callback != null)
            {
                callback(ok);
            }
        });
    }

    /// <summary>
    /// expireDays 0 keeps the mail until it is read.
    /// </summary>
    public void SendMail(MailContent content, string to, int expireDays)
    {
        SendMails(content, new List<string>() { to }, expireDays);
    }

    public void SendMails(MailContent content, List<string> to, int expireDays)
    {
        JSONObject body = JSONObject.obj;
        body.SetField("to", StringArray(to));
        body.SetField("content", content.WriteJson());
        body.SetField("expire_days", expireDays);
        Post(FennoDorConfig.MainServer + "/v1/mail/send", body, (ok, resp) =>
        {
            if (!ok)
            {
                Debug.LogWarning("mail send failed");
            }
        });
    }

    /// <summary>
    /// A failed check answers false, so the caller uploads.
    /// </summary>
    public void IsPictureExist(string name, Action<bool> callback)
    {
        JSONObject body = JSONObject.obj;
        body.SetField("name", name);
        Post(FennoDorConfig.MainServer + "/v1/picture/exist", body, (ok, resp) =>
        {
            bool exist = false;
            if (ok)
            {
                resp.GetField(ref exist, "exist");
            }
            callback(exist);
        });
    }

    /// <summary>
    /// The callback runs only after a successful upload.
    /// </summary>
    public void UploadPicture(byte[] data, string name, Action callback)
    {
        if (!IsReachable())
        {
            return;
        }
        ZHttpManager.Upload(FennoDorConfig.MainServer + "/v1/picture/upload", name, data, (ok, text) =>
        {
            if (ok && callback != null)
            {
                callback();
            }
        });
    }

    public void SendInHouseBi(JSONObject data, Action<bool, string> callback)
    {
        Post(FennoDorConfig.MainServer + "/v1/bi", data, (ok, resp) =>
        {
            callback(ok, resp == null ? string.Empty : resp.ToString());
        });
    }

    #endregion

    #region iap

    public void RegisterIAPUser()
    {
        ZIAPCommonField field = Singleton<ZIAP>.Instance.CommonField;
        if (field == null || string.IsNullOrEmpty(field.userId))
        {
            return;
        }
        JSONObject body = JSONObject.obj;
        body.SetField("project", field.gameId);
        body.SetField("user_id", field.userId);
        body.SetField("deploy_platform", field.store);
        body.SetField("device_id", ZPlatformUtils.Instance.GetUUID());
        body.SetField("game_version", FennoDorConfig.AppVersion);
        Post(FennoDorConfig.IAPServer + "/register", body, (ok, resp) =>
        {
            Debug.LogFormat("IAP >> RegisterIAPUser {0}: {1}", field.userId, ok);
        });
    }

    /// <summary>
    /// The callback gets the raw reply text ({"result": "ok"|"failed", "message": ...}), which
    /// ZIAPVerifier reads even when the request failed.
    /// </summary>
    public void VerifyConsumable(JSONObject payment, Action<bool, string> callback)
    {
        Verify(FennoDorConfig.IAPServer + "/verify_consumable", payment, callback);
    }

    public void VerifySubscription(JSONObject payment, Action<bool, string> callback)
    {
        Verify(FennoDorConfig.IAPServer + "/verify_subscription", payment, callback);
    }

    private void Verify(string url, JSONObject payment, Action<bool, string> callback)
    {
        Post(url, payment, (ok, resp) =>
        {
            callback(ok, resp == null ? string.Empty : resp.ToString());
        });
    }

    #endregion

    /// <summary>
    /// resp is the reply's JSON object, or null when there was none (no network, no answer, or a
    /// body that is not JSON). ok is false for those and for an error status.
    /// </summary>
    private void Post(string url, JSONObject body, Action<bool, JSONObject> callback)
    {
        if (!IsReachable())
        {
            callback(false, null);
            return;
        }
        ZHttpManager.Post(url, body.ToString(), _token, (ok, text) =>
        {
            JSONObject resp = null;
            if (!string.IsNullOrEmpty(text))
            {
                resp = new JSONObject(text);
                if (!resp.IsObject)
                {
                    resp = null;
                }
            }
            callback(ok && resp != null, resp);
        });
    }

    private static bool IsReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    private static JSONObject StringArray(List<string> values)
    {
        JSONObject arr = JSONObject.arr;
        if (values != null)
        {
            foreach (var value in values)
            {
                arr.Add(value);
            }
        }
        return arr;
    }
}
