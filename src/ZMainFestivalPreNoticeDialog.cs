/*
 * Festival pre-notice dialog. Start takes the most recent festival id that needs resources and
 * loads its image and description from the festival table. It shows the room entry when the
 * festival has a room and the sale entry when it has a sale package, then refreshes the start
 * countdown every second. Clicking the room entry opens the description dialog with the room's
 * icon at index 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainFestivalPreNoticeDialog : FennoDorDialogBase
{
    public Text TextCountdown;
    public Text TextDescription;
    public Image ImagePreNotice;
    public ZMainFestivalPreNoticeActivity RoomActivity;
    public ZMainFestivalPreNoticeActivity SaleActivity;

    private string _festivalId;
    /// <summary>
    /// Last whole-second countdown written to the label. Because it starts at 0, a first countdown
    /// of 0 leaves the label unchanged.
    /// </summary>
    private int _countdownTime;

    private void Start()
    {
        _festivalId = ZFestivalHelper.GetRecentFestivalIdThatNeedResource();
        // With no id or no table entry the dialog keeps its default content and no countdown is
        // scheduled.
        if (string.IsNullOrEmpty(_festivalId))
        {
            return;
        }

        var festivalEntry = ZTableManager.Instance.GetFestivalByID(_festivalId);

        if (festivalEntry == null)
        {
            return;
        }

        ImagePreNotice.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(festivalEntry.PreNoticeRes);
        ZLocalizeLabel.SetText(TextDescription, festivalEntry.PreNoticeDesc);

        if (ZFestivalHelper.GetRoomIdForFestivalId(_festivalId) != 0)
        {
            RoomActivity.gameObject.SetActive(true);
        }
        else
        {
            RoomActivity.gameObject.SetActive(false);
        }

        if (festivalEntry.SalePackageId != 0)
        {
            var salePackage = ZTableManager.Instance.GetSalePackageByID(festivalEntry.SalePackageId);
            SaleActivity.gameObject.SetActive(true);

            SaleActivity.SetActivityImage(salePackage.Icon);
        }
		else
        {
            SaleActivity.gameObject.SetActive(false);
        }

        // Filled once directly so the text is set before the first one-second tick.
        UpdateCountdown();
        GameUtils.ScheduleTimedCallback(gameObject, 1, UpdateCountdown);
    }

    public void OnClickSaleActivity()
    {
        //弹出优惠包的倒计时窗
        ZMainFestivalPreNoticeDescDialog dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Festival_Pre_Notice_Package_Dialog") as ZMainFestivalPreNoticeDescDialog;
    }

    public void OnClickRoomActivity()
    {
        ZMainFestivalPreNoticeDescDialog dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Festival_Pre_Notice_Room_Dialog") as ZMainFestivalPreNoticeDescDialog;
        // A null result means the pushed dialog is not a ZMainFestivalPreNoticeDescDialog, so
        // there is nothing to fill.
        if (dialog == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(_festivalId))
        {
            return;
        }

        var festivalEntry = ZTableManager.Instance.GetFestivalByID(_festivalId);
        var roomEntry  = ZTableManager.Instance.GetRoomByID(festivalEntry.FestivalRoomId);

        // The header uses the room entry's icon at index 2.
        string image = roomEntry.GetIconByIndex(2);
        dialog.SetImage(image);
    }

    /// <summary>
    /// The label is rewritten only when the integer countdown changes. The method always returns
    /// false.
    /// </summary>
    private bool UpdateCountdown()
    {
        var countdown = (int)ZFestivalHelper.GetFestivalStartCountDown(_festivalId);
        if (countdown != _countdownTime)
        {
            _countdownTime = countdown;
            ZLocalizeLabel.SetText(TextCountdown, GameUtils.DurationToHMSOrDayHour(_countdownTime, "TID_CODE_WEEKLY_CH_TIME_SHOW", "TID_CODE_TIME_MORE_THAN_ONE_DAY"));
        }
        return false;
    }
}
