/*
 * Drives the main home screen. It listens on the shared event component for user-data, login,
 * chest, daily-task, story and home-mode events, and reacts by refreshing entry buttons or by
 * showing and hiding groups of UI elements. Visibility changes take one of two paths:
 * ZMainDialogUiElement components animated over the fixed ALL_UI_ELEMENTS list, or plain SetActive
 * on uiElementsRoots. Photo mode, view mode and the first photo reveal share the full-screen
 * blocker uiBackgroundPanelAll, which keeps taps out while clips play. Button handlers mostly push
 * a dialog or send an event, and several query state by sending an event whose callback fills in
 * locals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ZMainDialog : FennoDorDialogBase
{
    /// <summary>
    /// Clip names played on uiMenu by OnMenu, which picks one by the current _menuOpened value.
    /// </summary>
    private const string kAniMenuOpen = "UI_main_bottom_left_open";
    private const string kAniMenuClose = "UI_main_bottom_left_close";

    private const string kAniPhoto = "UI_main_photo";

    /// <summary>
    /// PlayerPrefs key that OnBeautyChanged sets once the first photo reveal has started, so the
    /// long intro plays only on the first unlock.
    /// </summary>
    private const string kLsFirstTimeToShowPhoto = "mdl.ls.first.time.to.show.photo";

    /// <summary>
    /// These clips are not bound to a single object: entering photo mode plays kPhotoClose on
    /// uiPhotoClose, and exiting plays it on uiPhotoOpen.
    /// </summary>
    private const string kPhotoOpen = "form_mid_open";
    private const string kPhotoClose = "form_mid_close";

    public GameObject uiDownMenu;
    public GameObject uiLeftMenu;
    public GameObject uiCoin;
    public GameObject uiGem;
    public GameObject uiTicket;
    public GameObject uiBeauty;
    public GameObject uiHeart;
    public GameObject uiBeginnerPack;
    public GameObject uiHome;
    public GameObject uiMatch3;
    public GameObject uiPhotoOpen;
    public GameObject uiPhotoClose;
    public GameObject uiGoHome;
    public GameObject uiChest;
    public GameObject goTicketAdd;

    /// <summary>
    /// Containers toggled with plain SetActive by the story hide/show events; they are separate
    /// from ALL_UI_ELEMENTS, which is only animated.
    /// </summary>
    public GameObject[] uiElementsRoots;

    public GameObject uiPhotoRoot;
    public GameObject uiBackgroundPanelElements;
    public GameObject uiBackgroundPanelAll;
    public GameObject uiDecorationParent;

    public GameObject uiMenu;
    public GameObject uiCenter;
    public Transform roomParentNode;
    public Image uiHouseImage;

    public GameObject goCoinFlyEnd;
    public GameObject goGemFlyEnd;
    /// <summary>
    /// Set when the openable chest is clicked. RefreshLevelChest reads it to play the close clip
    /// once the chest is no longer openable.
    /// </summary>
    private bool isChestOpen = false;

    public GameObject goLevelChest;
    public Image imgLevelChestOpen;
    public Text txtLevelChestOpen;
    public Image imgLevelChestClose;
    public Text txtLevelChestClose;
    public GameObject goLevelChestOpenable;
    public GameObject goLevelChestNotOpenable;

    public GameObject redMarkMainMenu;
    public GameObject newFeatureMarkMainMenu;

    public Animation playHintAnim;

    public Text txtFbCoinReward;
    public GameObject goFbCoinReward;
    public GameObject goFbLogin;
    public GameObject goFriends;

    public GameObject goDailyTaskButton;
    public GameObject redMarkDailyTask;

    /// <summary>
    /// Tracks which menu clip OnMenu plays next; InitUI resets it without playing any clip.
    /// </summary>
    bool _menuOpened = false;
    /// <summary>
    /// Filled in Start by PopulateAllUiElements. Every show/hide helper and GetAllUiElementsBut
    /// copy from it, so it must exist before EnterUi runs.
    /// </summary>
    private List<GameObject> ALL_UI_ELEMENTS;

    /// <summary>
    /// Looked up lazily by WorldToCanvas and cached afterwards.
    /// </summary>
    private Canvas _rootCanvas;

    public GameObject descTip;
    public Text decoName;
    public Text decoDesc;

    private GameObject _redMarkOnHomeButton;

    void Awake()
    {
        // Runs in Awake so the listeners registered in Start can toggle the red mark on the home
        // button.
        _redMarkOnHomeButton = uiHome.transform.Find("redMark").gameObject;
    }

    void Start()
    {
        // vSync is switched off so that targetFrameRate takes effect and caps the frame rate at
        // 30.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;

        // Must come before the IsInMySweetHome request, because its callback calls EnterUi, which
        // animates ALL_UI_ELEMENTS.
        PopulateAllUiElements();

        GetEventComp().Send(GameEvents.IsInMySweetHome.Create((bool isInMyHome, ZOwnedHousesData ownedHouses) =>
        {
            EnterUi(isInMyHome, ownedHouses);
        }));

        GetEventComp().Listen <GameEvents.AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility>(
            (GameEvents.AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility evt) =>
        {
            AdjustUiOnDecorationSelectPanelVisibilityChanged(evt.decorationSelectPanelVisible);
        });

        GetEventComp().Listen<UserDataProps.Level>((UserDataProps.Level evt) =>
        {
            InitUI();
        });

        GetEventComp().Listen<GameEvents.ChestStatusUpdated>((GameEvents.ChestStatusUpdated evt) =>
        {
            InitUI();
        });

        GetEventComp().Listen<GameEvents.MainAnimHintPlay>((GameEvents.MainAnimHintPlay evt) =>
        {
            PlayM3Anim();
        });

        GetEventComp().Listen<GameEvents.QueryRoomRootNode>((GameEvents.QueryRoomRootNode evt) =>
        {
            evt.callback(roomParentNode);
        });

        GetEventComp().Listen<SocialProps.IsLoggedIn>((SocialProps.IsLoggedIn evt) =>
        {
            // The reward badge shows only when the user is not logged in and has not bound the
            // account. The login and friends buttons are exclusive and follow the manager's
            // current state, not the event payload.
            goFbCoinReward.SetActive(!evt.isLoggedIn && !Singleton<FennoDorRuntime>.Instance.userData.HasBoundFb);
            goFbLogin.SetActive(!Singleton<ZSocialManagerFB>.Instance.IsLoggedIn());
            goFriends.SetActive(Singleton<ZSocialManagerFB>.Instance.IsLoggedIn());
        });

        GetEventComp().Listen<GameEvents.LoginFinished>((GameEvents.LoginFinished evt) =>
        {
            RefreshMonthlySignInEntrance();
            RefreshDailyTaskEntrance();
        });
        GetEventComp().Listen<UserDataProps.Beauty>((UserDataProps.Beauty e) =>
        {
            OnBeautyChanged();
        });
        GetEventComp().Listen<GameEvents.ZGTP_ExitPhotoMode>((GameEvents.ZGTP_ExitPhotoMode e) =>
        {
            ExitPhotoMode();
        });

        GetEventComp().Listen<GameEvents.MonthlySignInBonusClaimed>((GameEvents.MonthlySignInBonusClaimed e) =>
        {
            RefreshMonthlySignInEntrance();
        });
        GetEventComp().Listen<GameEvents.MonthlySignInDataClaimed>((GameEvents.MonthlySignInDataClaimed e) =>
        {
            RefreshMonthlySignInEntrance();
        });
        GetEventComp().Listen<GameEvents.MonthlySignInDataClaimed>((GameEvents.MonthlySignInDataClaimed e) =>
        {
            RefreshMonthlySignInEntrance();
        });
        GetEventComp().Listen<GameEvents.DailyTaskListRefreshAll>((GameEvents.DailyTaskListRefreshAll evt) =>
        {
            RefreshDailyTaskEntrance();
        });
        GetEventComp().Listen<GameEvents.DailyTaskActivityRefreshed>((GameEvents.DailyTaskActivityRefreshed evt) =>
        {
            RefreshDailyTaskEntrance();
        });
        GetEventComp().Listen<GameEvents.DailyTaskProgressAccomplished>((GameEvents.DailyTaskProgressAccomplished evt) =>
        {
            RefreshDailyTaskEntrance();
        });

        GetEventComp().Listen<GameEvents.SetAllMainDialogUiElementInvisible>((GameEvents.SetAllMainDialogUiElementInvisible e) =>
        {
            SetUiElementInvisible();
        });
        GetEventComp().Listen<GameEvents.SetAllMainDialogUiElementVisible>((GameEvents.SetAllMainDialogUiElementVisible e) =>
        {
            SetUiElementVisible();
        });

        GetEventComp().Listen<ChallengeProps.Avaiable>((ChallengeProps.Avaiable evt) =>
        {
            ZMenuButtonManager.Instance.SetVisible(ZMenuButtonManager.MenuButtonId.WEEKLY_CHALLENGE, evt.avaible);
        });

        // View mode turns on the blocker, hides every element except uiPhotoOpen and uiGoHome
        // (which are left as they are), and hides the room UIs. HomeExitViewMode reverses each
        // step.
        GetEventComp().Listen<GameEvents.HomeEnterViewMode>((GameEvents.HomeEnterViewMode e) =>
        {
            uiBackgroundPanelAll.SetActive(true);
            List<GameObject> exceptions = new List<GameObject>();
            exceptions.Add(uiPhotoOpen);
            exceptions.Add(uiGoHome);
            PlayUiAnimVisually(GetAllUiElementsBut(exceptions), false);

            GetEventComp().Send(FennoDorEventBase<GameEvents.HideAllRoomUis>.Create());
        });
        GetEventComp().Listen<GameEvents.HomeExitViewMode>((GameEvents.HomeExitViewMode e) =>
        {
            uiBackgroundPanelAll.SetActive(false);
            List<GameObject> exceptions = new List<GameObject>();
            exceptions.Add(uiPhotoOpen);
            exceptions.Add(uiGoHome);
            PlayUiAnimVisually(GetAllUiElementsBut(exceptions), true);

            GetEventComp().Send(FennoDorEventBase<GameEvents.UpdateAllRoomUis>.Create());
        });
        GetEventComp().Listen<GameEvents.ZGH_NewRoomHintChanged>((GameEvents.ZGH_NewRoomHintChanged e) =>
        {
            _redMarkOnHomeButton.SetActive(e.newRoomHint.shouldShowHintInMainDialog());
        });
        // Shares the uiBackgroundPanelAll blocker with view mode and
        // DoSomethingWithoutInterruption. Whichever of them turns it off lifts the block for all
        // of them.
        GetEventComp().Listen<GameEvents.ZGH_ProtectMainDialogFromInterrupting>(
            (GameEvents.ZGH_ProtectMainDialogFromInterrupting e) =>
        {
            uiBackgroundPanelAll.SetActive(e.protecting);
        });

        // When a story is already running as the dialog starts, the element roots are hidden at
        // once.
        GetEventComp().Send(GameEvents.HasStoryRunning.Create((bool running) =>
        {
            if (running)
            {
                SetUiElementInvisible();
            }
        }));

        CheckNewRoomHint();
    }

    void OnDestroy()
    {
        // Lets other listeners know the dialog is gone.
        GetEventComp().Send(FennoDorEventBase<GameEvents.ZGH_MainDialogDestroyed>.Create());
    }

    private void CheckNewRoomHint()
    {
        // Only the red mark on the home button depends on the hint here; OnHome reads the same
        // hint to choose a room.
        GetEventComp().Send(GameEvents.ZGH_CheckNewRoomHint.Create((FennoDorHomeLogic.NewRoomHint newRoomHint) =>
        {
            _redMarkOnHomeButton.SetActive(newRoomHint.shouldShowHintInMainDialog());
        }));
    }

    private void RefreshMonthlySignInEntrance()
    {
        // The entry needs both an online session and a level at or above the table threshold. For
        // example, with an open level of 10, a level-9 player gets no button and no notify dot
        // even with unclaimed rewards.
        bool monthlySignInUnlocked =
            !Singleton<FennoDorRuntime>.Instance.isOffline &&
            Singleton<FennoDorRuntime>.Instance.userData.GetLevel() >= FennoDorTableTools.MonthlySignInOpenLevel();
        bool hasUnclaimed = Singleton<FennoDorRuntime>.Instance.userData.monthlySignInData.HasUnclaimed();

        ZMenuButtonManager.Instance.SetVisible(ZMenuButtonManager.MenuButtonId.MONTHLY, monthlySignInUnlocked);
        // The notify dot also requires monthlySignInUnlocked, so a hidden button never carries a
        // pending notification.
        ZMenuButtonManager.Instance.SetNotify(ZMenuButtonManager.MenuButtonId.MONTHLY,
            monthlySignInUnlocked && hasUnclaimed);
    }

    private void RefreshDailyTaskEntrance()
    {
        ZDailyTaskData dailyTaskData = Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData;

        // A hint is due if either a chest or leftover activity rewards are unclaimed.
        bool shouldHint = dailyTaskData.HasChestUnclaimed() || dailyTaskData.HasLeftActivitiesUnclaimed();

        bool openable = !Singleton<FennoDorRuntime>.Instance.isOffline &&
            Singleton<FennoDorRuntime>.Instance.userData.GetLevel() >= FennoDorTableTools.DailyTaskOpenLevel();

        ZMenuButtonManager.Instance.SetVisible(ZMenuButtonManager.MenuButtonId.DAILYTASK, openable);
        // As with the monthly entry, a dot shows only when the button itself is visible.
        ZMenuButtonManager.Instance.SetNotify(ZMenuButtonManager.MenuButtonId.DAILYTASK, openable && shouldHint);
    }

    /// <summary>
    /// Snaps each element to its shown or hidden state with no animation; a null or empty list does
    /// nothing.
    /// </summary>
    private void PlayUiAnimImmediately(List<GameObject> gameObjects, bool isVisible)
    {
        if (gameObjects == null || gameObjects.Count == 0)
        {
            return;
        }

        foreach (GameObject go in gameObjects)
        {
            PlayUiElementAnimImmediately(go, isVisible);
        }
    }

    /// <summary>
    /// Starts the animated transition on every element, then sends one completion event after a
    /// single delay rather than one per element.
    /// </summary>
    private void PlayUiAnimVisually(List<GameObject> gameObjects, bool isVisible)
    {
        if (gameObjects == null || gameObjects.Count == 0)
        {
            return;
        }

        foreach (GameObject go in gameObjects)
        {
            PlayUiElementAnimVisually(go, isVisible);
        }

        // The delay is taken from the first element that has a ZMainDialogUiElement, on the basis
        // that all elements share a duration. If none has the component, no completion event is
        // sent.
        ZMainDialogUiElement ele = null;
        foreach (GameObject go in gameObjects)
        {
            ele = go.GetComponent<ZMainDialogUiElement>();
            if (ele != null)
            {
                break;
            }
        }
        if (ele == null)
        {
            return;
        }

        float duration = ele.duration;
        this.Delay(duration, () =>
        {
            GetEventComp().Send(GameEvents.ZGH_AllMainDialogUiElementAnimationCompleted.Create(isVisible));
        });
    }

    /// <summary>
    /// Null objects and objects without the component are ignored, so the photo buttons can be
    /// passed in freely.
    /// </summary>
    private void PlayUiElementAnimImmediately(GameObject go, bool isVisible)
    {
        if (go == null)
        {
            return;
        }

        ZMainDialogUiElement uiEle = go.GetComponent<ZMainDialogUiElement>();
        if (uiEle != null)
        {
            uiEle.actImmediately(isVisible);
        }
    }

    private void PlayUiElementAnimVisually(GameObject go, bool isVisible)
    {
        ZMainDialogUiElement uiEle = go.GetComponent<ZMainDialogUiElement>();
        if (uiEle != null)
        {
            uiEle.actVisually(isVisible);
        }
    }

    public void OnPhotoOpen()
    {
        // The button named "open" only asks another dialog to show; the actual photo-mode switch
        // is OnPhotoClose.
        GetEventComp().Send(FennoDorEventBase<GameEvents.ZGTP_ShowMainRoomPhotoDialog>.Create());
    }

    public void OnPhotoClose()
    {
        EnterPhotoMode();
    }

    void PlayM3Anim()
    {
        // StopAll restarts the hint clip from the beginning even if it is already playing.
        playHintAnim.Play(PlayMode.StopAll);
    }

    void InitUI()
    {
        // Resetting the flag means the next OnMenu plays the open clip, whatever state the menu
        // animation was last left in.
        _menuOpened = false;

        if (uiHouseImage != null)
        {
            // The avatar sprite is reloaded synchronously from the current house entry each time
            // the level or chest status changes.
            ZTableHouse.Entry houseEntry = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.entry;
            if (houseEntry != null)
            {
                uiHouseImage.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(houseEntry.Avatar);
            }
        }

        RefreshLevelChest();

        ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
        // The ticket "add" button shows only while the challenge is OPEN, which matches the branch
        // in OnTicket.
        bool ticketShowState = userData.challengeData.state == ZUserChallengeData.State.OPEN;
        goTicketAdd.SetActive(ticketShowState);

        // The reward label reads FbGemReward from the first game-config entry only.
        txtFbCoinReward.text = "+" + ZTableManager.Instance.GetGameConfig().entries[0].FbGemReward.ToString();
        goFbCoinReward.SetActive(!userData.HasBoundFb);
        goFbLogin.SetActive(!Singleton<ZSocialManagerFB>.Instance.IsLoggedIn());
        goFriends.SetActive(Singleton<ZSocialManagerFB>.Instance.IsLoggedIn());

        redMarkMainMenu.SetActive(ZMenuButtonManager.Instance.menuNotify);
        // The manager gets references to the menu red dot and new-feature mark so it can update
        // them itself later.
        ZMenuButtonManager.Instance.SetNewFeatureObj(newFeatureMarkMainMenu);
        ZMenuButtonManager.Instance.mainMenuRedPoint = redMarkMainMenu;

        RefreshMonthlySignInEntrance();
        RefreshDailyTaskEntrance();
    }

    private void RefreshLevelChest()
    {
        // The match-3 level count is needed only for the -2 case below.
        int m3Levels = ZTableManager.Instance.GetM3Level().entries.Count;

        ZChestLogic logic = Singleton<FennoDorRuntime>.Instance.GetLogic<ZChestLogic>();
        if (!logic.IsLevelChestUnlocked())
        {
            goLevelChest.SetActive(false);
            return;
        }
        goLevelChest.SetActive(true);

        int levelToOpenCurrentChest = logic.LevelToOpenCurrentLevelChest();
        // LevelToOpenCurrentLevelChest returns -1 when the current chest can be opened now.
        bool openable = levelToOpenCurrentChest == -1;
        int chestId = logic.CurrentLevelChestId;

        goLevelChestOpenable.SetActive(openable);
        goLevelChestNotOpenable.SetActive(!openable);

        if (openable && !isChestOpen)
        {
            // The PlayerPrefs value stores the id of the last chest whose open clip has played, so
            // each chest id animates once. Reopening the dialog with the same openable chest skips
            // the clip.
            int lastShowChestId = PlayerPrefs.GetInt("player_first_time_chest_openable", 0);
            if (lastShowChestId != chestId)
            {
                this.PlayObjectAnimation(goLevelChestOpenable, "Main_chest_open");
                PlayerPrefs.SetInt("player_first_time_chest_openable", chestId);
            }
        }

        // Reached after OnOpenableChestClicked set isChestOpen and the chest logic moved on to a
        // chest that is not yet openable.
        if (!openable && isChestOpen)
        {
            this.PlayObjectAnimation(goLevelChest, "UI_main_chest_close");
            isChestOpen = false;
        }

        // A value of -2 is replaced by a level beyond the table. For example, with 50 match-3
        // levels the label shows a target of 60.
        if (levelToOpenCurrentChest == -2)
        {
            levelToOpenCurrentChest = m3Levels + 10;    // a dirty make to show chest to be more valuable!!!
        }
        Debug.Log("set txtLevelChestClose " + levelToOpenCurrentChest);
        txtLevelChestClose.SetText("TID_CODE_LEVEL_CHEST_TARGET", levelToOpenCurrentChest);
    }

    public void OnMatch3()
    {
        // Starts the match-3 flow at the player's current level. The not-openable chest dialog
        // reuses the same send as its done action.
        GetEventComp().Send(GameEvents.ErasePrepare.Create(Singleton<FennoDorRuntime>.Instance.userData.GetLevel()));
    }

    public void OnMenu()
    {
        // The clip is chosen before the flag flips: the first click plays the open clip and sets
        // _menuOpened to true.
        this.PlayObjectAnimation(uiMenu, _menuOpened ? kAniMenuClose : kAniMenuOpen);
        _menuOpened = !_menuOpened;
        if (_menuOpened)
        {
            // Clearing the menu's notification state happens only on opening, not on closing.
            ZMenuButtonManager.Instance.ClearMenuState();
        }
    }

    public void OnTicket()
    {
        if (Singleton<FennoDorRuntime>.Instance.userData.challengeData.state == ZUserChallengeData.State.OPEN)
        {
            // The cast result is used without a null check, so the "Main_Get_Coin_Dialog" prefab
            // must carry a ZMainGetCoinDialog.
            ZMainGetCoinDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Get_Coin_Dialog") as ZMainGetCoinDialog;
            dialog.Init(false);
        }
        else
        {
            GameUtils.Prompt("TID_UI_TICKET_HOW_TO_GET");
        }
    }

    public void OnGem()
    {
        ZMainShopDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Shop_Dialog") as ZMainShopDialog;
        dialog.SetSlot("iap_shop");
    }

    public void OnCoin()
    {
        Singleton<ZUIManager>.Instance.PushDialog("Main_Get_Coin_Dialog");
    }

    public void OnDailyTask()
    {
        ZMainDailyQuestDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Daily_Quest_Dialog") as ZMainDailyQuestDialog;
        dialog.Init();
    }

    public void OnMonthlySignIn()
    {
        ZMainMonthlySignInDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Monthly_Login_Dialog") as ZMainMonthlySignInDialog;
        dialog.Init();
    }

    // when chest is openable.
    public void OnOpenableChestClicked()
    {
        if (goLevelChest != null)
        {
            // Stop followed by Play restarts the click particles even if a burst is still running.
            ParticleSystem particle = goLevelChest.transform.Find("fx_click").GetComponent<ParticleSystem>();
            if (particle != null)
            {
                particle.Stop();
                particle.Play();
            }
        }

        ZMainChestOpenDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Chest_Open_Dialog") as ZMainChestOpenDialog;
        ZChestLogic logic = Singleton<FennoDorRuntime>.Instance.GetLogic<ZChestLogic>();
        // The chest dialog opens for the current level chest, and isChestOpen is raised so that a
        // later RefreshLevelChest plays the close clip.
        dialog.Init(ZChestType.LEVEL, logic.CurrentLevelChestId);
        isChestOpen = true;
    }

    public void OnNotOpenableChestClicked()
    {
        ZChestLogic logic = Singleton<FennoDorRuntime>.Instance.GetLogic<ZChestLogic>();
        // The remaining level count is formatted into the cheer message.
        int levelsToOpen = logic.LevelToOpenCurrentLevelChest();

        ZCommonMessageImageDialog dialog = ZCommonMessageImageDialog.Show();
        dialog.SetImage("Icon/common/pic_go_m3");
        dialog.SetTitle(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_LEVEL_CHEST"));
        dialog.SetDesc(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_CHEER_LEVEL_UP", levelsToOpen));
        dialog.SetButtonText(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_GO"));
        dialog.SetDoneAction(delegate
        {
            GetEventComp().Send(GameEvents.ErasePrepare.Create(Singleton<FennoDorRuntime>.Instance.userData.GetLevel()));
        });
    }

    public void OnHome()
    {
        // All three locals are filled by the synchronous effect of the event callbacks. If a
        // callback does not run before Send returns, roomId stays -1 and ownedHouses stays null.
        int roomId = -1;
        bool isInMyHome = false;
        ZOwnedHousesData ownedHouses = null;
        GetEventComp().Send(GameEvents.IsInMySweetHome.Create((bool isInMySweetHome, ZOwnedHousesData onwedHousesData) =>
        {
            isInMyHome = isInMySweetHome;
            ownedHouses = onwedHousesData;
        }));
        if (isInMyHome)
        {
            GetEventComp().Send(GameEvents.ZGH_CheckNewRoomHint.Create((FennoDorHomeLogic.NewRoomHint newRoomHint) =>
            {
                // When any new-room hint is pending, the room it points to opens instead of the
                // current one.
                if (newRoomHint.shouldShowHintInMainDialog() || newRoomHint.shouldShowHintInRoomListDialog())
                {
                    roomId = newRoomHint.getNewRoomIdInRoomListDialog();
                }
                else
                {
                    roomId = ownedHouses.currentHouse.currentRoom.id;
                }
            }));
        }
        else
        {
            // Outside the player's own home, the current room of the houses passed back by the
            // callback is used.
            roomId = ownedHouses.currentHouse.currentRoom.id;
        }
        GetEventComp().Send(GameEvents.ZGH_EnterMainRoomChapterDialog.Create(roomId, false));
    }

    /// <summary>
    /// Converts a world point to an offset from the canvas's bottom-left corner.
    /// </summary>
    public Vector2 WorldToCanvas(Vector3 pos)
    {
        if (_rootCanvas == null)
        {
            _rootCanvas = GetComponentInParent<Canvas>();
        }

        Vector2 pt = Camera.main.WorldToViewportPoint(pos);
        // The viewport x is nudged 0.2 toward the centre side. For example, x 0.9 becomes 0.7, and
        // x 0.5 becomes 0.7; on a 1080-wide canvas that gives 756.
        float globalX = pt.x >= 0.8f ? -0.2f : 0.2f;
        pt.x += globalX;

        RectTransform rootTrans = _rootCanvas.GetComponent<RectTransform>();
        return new Vector2(
            pt.x * rootTrans.rect.width,
            pt.y * rootTrans.rect.height
        );
    }

    void ShowDesc(bool needShow, Vector3 pos, string name, string desc)
    {
        Vector2 vec = WorldToCanvas(pos);
        // Both anchors are set to zero so the anchoredPosition from WorldToCanvas is measured from
        // the bottom-left corner, matching how the point was scaled.
        descTip.GetComponent<RectTransform>().anchoredPosition = vec;
        descTip.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        descTip.GetComponent<RectTransform>().anchorMax = Vector2.zero;
        descTip.SetActive(needShow);

        decoName.SetText(name);
        decoDesc.SetText(desc);
    }

    public ZRoomView SetRoom(ZRoomData roomData)
    {
        // The ticket counter shows only for rooms whose entry type is "event".
        uiTicket.SetActive(roomData.entry.Type == "event");

        ZRoomView roomView = ZRoomView.LoadRoomView(roomData);
        // The old room is cleared only when the new view loaded. A null result leaves the previous
        // room in place and is returned to the caller.
        if (roomView != null)
        {
            GameUtils.RemoveAllChildren(roomParentNode);
            roomView.transform.SetParent(roomParentNode, false);
        }

        return roomView;
    }

    public void OnSetting()
    {
        GetEventComp().Send(FennoDorEventBase<GameEvents.ShowSettingDialog>.Create());
    }

    public void On7Days()
    {
        GetEventComp().Send(FennoDorEventBase<GameEvents.SevenShowDialog>.Create());
    }

    public void OnChallenge()
    {
        GetEventComp().Send(GameEvents.ChallengeShowDialog.Create(ZChallengeChangePositionReason.INIT, true));
    }

    public void OnFacebook()
    {
        GetEventComp().Send(GameEvents.SocialManualLogin.Create(GameEvents.SocialManualLogin.FromWhere.main));
    }

    public void OnFriends()
    {
        GetEventComp().Send(FennoDorEventBase<GameEvents.ShowFriendsDialog>.Create());
    }

    public void OnMail()
    {
        GetEventComp().Send(FennoDorEventBase<GameEvents.MailShowDialog>.Create());
    }

    public void OnPanelElement()
    {
        bool isInMySweetHome = false;
        // Photo mode is left only while in the player's own home; the isInMySweetHome local relies
        // on the callback running during Send.
        GetEventComp().Send(GameEvents.IsInMySweetHome.Create((bool isInMyHome, ZOwnedHousesData ownedHouse) =>
        {
            isInMySweetHome = isInMyHome;
        }));
        if (!isInMySweetHome)
        {
            return;
        }

        ExitPhotoMode();

        GetEventComp().Send(GameEvents.PlaySound.Create("ui_camera_close"));
    }

    public void OnGoHome()
    {
        GetEventComp().Send(FennoDorEventBase<GameEvents.GoBackToMySweetHome>.Create());
    }

    // ================================= animation ========================================
    private void EnterPhotoMode()
    {
        // Turns on the elements panel blocker and hides every element except the two photo
        // buttons.
        uiBackgroundPanelElements.SetActive(true);
        GetEventComp().Send(FennoDorEventBase<GameEvents.ZGH_EnterPhotoMode>.Create());

        List<GameObject> exceptions = new List<GameObject>();
        exceptions.Add(uiPhotoClose);
        exceptions.Add(uiPhotoOpen);
        PlayUiAnimVisually(GetAllUiElementsBut(exceptions), false);
        // uiPhotoOpen is made shown but scaled to zero, so it stays invisible until its clip
        // scales it up.
        PlayUiElementAnimImmediately(uiPhotoOpen, true);
        //+++ replace photo open with close
        uiPhotoOpen.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        PlayEnterPhotoModeAnim(delegate ()
        {
            // When the swap finishes, the entry button is hidden and its scale is put back to 1 so
            // later show animations start from full size.
            PlayUiElementAnimImmediately(uiPhotoClose, false);
            uiPhotoClose.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        });

        GetEventComp().Send(FennoDorEventBase<GameEvents.HideAllRoomUis>.Create());

        // The FTUE request is sent on every entry; whether it shows only the first time is decided
        // by its listener.
        GetEventComp().Send(FennoDorEventBase<GameEvents.ZGTP_ShowFtueWhenFirstEnterPhotoMode>.Create());
    }

    private void ExitPhotoMode()
    {
        uiBackgroundPanelElements.SetActive(false);

        List<GameObject> exceptions = new List<GameObject>();
        exceptions.Add(uiPhotoClose);
        exceptions.Add(uiPhotoOpen);
        // uiGoHome is also excluded here, so leaving photo mode does not bring back the
        // friend-mode button.
        exceptions.Add(uiGoHome);
        PlayUiAnimVisually(GetAllUiElementsBut(exceptions), true);
        PlayUiElementAnimImmediately(uiPhotoClose, true);
        //+++ replace photo close with open
        uiPhotoClose.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        PlayExitPhotoModeAnim(delegate ()
        {
            PlayUiElementAnimImmediately(uiPhotoOpen, false);
            uiPhotoOpen.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            // ZGH_ExitPhotoMode is sent only after the button swap animation has completed, unlike
            // the room-UI update below, which is sent at once.
            GetEventComp().Send(FennoDorEventBase<GameEvents.ZGH_ExitPhotoMode>.Create());
        });

        GetEventComp().Send(FennoDorEventBase<GameEvents.UpdateAllRoomUis>.Create());
    }

    private void EnterUi(bool isInMyHome, ZOwnedHousesData ownedHouses)
    {
        InitUI();

        // In the player's own home, everything is snapped hidden first so the visual show always
        // starts from the hidden state. The photo buttons and go-home button are left hidden.
        if (isInMyHome)
        {
            PlayUiAnimImmediately(ALL_UI_ELEMENTS, false);
            List<GameObject> exceptions = new List<GameObject>();
            exceptions.Add(uiPhotoClose);
            exceptions.Add(uiPhotoOpen);
            exceptions.Add(uiGoHome);
            PlayUiAnimVisually(GetAllUiElementsBut(exceptions), true);
        }
        else
        {
            EnterFriendMode();
        }
    }

    private void EnterFriendMode()
    {
        // Friend mode shows only the home, beauty and go-home elements and turns on the elements
        // panel.
        PlayUiAnimImmediately(ALL_UI_ELEMENTS, false);
        List<GameObject> toShow = new List<GameObject>();
        toShow.Add(uiHome);
        toShow.Add(uiBeauty);
        toShow.Add(uiGoHome);
        PlayUiAnimVisually(toShow, true);

        uiBackgroundPanelElements.SetActive(true);
    }

    private void PopulateAllUiElements()
    {
        // The list order has no effect; it only defines which objects the show/hide helpers can
        // touch.
        ALL_UI_ELEMENTS = new List<GameObject>(){uiDownMenu, uiLeftMenu, uiCoin, uiGem, uiTicket, uiBeauty, uiHeart,
            uiBeginnerPack, uiHome, uiMatch3, uiPhotoOpen, uiPhotoClose, uiGoHome, uiChest};
    }

    private List<GameObject> GetAllUiElementsBut(List<GameObject> exceptions)
    {
        // Works on a copy so ALL_UI_ELEMENTS is never changed. Exceptions that are not in the list
        // are ignored.
        List<GameObject> result = new List<GameObject>(ALL_UI_ELEMENTS);
        foreach (GameObject go in exceptions)
        {
            result.Remove(go);
        }
        return result;
    }

    private void PlayEnterPhotoModeAnim(System.Action callback)
    {
        // The clips are chained through completion callbacks: uiPhotoClose plays its close clip,
        // then uiPhotoOpen plays its open clip, then the caller's callback runs.
        System.Action doSomething = delegate ()
        {
            this.PlayObjectAnimation(uiPhotoClose, kPhotoClose, delegate ()
            {
                this.PlayObjectAnimation(uiPhotoOpen, kPhotoOpen, delegate ()
                {
                    // The callback variable is captured rather than copied, so this call sees the
                    // wrapped version that DoSomethingWithoutInterruption assigns through ref.
                    callback();
                });
            });
        };

        // prevent animation interrupted by user.
        DoSomethingWithoutInterruption(doSomething, ref callback);
    }

    private void PlayExitPhotoModeAnim(System.Action callback)
    {
        System.Action doSomething = delegate ()
        {
            // The mirror of the enter chain: uiPhotoOpen plays the close clip first, then
            // uiPhotoClose plays the open clip.
            this.PlayObjectAnimation(uiPhotoOpen, kPhotoClose, delegate ()
            {
                this.PlayObjectAnimation(uiPhotoClose, kPhotoOpen, delegate ()
                {
                    callback();
                });
            });
        };

        DoSomethingWithoutInterruption(doSomething, ref callback);
    }

    /// <summary>
    /// Raises the full-screen blocker, runs the action, then rewrites the caller's callback through
    /// ref so it lowers the blocker before running the original. The rewrite only affects calls
    /// made after this method returns.
    /// </summary>
    private void DoSomethingWithoutInterruption(System.Action doSomething, ref System.Action somethingDone)
    {
        uiBackgroundPanelAll.SetActive(true);
        if (doSomething != null)
        {
            doSomething();
        }

        // The old delegate is copied first; otherwise the new delegate would call itself through
        // the ref variable.
        System.Action copyOfSomethingDone = somethingDone;
        somethingDone = delegate
        {
            uiBackgroundPanelAll.SetActive(false);
            if (copyOfSomethingDone != null)
            {
                copyOfSomethingDone();
            }
        };
    }
    // ================================= animation ========================================

    private void OnBeautyChanged()
    {
        // beautyValue stays -1 unless the callback reports the player's own home, which keeps the
        // photo button locked in friends' homes for any threshold above -1.
        int beautyValue = -1;
        GetEventComp().Send(GameEvents.IsInMySweetHome.Create((bool isInMyHome, ZOwnedHousesData ownedHouses) =>
        {
            if (isInMyHome)
            {
                beautyValue = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.beautyValue;
            }
        }));
        bool unlocked = beautyValue >= Singleton<FennoDorRuntime>.Instance.GameConfig.HideUiUnlockFurGroup;
        if (unlocked)
        {
            PlayUiElementAnimVisually(uiPhotoClose, unlocked);
            // Once the first reveal has happened, the button just animates in and the show-up
            // event follows after the element's duration.
            if (PlayerPrefs.HasKey(kLsFirstTimeToShowPhoto))
            {
                this.Delay(uiPhotoClose.GetComponent<ZMainDialogUiElement>().duration, delegate ()
                {
                    GetEventComp().Send(FennoDorEventBase<GameEvents.PhotoCloseButtonShowUp>.Create());
                });
            }
            else
            {
                System.Action callback = delegate ()
                {
                    GetEventComp().Send(FennoDorEventBase<GameEvents.PhotoCloseButtonShowUp>.Create());
                };

                System.Action doSomething = delegate ()
                {
                    // The first reveal plays the photo-root intro behind the blocker. After the
                    // intro and one element duration, it sends the show-up event, readies
                    // uiPhotoOpen hidden at full scale, and turns off the "add" and "light"
                    // children.
                    this.PlayObjectAnimation(uiPhotoRoot, kAniPhoto, delegate ()
                    {
                        this.Delay(uiPhotoClose.GetComponent<ZMainDialogUiElement>().duration, delegate ()
                        {
                            callback();
                            PlayUiElementAnimImmediately(uiPhotoOpen, false);
                            uiPhotoOpen.SetActive(true);
                            uiPhotoOpen.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            uiPhotoRoot.transform.Find("add").gameObject.SetActive(false);
                            uiPhotoRoot.transform.Find("light").gameObject.SetActive(false);
                        });
                    });
                    // The flag is written as soon as the intro starts, not when it ends, so an
                    // interrupted reveal is not replayed.
                    PlayerPrefs.SetInt(kLsFirstTimeToShowPhoto, 1);
                };

                DoSomethingWithoutInterruption(doSomething, ref callback);
            }
        }
    }

    /// <summary>
    /// Returns 0 when there is no current house or room, which stays below any positive unlock
    /// threshold.
    /// </summary>
    private int GetCurrenRoomBeauty()
    {
        ZOwnedHousesData ownedHouses = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses;
        ZHouseData currentHouse = ownedHouses.currentHouse;
        if (currentHouse == null)
        {
            return 0;
        }
        
        ZRoomData currentRoom = currentHouse.currentRoom;
        if (currentRoom == null)
        {
            return 0;
        }

        return currentRoom.beautyValue;
    }

    private void AdjustUiOnDecorationSelectPanelVisibilityChanged(bool decorationSelectPanelVisible)
    {
        // These elements keep their own visibility rules and are never shown or hidden by the
        // decoration panel.
        List<GameObject> ownLogicExceptions = new List<GameObject>() { uiCoin, uiGem, uiTicket, uiBeauty,
                                                   uiGoHome, uiPhotoOpen };
        bool unlocked = GetCurrenRoomBeauty() >= Singleton<FennoDorRuntime>.Instance.GameConfig.HideUiUnlockFurGroup;
        // While locked, uiPhotoClose is also excluded so that hiding the panel does not show the
        // photo button early.
        if (!unlocked)
        {
            ownLogicExceptions.Add(uiPhotoClose);
        }
        PlayUiAnimVisually(GetAllUiElementsBut(ownLogicExceptions), !decorationSelectPanelVisible);

        if (decorationSelectPanelVisible)
        {
            GetEventComp().Send(FennoDorEventBase<GameEvents.HideAllRoomUis>.Create());
        }
        else
        {
            // Room UIs return only if a story has not hidden the UI elements.
            GetEventComp().Send(GameEvents.IsUIElementsHiddenByStory.Create((bool hidden) =>
            {
                if (!hidden)
                {
                    GetEventComp().Send(FennoDorEventBase<GameEvents.UpdateAllRoomUis>.Create());
                }
            }));
        }
    }

    private void SetUiElementInvisible()
    {
        // This path bypasses the element animations and switches the root containers directly; it
        // is used for story hide/show.
        foreach (GameObject go in uiElementsRoots)
        {
            go.SetActive(false);
        }

        GetEventComp().Send(FennoDorEventBase<GameEvents.HideAllRoomUis>.Create());
    }

    private void SetUiElementVisible()
    {
        // Re-activates each root container; the element animation state underneath is left
        // untouched.
        foreach (GameObject go in uiElementsRoots)
        {
            go.SetActive(true);
        }

        GetEventComp().Send(FennoDorEventBase<GameEvents.UpdateAllRoomUis>.Create());
    }

    public void OnQuit()
    {
        // Quitting goes through an event so its listener can ask for confirmation or refuse.
        GetEventComp().Send(FennoDorEventBase<GameEvents.GameAskForQuit>.Create());
    }

    // The home screen is the bottom of the stack: the back key asks to quit instead of closing it.
    public override void OnBackKey()
    {
        OnQuit();
    }
}
