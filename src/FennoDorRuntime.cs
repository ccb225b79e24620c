/*
 * Boots the game from a Unity scene object. Awake fixes screen, input and logging settings and
 * registers the GDPR callbacks. Start sets the A/B table group, registers tracking providers and
 * queues a chain of InitTask steps, then runs InitTask.Execute as a coroutine. The steps cover
 * bundle and localization preload, table loading, user data, network, one task per logic type,
 * room preload, GDPR consent and funnel completion. Progress events feed the login dialog's
 * loading bar, and the finish event activates every registered logic object and starts
 * authentication. The GDPR step is parked in _gdprTask and resumed by OnGdprAgreed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ElsaDex;

public class FennoDorRuntime : FennoDorRuntimeBase<FennoDorRuntime>
{
    /// <summary>
    /// The GDPR task checks only whether this PlayerPrefs key exists. OnGdprAgreed writes it, so
    /// later launches skip the consent dialog.
    /// </summary>
    private const string KEY_GDPR_AGREED = "zgr.gdpr.agreed";
    /// <summary>
    /// Starts true, so hasLoggedIn reads false until something sets it. isOffline also reports true
    /// whenever the device has no network, whatever this flag holds.
    /// </summary>
    private bool _isOffline = true;
    /// <summary>
    /// -1 means no group has been chosen yet, and the setter treats the first assignment from -1 as
    /// a plain store.
    /// </summary>
    private int _currentABTestGroup = -1;
    private ZUserData _userData;
    private ZMainLoginDialog _loginDialog;

    /// <summary>
    /// Holds the GDPR init task between ShowSystemGdpr and OnGdprAgreed, which completes it and
    /// clears the field.
    /// </summary>
    private InitTask _gdprTask;
    
    public bool userDataExceptionGot { get; set; }

    public int currentABTestGroup
    {
        get
        {
            return _currentABTestGroup;
        }
        set
        {
            // Example: going from -1 to 2 just stores 2. Going from 2 to 3 stores 3, reloads that
            // group's tables and sends GroupTableReloaded. Going from 3 to 3 does nothing. Start's
            // first assignment therefore never triggers a reload.
            if (_currentABTestGroup == -1)
            {
                _currentABTestGroup = value;
            }
            else if (_currentABTestGroup != value)
            {                
                _currentABTestGroup = value;
                Debug.LogWarning("TableManager ReloadTables " + _currentABTestGroup.ToString());
                FennoDorTableTools.ReloadTables("Tables", _currentABTestGroup);

                GetEventComp().Send(GameEvents.GroupTableReloaded.Create());
            }
        }
    }

    public ZMainLoginDialog loginDialog
    {
        get
        {
            return _loginDialog;
        }
    }

    public ZTableGameConfig.Entry GameConfig
    {
        get
        {
            // Looks up entry ID 1 on every access; nothing is cached here.
            return ZTableManager.Instance.GetGameConfigByID(1);
        }
    }

    public ZUserData userData
    {
        get
        {
            return _userData;
        }
    }

    public bool hasLoggedIn
    {
        get
        {
            return !_isOffline;
        }
        set
        {
            _isOffline = !value;
        }
    }

    public bool isOffline
    {
        get
        {
            // Missing reachability overrides the login flag, so isOffline can be true while
            // hasLoggedIn is also true.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return true;
            }

            return _isOffline;
        }
    }

    /// <summary>
    /// Queues one init task per logic type, each adding its type through AddLogicInactive and
    /// finishing at once. _OnLoadingFinished later sets the game object of every entry in _logics
    /// active.
    /// </summary>
    void AddLogicTasks()
    {
        List<System.Type> taskTypes = new List<System.Type>() {
            typeof(ZUserDataLogic),
            typeof(FennoDorLogic),
            typeof(ZLoginLogic),
            typeof(ZPurchaseLogic),
            typeof(ZBeginnerPackLogic),
            typeof(FennoDorHomeLogic),
            typeof(TaldaVel.ZEraseLogic),
            typeof(TaldaVel.ZEraseGameLogic),
            typeof(ZSocialLogic),
            typeof(ZAudioLogic),
            typeof(ZPopDialogLogic),
            typeof(ZDailyTaskLogic),
            typeof(ZChestLogic),
            typeof(ZIntroLogic),
            typeof(ZAdLogic),
            typeof(ZRatingLogic),
            typeof(ZSevenDaysRewardLogic),
            typeof(ZStoryLogic),
            typeof(ZNotificationLogic),
            typeof(ZShareLogic),
            typeof(ZMailLogic),

            typeof(ZTakePhotoLogic),
            typeof(ZAccountLogic),
            typeof(ZMonthlySignInLogic),

            typeof(ZFunnelLogic),
            typeof(ZRoomChapterLogic),
            typeof(ZBiLogic),
            typeof(ZNewFeatureLogic),
            typeof(ZResourceLogic),
            typeof(ZChallengeLogic),
        };

        // foreach gives each lambda its own copy of logic, so every task adds a different type.
        foreach (System.Type logic in taskTypes)
        {
            InitTask.AddTask((InitTask initTask) =>
            {
                AddLogicInactive(logic);
                initTask.Done();
            }, 1);
        }
    }

    private void Awake()
    {
        Input.multiTouchEnabled = false;
        Shader.WarmupAllShaders();
        // AutoRotation with only the two landscape directions allowed keeps the game in landscape
        // while still following device flips.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;

        if (Application.isEditor)
        {
            Application.runInBackground = true;
        }


        // Turns off the Unity logger from here on, so Debug calls in this file and elsewhere print
        // nothing unless it is re-enabled.
        Debug.unityLogger.logEnabled = false;

        ZPlatformUtils.Instance.ClearNotifications();

        // Registered in Awake so that the platform GDPR dialog, shown later by an init task, can
        // reach OnGdprAgreed and the other handlers.
        Singleton<ZSDKManager>.Instance.SetGdprCallbacks(OnGdprAgreed, OnGdprCancel, OnGdprOpenUlr);

        AddGameCompoent();

        // Outside the editor, the app quits when its identifier differs from the value
        // ZCustomDecrypt returns for FennoDorConfig.PACKAGE_CODES.
        if (!Application.isEditor)
        {
            string pkgName = Application.identifier;            
            if (pkgName != ZCustomDecrypt.CustomDecrypt(FennoDorConfig.PACKAGE_CODES))
            {
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// Creates two root game objects, each holding one component and named after that component's
    /// type name.
    /// </summary>
    private void AddGameCompoent()
    {
        GameObject gameObjDowload = new GameObject();
        gameObjDowload.AddComponent<ZDownloadComponent>();
        gameObjDowload.name = typeof(ZDownloadComponent).ToString();

        GameObject gameObjResource = new GameObject();
        gameObjResource.AddComponent<ZResourceComponent>();
        gameObjResource.name = typeof(ZResourceComponent).ToString();
    }

    private void Start()
    {
        FennoDorConfig.MainServerList.Load();

        int atTureGroupId = 0;
        // A group stored in PlayerPrefs wins; without one the group becomes 0. _currentABTestGroup
        // is still -1 here, so either path only stores the value.
        atTureGroupId = PlayerPrefs.GetInt(ZUserData.AB_TEST_PREF_KEY, -1);
        if (atTureGroupId != -1)
        {
            currentABTestGroup = atTureGroupId;
        }
        else
        {
            currentABTestGroup = 0;
        }

        ZPlatformUtils.Instance.GetNotificationAuthorization(null);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Singleton<ZMainThreadRunner>.Instance.Init();

        // Editor runs register only the in-house tracking provider. Devices also register the
        // Facebook, Adjust and Firebase providers, and the Facebook provider is notified only
        // after a successful SDK init.
        if (Application.isEditor)
        {
            Singleton<ZSocialManagerFB>.Instance.Init();
            Singleton<ZTrackingManager>.Instance.RegisterProvider<ZTrackingProviderInHouse>();
        }
        else
        {
            var fbTracking = Singleton<ZTrackingManager>.Instance.RegisterProvider<ZTrackingProviderFB>();

            Singleton<ZSocialManagerFB>.Instance.Init((bool success) =>
                {
                    if (success)
                    {
                        fbTracking.OnFacebookInited();
                    }
                    else
                    {
                        Debug.LogError("Facebook init failed");
                    }
                });

            Singleton<ZTrackingManager>.Instance.RegisterAdjustProvider();
            var fireBase = Singleton<ZTrackingManager>.Instance.RegisterProvider<ZTrackingProviderFirebase>();
            fireBase.SetUselessParams(ZBiLogic.FIREBASE_USELESS_PARAMS);

            Singleton<ZTrackingManager>.Instance.RegisterProvider<ZTrackingProviderInHouse>();
        }

        ZFunnelLogic.appLaunch();
        ZFunnelLogic.startLoad();

        // The login dialog exists only when starting from the Main scene, which is why
        // UpdateLoadingUI and _OnLoadingFinished check it for null.
        if (SceneManager.GetActiveScene().name == "Main")
        {
            CreateLoginDialog();
        }

        InitTask.AddTask((InitTask initTask) =>
            {
                // Preloading starts only after InitCheckResources calls back, and cached bundles
                // of other versions are cleared first.
                SingletonNew<ZResourceManagerEx>.Instance.InitCheckResources(() =>
                {
                    SingletonNew<ZResourceManagerEx>.Instance.ClearOtherCachedVersionsBundle();
                    List<string> preLoadBundles = new List<string>();

                    // Local bundles are preloaded at boot; remote ones are left out.
                    foreach (ZAssetBundleDesc desc in ZAssetBundleDesc.descs)
                    {
                        if (!desc.isRemote)
                        {
                            preLoadBundles.Add(desc.bundle);
                        }
                    }
                   
                    foreach (var langName in System.Enum.GetNames(typeof(ZTableString._ID)))
                    {
                        string langID = langName;
                        // Each language enum name outside the excluded markers has its first three
                        // characters dropped and the rest lower-cased to form a localize_ bundle
                        // name. The name common is used unchanged.
                        if (langID != "MAX_RECORD" && langID != "INVLAID_INDEX" && langID != "ID_ID" && langID != "ID_NAME" || langID == "common")
                        {
                            if (langID != "common")
                            {                               
                                langID = langID.Substring(3);
                            }
                            preLoadBundles.Add("localize_" + langID.ToLower());
                        }

                    }

                    preLoadBundles.Add("localize_common");
                    preLoadBundles.Add("music");

                    // The task finishes only when the preload callback fires; until then, progress
                    // values are passed on to the task.
                    SingletonNew<ZResourceManagerEx>.Instance.PreloadResources(preLoadBundles, () =>
                        {
                            initTask.Done();
                        }, (float progress) =>
                        {
                            initTask.SetProgress(progress);
                        });
                });
            }, 20);

        InitTask.AddTask((InitTask initTask) =>
            {
                Debug.LogWarning("TableManager AddLoadTableTasks " + currentABTestGroup.ToString());

                // Done is not called here; completing this task is left to AddLoadTableTasks,
                // which receives it.
                ZTableManager.Instance.AddLoadTableTasks("Tables", currentABTestGroup, initTask);
            }, 1);

        InitTask.AddTask((InitTask initTask) =>
            {
                Singleton<ZLocalizationManager>.Instance.Init();
                Singleton<FennoDorSettings>.Instance.Init();
                // User data is created fresh and filled from local storage before the network
                // component is added in the next task.
                _userData = new ZUserData();
                ZUserDataLogic.LoadFromLocal(_userData);

                initTask.Done();
            }, 1);

        InitTask.AddTask((InitTask initTask) =>
            {
                Singleton<ZUIManager>.Instance.LoadPrefabToFront("Dialogs/Common_Prompt_Layer");
                Singleton<ZUIManager>.Instance.LoadPrefabToFront("Dialogs/Image_Prompt_Layer");
                
                InitNetwork();
                
                initTask.Done();
            }, 1);

        AddLogicTasks();

        // Relies on ZResourceLogic and FennoDorHomeLogic having been added by the logic tasks
        // queued above. When either is missing, the task finishes without preloading.
        InitTask.AddTask((InitTask initTask) =>
        {
            Debug.Log("ZResourceManagere  initTask Preload room");

            ZResourceLogic resLogic = GetLogic<ZResourceLogic>();
            FennoDorHomeLogic homeLogic = GetLogic<FennoDorHomeLogic>();
            if (resLogic != null && homeLogic != null)
            {
                int roomId = 1;//默认为 start room id  = 1
                ZRoomData curRoom = null;

                if(_userData != null && _userData.ownedHouses != null && _userData.ownedHouses.GetCurHouse() != null)
                {
                    curRoom = _userData.ownedHouses.GetCurHouse().currentRoom;
                }

                // Example: if current room 5 has its bundles ready, room 5 is preloaded. If its
                // bundles are not ready, or there is no user data, house or room, room 1 is
                // preloaded instead.
                if (curRoom != null)
                {
                    roomId = curRoom.id;

                    bool isAssetBundlesReady = homeLogic.CheckRoomBundleIsReady(curRoom.entry);
                                        
                    if (!isAssetBundlesReady)
                    {
                        Debug.Log("ZResourceManagere initTask CheckRoomBundleIsReady not ready");
                        roomId = 1;
                    }
                }
                Debug.Log("ZResourceManagere initTask roomId:" + roomId );
                List<string> roomPreloadNames = resLogic.GetEnterRoomPreloadAssetNames(roomId);

                SingletonNew<ZResourceManagerEx>.Instance.PreloadResourcesForAssetNames(roomPreloadNames, () =>
                {
                    Debug.Log("ZResourceManagere initTask done");
                    initTask.Done();
                }, (float progress) =>
                {
                    initTask.SetProgress(progress);
                });
            }
            else
            {
                Debug.Log("ZResourceManagere initTask error");
                initTask.Done();
            }
                      
        }, 10);

        // The task stays pending until OnGdprAgreed calls Done. An empty country code finishes
        // it at once.
        InitTask.AddTask((InitTask initTask) =>
            {
                if (PlayerPrefs.HasKey(KEY_GDPR_AGREED) || Application.isEditor)
                {
                    initTask.Done();
                    return;
                }

                string country = ZPlatformUtils.Instance.GetCountryCode();
                if (string.IsNullOrEmpty(country))
                {
                    initTask.Done();
                    return;
                }
                
                // Country codes are upper-cased before the lookup in EUR_COUNTRY. Only a match
                // parks the task and shows the dialog; every other path finishes the task
                // immediately.
                country = country.ToUpper();
                if (FennoDorConfig.EUR_COUNTRY.IndexOf(country) >= 0)
                {
                    _gdprTask = initTask;

                    ShowSystemGdpr();
                }
                else
                {
                    initTask.Done();
                }
            }, 1);

        InitTask.AddTask((InitTask initTask) =>
            {
                ZFunnelLogic.completeLoading();

                initTask.Done();
            }, 1);

        // Handlers are attached before Execute starts, so the first progress report already
        // reaches the login dialog.
        InitTask.onProgresEvent += UpdateLoadingUI;
        InitTask.onFinishEvent += _OnLoadingFinished;

        StartCoroutine(InitTask.Execute());
    }


    private void UpdateLoadingUI(float progress)
    {
        if (_loginDialog != null)
        {
            _loginDialog.SetLoadingProgress(progress);
        }
    }



    /// <summary>
    /// Keeps the pushed dialog's ZMainLoginDialog so that loading progress and authentication can
    /// be driven from this class.
    /// </summary>
    public void CreateLoginDialog()
    {
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Login_Dialog");
        _loginDialog = dialog.GetComponent<ZMainLoginDialog>();
    }

    /// <summary>
    /// Clearing the reference makes later progress updates and the finish handler skip the dialog.
    /// </summary>
    public void DestroyLoginDialog()
    {
        if (_loginDialog != null)
        {
            Singleton<ZUIManager>.Instance.PopDialog(_loginDialog);
            _loginDialog = null;
        }
    }

    /// <summary>
    /// Runs on the InitTask finish event. It activates every logic object and broadcasts
    /// LoadingFinish. If the login dialog exists, it fills the loading bar and starts
    /// authentication. GameStart is sent only outside the editor.
    /// </summary>
    void _OnLoadingFinished()
    {
        foreach (var kvp in _logics)
        {
            kvp.Value.gameObject.SetActive(true);
        }
        GetEventComp().Send(GameEvents.LoadingFinish.Create());

        if (_loginDialog != null)
        {
            _loginDialog.SetLoadingProgress(1.0f);
            _loginDialog.StartAuth();
        }

        if (!Application.isEditor)
        {
            GetEventComp().Send(GameEvents.GameStart.Create());
        }
    }

    void InitNetwork()
    {
        gameObject.AddComponent<FennoDorNetwork>();
    }

    public void RateApp()
    {
        // The leaving reason is recorded on ZAdLogic before the platform rating call.
        ZAdLogic.SetLeavingApplicationReason(ZAdLogic.LEAVING_APPLICATION_REASON.PAUSE_FOR_RATING);

        ZPlatformUtils.Instance.RateApp("com.symevex.homedesign");
    }

    /// <summary>
    /// This and the intro queries below fall back to false, -1 or an error string when ZIntroLogic
    /// is not registered.
    /// </summary>
    public bool IsIntroRunning()
    {
        ZIntroLogic logic = GetLogic<ZIntroLogic>();
        if (logic == null)
        {
            return false;
        }
        return logic.IsIntroRunning();
    }

    public int GetIntroRunningGroup()
    {
        ZIntroLogic logic = GetLogic<ZIntroLogic>();
        if (logic == null)
        {
            return -1;
        }

        return logic.GetRunningGroup();
    }

    public string GetIntroRunningStepName()
    {
        ZIntroLogic logic = GetLogic<ZIntroLogic>();
        if (logic == null)
        {
            return "Error intro logic is null";
        }

        return logic.GetRunningStepName();
    }

    public bool IsIntroMaskActive()
    {
        ZIntroLogic logic = GetLogic<ZIntroLogic>();
        if (logic == null)
        {
            return false;
        }

        return logic.IsMaskActive();
    }

    public bool IsIntroStepFinished(ZIntroManager.Group gp, string step)
    {
        // A finished group, or a missing ZIntroLogic, counts as the step being finished.
        if (Singleton<ZIntroManager>.Instance.IsGroupFinished(gp))
        {
            return true;
        }

        ZIntroLogic logic = GetLogic<ZIntroLogic>();
        if (logic == null)
        {
            return true;
        }

        return logic.IsStepFinished(step);
    }

    void OnApplicationQuit()
    {
    }

    public void ConsolePrint(string key, string value)
    {
        GetEventComp().Send(GameEvents.DebugSetValue.Create(key, value));
    }

    
    /// <summary>
    /// Persists consent so the GDPR task finishes at once on later launches, completes the parked
    /// init task and sends the confirm BI event.
    /// </summary>
    public void OnGdprAgreed()
    {
        PlayerPrefs.SetInt(KEY_GDPR_AGREED, 1);

        _gdprTask.Done();
        _gdprTask = null;

        ZBiLogic.sendGdprProvisionBi("confirm");
    }
    
    public void OnGdprCancel()
    {
    }
    
    public void OnGdprOpenUlr()
    {
        ZBiLogic.sendGdprProvisionBi("open_url");
    }

    /// <summary>
    /// Builds the platform dialog from four localized strings plus a fixed policy address, then
    /// sends a show BI event.
    /// </summary>
    void ShowSystemGdpr()
    {
        string title = Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_IMPORTANT_NEWS");
        string content = Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_PRIVACY_UPDATA");
        string url_name = Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_PRIVACY_POLICY_URL");
        string accept = Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_ACCEPT");
        string url = "https://res.example/privacy/policy.html";

        ZPlatformUtils.Instance.ShowSystemGdpr(title, content, url_name, url, accept);

        ZBiLogic.sendGdprProvisionBi("show");
    }
}
