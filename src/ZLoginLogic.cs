using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Logs the player in when the loading ends (StartLogin). The local profile is shown at once
/// (UserDataLoaded), then the server is asked in turn for the login, its time, its config and the
/// saved profile; ZAccountManager merges that with the local one (UserLoadRemote and
/// UserProfileChosen, or UserProfilesMergeConflict until the player chooses), the merged profile is
/// saved back, and LoginFinished follows. Without network or an answer at any step the player plays
/// on the local profile (LOCAL_LOGIN) and the same finishing events are sent.
/// </summary>
public class ZLoginLogic : ZLogicBase
{
    public enum LoginState
    {
        NONE,
        LOGGING_IN,
        LOGIN_SUCCESS,
        LOCAL_LOGIN,
    }

    private LoginState _state = LoginState.NONE;
    private bool _localDataShown;
    private bool _waitingProfileChoice;
    private bool _isProcessingConflict;
    private int _dataId;
    private List<Action<bool>> _tokenCallbacks = new List<Action<bool>>();

    protected override void registerEvents()
    {
        var ec = GetEventComp();

        ec.Listen<GameEvents.StartLogin>(evt =>
        {
            StartLogin(evt.clientId, evt.facebookId);
        });
        ec.Listen<GameEvents.GetLoginStatus>(evt =>
        {
            evt.callback(_state);
        });
        ec.Listen<GameEvents.LoginEnsureToken>(evt =>
        {
            if (_state == LoginState.LOGIN_SUCCESS && Singleton<FennoDorNetwork>.Instance.hasToken)
            {
                evt.callback(true);
                return;
            }
            _tokenCallbacks.Add(evt.callback);
            StartLogin(null, null);
        });

        // Set by the "logged in elsewhere" message before its new StartLogin; that login ends it.
        ec.Listen<GameEvents.ProcessConflict>(evt =>
        {
            _isProcessingConflict = true;
        });
        ec.Listen<GameEvents.IsProcessingConflict>(evt =>
        {
            evt.callback(_isProcessingConflict);
        });

        // The merged profile is read a frame later, once every listener has applied the choice.
        ec.Listen<GameEvents.UserProfileChosen>(evt =>
        {
            if (_waitingProfileChoice)
            {
                _waitingProfileChoice = false;
                StartCoroutine(SaveMergedProfile());
            }
        });

        // Logging in again with the Facebook id binds it to this account, or switches to the
        // account it is already bound to.
        ec.Listen<GameEvents.SocialLoggedIn>(evt =>
        {
            if (evt.platform == "facebook" && !string.IsNullOrEmpty(evt.fbId))
            {
                Singleton<FennoDorRuntime>.Instance.userData.FacebookId = evt.fbId;
                StartLogin(null, evt.fbId);
            }
        });
        ec.Listen<GameEvents.GameToHome>(evt =>
        {
            SaveToServer();
        });
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            SaveToServer();
        }
    }

    private void StartLogin(string clientId, string facebookId)
    {
        if (_state == LoginState.LOGGING_IN)
        {
            return;
        }
        _state = LoginState.LOGGING_IN;

        ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
        if (string.IsNullOrEmpty(clientId))
        {
            clientId = userData.GetClientId();
        }
        if (string.IsNullOrEmpty(facebookId))
        {
            facebookId = userData.FacebookId;
        }

        // The first login puts the local profile on screen before the server is asked; the merge
        // sends UserDataLoaded again, and the home reloads only when the server's copy won.
        if (!_localDataShown)
        {
            _localDataShown = true;
            Singleton<FennoDorRuntime>.Instance.DestroyLoginDialog();
            GetEventComp().Send(GameEvents.UserDataLoaded.Create());
        }

        // A player who bound Facebook is logged in to it again without a tap (ZSocialLogic).
        GetEventComp().Send(GameEvents.SocialRetriveLogin.Create(retrieved =>
        {
            Debug.LogFormat("LoginProcedure >> FB retrieved: {0}", retrieved);
        }));

        FennoDorNetwork net = Singleton<FennoDorNetwork>.Instance;
        net.Login(clientId, facebookId, (ok, resp) =>
        {
            if (!ok)
            {
                LoginLocally("login");
                return;
            }
            net.GetServerTime((timeOk, serverTime) =>
            {
                if (!timeOk)
                {
                    LoginLocally("time");
                    return;
                }
                ZTimeUtils.SyncServerTime(serverTime);

                net.GetServerConfig((configOk, config) =>
                {
                    if (!configOk || config == null)
                    {
                        LoginLocally("config");
                        return;
                    }
                    ApplyServerConfig(config);

                    net.GetUserData((dataOk, file) =>
                    {
                        GetEventComp().Send(GameEvents.ServerUserDataGot.Create(dataOk, file));
                        if (!dataOk)
                        {
                            LoginLocally("user data");
                            return;
                        }
                        MergeWithServer(file);
                    });
                });
            });
        });
    }

    private void ApplyServerConfig(JSONObject config)
    {
        var ec = GetEventComp();
        ec.Send(GameEvents.ServerConfigUpdated.Create(config));
        ec.Send(GameEvents.ResourceOtaConfigGot.Create(config));

        if (FennoDorConfig.NativeVersion < ConfigInt(config, "force_update_version_android"))
        {
            ec.Send(GameEvents.GameVersionUpdate.Create(true));
        }
        else if (FennoDorConfig.NativeVersion < ConfigInt(config, "recommend_update_version_android"))
        {
            ec.Send(GameEvents.GameVersionUpdate.Create(false));
        }
    }

    private static int ConfigInt(JSONObject config, string key)
    {
        JSONObject value = config.GetField(key);
        int result = 0;
        if (value == null)
        {
            return result;
        }
        if (value.IsNumber)
        {
            config.GetField(ref result, key);
        }
        else if (value.IsString)
        {
            int.TryParse(value.str, out result);
        }
        return result;
    }

    /// <summary>
    /// An account other than the one the local profile belongs to takes the server's copy, when it
    /// has one.
    /// </summary>
    private void MergeWithServer(JSONObject file)
    {
        ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
        FennoDorNetwork net = Singleton<FennoDorNetwork>.Instance;

        _dataId = 0;
        file.GetField(ref _dataId, "data_id");
        JSONObject data = file.GetField("data");
        string localUid = userData.GetUserId();
        bool isSwitching = !string.IsNullOrEmpty(localUid) && localUid != net.uid && data != null && data.IsObject;

        ZAccountManager account = Singleton<ZAccountManager>.Instance;
        account.ParseServerFile(file, isSwitching);

        _waitingProfileChoice = true;
        account.DiffLocalRemoteData(isSwitching);
    }

    private IEnumerator SaveMergedProfile()
    {
        yield return null;

        SaveUserData((ok, resp) =>
        {
            if (!ok)
            {
                Debug.LogWarning("LoginProcedure >> saving the merged profile failed");
            }
            FinishLogin();
        });
    }

    /// <summary>
    /// Sends the profile with the data_id of the last save and keeps the one a successful save answers.
    /// </summary>
    private void SaveUserData(Action<bool, JSONObject> callback)
    {
        ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
        Singleton<FennoDorNetwork>.Instance.SaveUserData(userData.ToJson(), userData.versionMap.ToJson(), _dataId, (ok, resp) =>
        {
            if (ok)
            {
                resp.GetField(ref _dataId, "data_id");
            }
            callback(ok, resp);
        });
    }

    private void FinishLogin()
    {
        _state = LoginState.LOGIN_SUCCESS;
        _isProcessingConflict = false;
        Singleton<FennoDorRuntime>.Instance.hasLoggedIn = true;

        var ec = GetEventComp();
        ec.Send(GameEvents.UserDataLoaded.Create());
        ec.Send(GameEvents.LoginFinished.Create());
        CallTokenCallbacks(true);
    }

    private void LoginLocally(string failedStep)
    {
        Debug.LogWarningFormat("LoginProcedure >> {0} failed, playing on the local profile", failedStep);
        _state = LoginState.LOCAL_LOGIN;
        Singleton<FennoDorRuntime>.Instance.hasLoggedIn = false;

        var ec = GetEventComp();
        ec.Send(GameEvents.ResourceUseDefaultOtaConfig.Create());
        ec.Send(GameEvents.UserDataStableFromServer.Create(false));
        ec.Send(GameEvents.LoginFinished.Create());
        CallTokenCallbacks(false);
    }

    private void CallTokenCallbacks(bool success)
    {
        var callbacks = _tokenCallbacks;
        _tokenCallbacks = new List<Action<bool>>();
        foreach (var callback in callbacks)
        {
            callback(success);
        }
    }

    /// <summary>
    /// Only after a server login. A refusal because the account logged in elsewhere shows that
    /// message (ShowUserConflict), whose button logs in again.
    /// </summary>
    private void SaveToServer()
    {
        if (_state != LoginState.LOGIN_SUCCESS)
        {
            return;
        }
        SaveUserData((ok, resp) =>
        {
            if (!ok && resp != null && resp.HasField("error") && resp.GetField("error").str == FennoDorNetwork.ERROR_OTHER_LOGIN)
            {
                _state = LoginState.NONE;
                Singleton<FennoDorRuntime>.Instance.hasLoggedIn = false;
                GetEventComp().Send(GameEvents.ShowUserConflict.Create());
            }
        });
    }
}
