/*
 * Drives the main-screen festival room shortcut: an enter-room button, a download indicator, and a
 * display entry. RefreshFestivalShortcutUi hides all three and shows nothing unless the player is
 * at home and outside the running festival's room. While a festival is active and its shortcut is
 * allowed, it shows the room button, checks the room bundle, then shows either download progress
 * or, with time left, the display entry. The two click handlers move between the player's room and
 * the festival room. PlayerPrefs key "EnterFesivalRoomId" stores the room to return to, with -1
 * meaning none stored.
 */
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;
public class ZMainFestivalShortcutUI : ZComponentBase
{
    //节日商店
    public GameObject festivalRoomGo;

    //通用节日商店
    public GameObject festivalDisplayGo;
    public GameObject festivalDownloadGo;
    public Image festivalDownloadProgress;
    
    public Text festivalDesc;

    private bool _isFestivalRoomDownload;

    /// <summary>
    /// Progress tracker added at Start to the download Image. Its callback re-runs the refresh once
    /// the room bundle is ready.
    /// </summary>
    private ZRoomBaseBundleProgress bundleProgress;

    void Start()
    {
        bundleProgress = festivalDownloadProgress.gameObject.AddComponent<ZRoomBaseBundleProgress>();
        var eventComp = GetEventComp();

        eventComp.Listen<FestivalStateUpdated>(e =>
        {
            if (e.state == ZFestivalState.Running)
            {
                RefreshFestivalShortcutUi();
            }
        });

        eventComp.Listen<FestivalEnd>(e =>
        {
            RefreshFestivalShortcutUi();
        });

        eventComp.Listen<FestivalStart>(e =>
        {
            RefreshFestivalShortcutUi();
        });

        eventComp.Listen<StoryEnd>(e =>
        {
            // The refresh after a story ends runs through a 0.1 s timed callback rather than
            // directly; the callback returns true.
            ZTimerManager.ScheduleTimedCallback(gameObject, 0.1f, () =>
            {
                RefreshFestivalShortcutUi();
                return true;
            });
        });

        RefreshFestivalShortcutUi();
    }

    public void OnFestivalRoomToMainRoom()
    {
        Debug.Log("OnFestivalRoomToMainRoom");
        // -1 means no return room was stored, so the player's current room is used instead.
        int fesivalRoomId = PlayerPrefs.GetInt("EnterFesivalRoomId", -1);
        ZOwnedHousesData playerhouse = Singleton<FennoDorRuntime>.Instance.UserData.ownedHouses;
        if (playerhouse != null)
        {
            if (fesivalRoomId == -1)
            {
                if (playerhouse.currentHouse != null && playerhouse.currentHouse.currentRoom != null)
                {
                    fesivalRoomId = playerhouse.currentHouse.currentRoom.id;
                }
            }

            if (fesivalRoomId != -1)
            {
                var room = ZTableManager.Instance.GetRoomByID(fesivalRoomId);
                if (room != null)
                {
                    // Clears the stored return room before moving, so a later exit does not reuse
                    // it.
                    PlayerPrefs.SetInt("EnterFesivalRoomId", -1);
                    var eventComp = GetEventComp();
                    eventComp.Send(FennoDorEvent.Create<GoToRoomForId>(room.Id));
                }
            }
        }
    }

    public void OnMainRoomToFesivalRoom()
    {
        Debug.Log("OnMainRoomToFesivalRoom");
        // While the festival room bundle is downloading, only a tip is shown.
        if (_isFestivalRoomDownload)
        {
            var eventComp = GetEventComp();
            eventComp.Send(PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_ROOM_DOWNLOADING")));
            return;
        }

        ZOwnedHousesData playerhouse = Singleton<FennoDorRuntime>.Instance.UserData.ownedHouses;
        if (playerhouse != null && playerhouse.currentHouse!=null && playerhouse.currentHouse.currentRoom != null)
        {
            int activityRoomId = ZFestivalHelper.GetRoomIdForFestivalId(ZFestivalHelper.CurrentRunningFestival);
            if (activityRoomId != 0)
            {
                var room = ZTableManager.Instance.GetRoomByID(activityRoomId);
                if (room != null)
                {
                    // Remembers the room being left so OnFestivalRoomToMainRoom can bring the
                    // player back to it.
                    PlayerPrefs.SetInt("EnterFesivalRoomId", playerhouse.currentHouse.currentRoom.id);
                    var eventComp = GetEventComp();
                    eventComp.Send(FennoDorEvent.Create<GoToRoomForId>(room.Id));
                    eventComp.Send(FennoDorEvent.Create<ZGH_TryClearNewRoomHintWhenEnterRoom>(room.Id));
                }
            }
        } 
    }

    private void RefreshFestivalShortcutUi()
    {
        festivalRoomGo.SetActive(false);
        festivalDisplayGo.SetActive(false);
        festivalDownloadGo.SetActive(false);
        
        bool isInMySweetHome = false;
        ZOwnedHousesData ownedHouses = null;

        var eventComp = GetEventComp();
        // The two locals are set by the callback. If it has not run by the next line,
        // isInMySweetHome stays false and the method returns with everything hidden.
        eventComp.Send(FennoDorEvent.Create<IsInMySweetHome>((isInMyHome, ownedHouse) =>
        {
            isInMySweetHome = isInMyHome;
            ownedHouses = ownedHouse;
        }));

        bool inRoom = ownedHouses != null && ownedHouses.currentHouse != null && ownedHouses.currentHouse.currentRoom != null;
        if (!isInMySweetHome)
            return;

        if (inRoom)
        {
            int curRoomId = ownedHouses.currentHouse.currentRoom.id;
            string festivalId = ZFestivalHelper.GetFestivalIdForRoomId(curRoomId);
            // Already in the running festival's own room, so no shortcut is shown.
            if (!string.IsNullOrEmpty(festivalId) && ZFestivalHelper.CurrentRunningFestival == festivalId) //当前房间是节日房
                return;
        }

        if (ZFestivalHelper.FestivalActive)
        {
            if (!ZFestivalHelper.ShouldShowFestivalRoomShortcut())
                return;

            festivalRoomGo.SetActive(true);
            string currentFestivalId = ZFestivalHelper.CurrentRunningFestival;
            ZTableFestival.Entry festivalInfo = ZTableManager.Instance.GetFestivalByID(currentFestivalId);
            if(festivalInfo != null)
            {
                ZLocalizeLabel.SetText(festivalDesc, festivalInfo.RoomButtonName);

                //进入活动房按钮的下载机制
                if (!_isFestivalRoomDownload)
                {
                    // _isFestivalRoomDownload is true when the callback reports the room bundle as
                    // not ready.
                    eventComp.Send(FennoDorEvent.Create<CheckRoomBundleIsReadyForId>(festivalInfo.FestivalRoomId, (isReady) =>
                    {
                        _isFestivalRoomDownload = !isReady;
                    }));

                    // bundleProgress.Init reports readiness through the callback before it
                    // returns. A ready result clears the flag and refreshes again. Otherwise the
                    // download indicator stays up until a later Done update reports ready.
                    if (_isFestivalRoomDownload && !bundleProgress.IsReady())
                    {
                        festivalDownloadGo.SetActive(true);
                        festivalDownloadProgress.fillAmount = 0;
                        bundleProgress.Init(festivalInfo.FestivalRoomId, isDone =>
                        {
                            if (isDone)
                            {
                                _isFestivalRoomDownload = false;
                                RefreshFestivalShortcutUi();
                            }
                        });
                        return;
                    }
                }
                else
                {
                    // A download already flagged by an earlier refresh keeps the indicator visible
                    // and skips the display entry.
                    festivalDownloadGo.SetActive(true);
                    return;
                }

                //这里应该是活动房bundle的下载完成了。此时就要判断是否过了入口展示时间（活动开始时间），才应该让节日商城入口可直接点击
                if (ZFestivalHelper.CurrentRunningFestivalLeftSecs > 0)
                {
                    festivalDisplayGo.SetActive(true);
                }
            }
        }

    }

}
