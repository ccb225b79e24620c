/*
 * Shows the festival detail dialog, with a title and a live countdown for the festival that is
 * current when Start runs. It also offers buttons for the sale package, the festival room and
 * starting a game. Start captures the festival id once, and every later click and the FestivalEnd
 * listener use that captured id. The countdown label is refreshed by a one-second timer and
 * redrawn only when the whole-second value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainFestivalHalloweenDialog : FennoDorDialogBase
{
    public Text TextTitle;
    public Text TextCountdown;
    public Text TextCountdownDescription;

    private string _festivalId;
    /// <summary>
    /// Last whole-second value shown. It starts at 0, so a first reading of 0 draws no text.
    /// </summary>
    private int _countdownTime;

    void Start()
    {
        ZFestivalHelper.RecordDetailDialogOpen();
        _festivalId = ZFestivalHelper.CurrentRunningFestival;
        var festival = ZTableManager.Instance.GetFestivalByID(_festivalId);

        ZLocalizeLabel.SetText(TextTitle, festival.Title);
        UpdateCountdown();
        var scheduleCallback = GameUtils.ScheduleTimedCallback(gameObject, 1, UpdateCountdown);

        // Closes only when the festival that ended is the one this dialog opened with.
        GetEventComp().Listen<GameEvents.FestivalEnd>(evt =>
        {
            if (evt.festivalId == _festivalId)
            {
                OnClose();
            }
        });
    }

    public void OnClickSalePackage()
    {
        GetEventComp().Send(GameEvents.SalePackShowDialog.Create());
        OnClose();
    }

    /// <summary>
    /// Acts only when IsInMySweetHome reports the player's own home with a current house and room.
    /// If the player is already in the festival room, the dialog just closes. Otherwise it checks
    /// the room bundle, then either goes to the room and clears its new-room hint, or shows a
    /// downloading tip. On those paths the dialog stays open.
    /// </summary>
    public void OnClickEnterRoom()
    {
        if (string.IsNullOrEmpty(_festivalId))
            return;
        var festival = ZTableManager.Instance.GetFestivalByID(_festivalId);
        if (festival == null)
            return;
        var roomId = festival.FestivalRoomId;
        GetEventComp().Send(GameEvents.IsInMySweetHome.Create((isSelf, houseData) =>
        {
            if (!isSelf)
                return;
            var house = houseData.currentHouse;
            if (house == null)
                return;
            var room = house.currentRoom;
            if (room == null)
                return;
            if (room.id == roomId)
            {
                OnClose();
            }
            else
            {
                GetEventComp().Send(GameEvents.CheckRoomBundleIsReadyForId.Create(roomId, isReady =>
                {
                    if (isReady)
                    {
                        GetEventComp().Send(GameEvents.GoToRoomForId.Create(roomId));
                        GetEventComp().Send(GameEvents.ZGH_TryClearNewRoomHintWhenEnterRoom.Create(roomId));
                    }
                    else
                    {
                        var localTip = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_ROOM_DOWNLOADING");
                        GetEventComp().Send(GameEvents.PromptShowTip.Create(localTip));
                    }
                }));
            }
        }));
    }

    public void OnClickStartGame()
    {
        GetEventComp().Send(GameEvents.ErasePrepare.Create(Singleton<FennoDorRuntime>.Instance.UserData.GetLevel()));
        OnClose();
    }

    bool UpdateCountdown()
    {
        // The cast drops fractional seconds, so 59.9 seconds left shows as 59.
        int intValue = (int)ZFestivalHelper.CurrentRunningFestivalLeftSecs;
        if (intValue != _countdownTime)
        {
            _countdownTime = intValue;

            ZLocalizeLabel.SetText(TextCountdown, GameUtils.DurationToHMSOrDayHour(_countdownTime, "TID_CODE_WEEKLY_CH_TIME_SHOW", "TID_CODE_TIME_MORE_THAN_ONE_DAY"));
            // Places the description to the left of the countdown text, 5 units clear of it. For
            // example, x = 200 and a preferred width of 80 give x = 115.
            TextCountdownDescription.rectTransform.localPosition = new Vector3(TextCountdown.rectTransform.localPosition.x - TextCountdown.preferredWidth - 5, TextCountdown.rectTransform.localPosition.y, 0);
        }
        return false;
    }
}
