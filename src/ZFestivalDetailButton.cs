/*
 * Festival button that shows a download bar while festival resources are missing and a countdown
 * once they are present. Init runs at Start and again on LoginFinished and FestivalStateUpdated.
 * It re-subscribes to resource updates, decides visibility from the art resource id, login state
 * and player level, sets the icon, and restarts a 0.5 s countdown loop. OnResourceUpdateChange
 * moves the bar for the bundle named after the running festival and switches to the time node when
 * that download is done.
 */
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;
using System;
using GameEvents;

public class ZFestivalDetailButton : ZComponentBase
{
    public Text timeLable;
    public GameObject timeNode;
    public GameObject downloadNode;
    public Image downloadBar;
    public Image imageIcon;

    private int countBegin;
    private int countTime;

    /// <summary>
    /// Handle returned by ScheduleTimedCallback. It is kept so the next Init can stop the old loop
    /// before starting another one.
    /// </summary>
    LoopedCallback _loopCallback;

    /// <summary>
    /// After the first Init, each later call removes the handler before adding it again, keeping a
    /// single subscription to ResourceUpdateChange.
    /// </summary>
    private bool _inited;

    void Start()
    {
        var eventComp = GetEventComp();

        // Both nodes stay hidden until CheckState picks one.
        this.timeNode.SetActive(false);
        this.downloadNode.SetActive(false);

        Init();

        eventComp.Listen<LoginFinished>(evt => {
            Init();
        });

        eventComp.Listen<FestivalStateUpdated>(evt =>
        {
            Init();
        });
    }

    void Init()
    {
        if (_inited)
        {
            SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange -= OnResourceUpdateChange;
        }

        _inited = true;

        CheckState(false);

        gameObject.SetActive(false);
        var festivalId = ZFestivalHelper.FestivalArtResId;
        var eventComp = GetEventComp();
        if (!string.IsNullOrEmpty(festivalId))
        {
            ZTableFestival.Entry festivalEntry = ZTableManager.Instance.GetFestivalByID(festivalId);
            // Visible only when the runtime reports not logged in, a table entry exists, and the
            // player level is not below the entry's Level.
            gameObject.SetActive(!Singleton<FennoDorRuntime>.Instance.HasLoggedIn && festivalEntry != null && !(Singleton<FennoDorRuntime>.Instance.UserData.GetLevel() < festivalEntry.Level));


            if (festivalEntry != null)
                imageIcon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(festivalEntry.FestivalIcon);

            if (_loopCallback != null)
            {
                _loopCallback.Stop();
            }

            if (festivalEntry != null)
            {
                _loopCallback = GameUtils.ScheduleTimedCallback(gameObject, 0.5f, UpdateCountdown);
                // Called once directly so the label is filled before the first 0.5 s tick.
                UpdateCountdown();
            }
        }
        else
        {
            gameObject.SetActive(false);
        }


        downloadBar.fillAmount = 0;
        SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange += OnResourceUpdateChange;
    }

    void OnDestroy()
    {
        SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange -= OnResourceUpdateChange;
    }

    /// <summary>
    /// Shows the download node while festival resources are not downloaded, and the time node
    /// otherwise.
    /// </summary>
    void CheckState(bool forceReady = false)
    {
        if (ZFestivalHelper.IsResourceDownloaded())
        {
            this.downloadNode.SetActive(false);
            this.timeNode.SetActive(true);
        }
        else
        {
            this.downloadNode.SetActive(true);
            this.timeNode.SetActive(false);
        }
    }

    /// <summary>
    /// Always returns false. With a running festival it shows the left seconds, with negatives
    /// clamped to 0. Otherwise it uses the end timestamp saved in PlayerPrefs, and shows the time
    /// only when now is strictly between the table start (00:05 UTC) and that end. Example: end
    /// 10000, start 5000, now 7000 gives 3000 s left. Any other case hides the button.
    /// </summary>
    private bool UpdateCountdown()
    {
        if (!string.IsNullOrEmpty(ZFestivalHelper.CurrentRunningFestival))
        {
            int leftSeconds = (int)Math.Max(0, ZFestivalHelper.CurrentRunningFestivalLeftSecs);
            this.timeLable.text = GameUtils.DurationToHMSOrDayUnified(leftSeconds);
        }
        else
        {
            var festivalId = ZFestivalHelper.FestivalArtResId;

            if (!string.IsNullOrEmpty(festivalId))
            {
                int festivalEndTime = PlayerPrefs.GetInt(ZFestivalHelper.CURRENT_FESTIVAL_END_TIME, 0);
                int ts = ZTimeUtils.GetLocalStableTime();
                ZTableFestival.Entry festivalEntry = ZTableManager.Instance.GetFestivalByID(festivalId);

                var startTimeInfo = new DateTime(festivalEntry.StartYear, festivalEntry.StartMonth, festivalEntry.StartDay, 0, 5, 0, DateTimeKind.Utc);
                var startTime = ZTimeUtils.UtcDateTimeToTimeStamp(startTimeInfo);

                if (ts < festivalEndTime && ts > startTime)
                {
                    var leftSeconds = festivalEndTime - ts;
                    this.timeLable.text = GameUtils.DurationToHMSOrDayUnified(leftSeconds);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        return false;
    }

    private void OnResourceUpdateChange(ZUpdateTask task, string errmsg)
    {
        var updInfo = task.UserData as ZUpdateInfo;
        if (updInfo == null)
            return;

        // Only updates for the bundle whose name matches the running festival id move this bar.
        if (updInfo.AssetBundleName.Name != ZFestivalHelper.CurrentRunningFestival)
            return;

        if (task.Status == ZTaskStatus.Doing || task.Status == ZTaskStatus.Todo)
        {
            downloadBar.fillAmount = task.Progress;
        }
        else if (task.Status == ZTaskStatus.Todo)
        {
            downloadBar.fillAmount = 0;
        }
        else if (task.Status == ZTaskStatus.Done)
        {
            CheckState(true);
        }
        else if (task.Status == ZTaskStatus.Error)
        {
            downloadBar.fillAmount = 0;
        }
    }
}
