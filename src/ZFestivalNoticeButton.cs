/*
 * Pre-notice button for an upcoming festival that needs downloaded resources. Init sends
 * IsFestivalPrenoticing with a callback. The callback stores the flag and the most recent festival
 * id needing resources, sets the icon, and shows the button only while prenoticing and the player
 * level is high enough. After Send, if the stored flag is set, Init shows the button again by
 * level and starts a 0.5 s countdown to the festival start. Download progress is tracked for the
 * bundle named by _festivalId.
 */
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;
using System;
using GameEvents;

public class ZFestivalNoticeButton : ZComponentBase
{
    public Text timeLable;
    public GameObject timeNode;
    public GameObject downloadNode;
    public Image downloadBar;
    public Image imageIcon;

    private int countBegin;
    private int countTime;

    LoopedCallback _loopCallback;
    private bool _isPrenoticing;
    private bool _inited;
    private string _festivalId;

    private void Start()
    {
        var eventComp = GetEventComp();

        this.timeNode.SetActive(false);
        this.downloadNode.SetActive(false);

        Init();

        eventComp.Listen<LoginFinished>(evt => {
            Init();
        });

        eventComp.Listen<FestivalStateUpdated>(evt =>
        {
            // Init's IsFestivalPrenoticing callback replaces this id with
            // GetRecentFestivalIdThatNeedResource once it runs.
            _festivalId = evt.festivalId;
            Init();
        });
    }
    void Init()
    {
        // After the first Init, each later call removes the handler before adding it again,
        // keeping a single subscription.
        if (_inited)
        {
            SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange -= OnResourceUpdateChange;
        }
        _inited = true;

        CheckState(false);

        gameObject.SetActive(false);
        var eventComp = GetEventComp();
        // The callback writes _isPrenoticing and _festivalId, which the code after Send reads. If
        // the callback has not run yet, those reads see the values left by an earlier call.
        eventComp.Send(FennoDorEvent.Create<IsFestivalPrenoticing>((isPrenoticing) =>
        {
            _isPrenoticing = isPrenoticing;
            _festivalId = ZFestivalHelper.GetRecentFestivalIdThatNeedResource();
            if (string.IsNullOrEmpty(_festivalId))
            {
                gameObject.SetActive(false);
            }
            else
            {
                ZTableFestival.Entry festivalEntry = ZTableManager.Instance.GetFestivalByID(_festivalId);
                if (festivalEntry == null)
                {
                    // A missing table entry leaves the button hidden, as set just above.
                    return;
                }
                imageIcon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(festivalEntry.PreNoticeIcon);
                gameObject.SetActive(_isPrenoticing && !(Singleton<FennoDorRuntime>.Instance.UserData.GetLevel() < festivalEntry.Level));

                
            }
        }));

        // Repeats the level check and icon load, then restarts the countdown loop. Any earlier
        // loop is stopped first so only one runs.
        if (_isPrenoticing)
        {
       
            ZTableFestival.Entry festivalEntry = ZTableManager.Instance.GetFestivalByID(_festivalId);

            if (festivalEntry == null)
            {
                return;
            }

            gameObject.SetActive(!(Singleton<FennoDorRuntime>.Instance.UserData.GetLevel() < festivalEntry.Level));

            imageIcon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(festivalEntry.PreNoticeIcon);

            if (_loopCallback != null)
            {
                _loopCallback.Stop();
            }

            _loopCallback = GameUtils.ScheduleTimedCallback(gameObject, 0.5f, UpdateCountdown);
            UpdateCountdown();
        }

        downloadBar.fillAmount = 0;
        SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange += OnResourceUpdateChange;
    }

    void OnDestroy()
    {
        SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange -= OnResourceUpdateChange;
    }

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

    private bool UpdateCountdown()
    {
        // Shows the seconds until the current festival starts, clamped at 0. It returns false on
        // every call.
        if(_isPrenoticing)
        {
            int leftSeconds = (int)Math.Max(0, ZFestivalHelper.GetCurFestivalStartCountDown());
            this.timeLable.text = GameUtils.DurationToHMSOrDayUnified(leftSeconds);
            
        }

        return false;
    }

    private void OnResourceUpdateChange(ZUpdateTask task, string errmsg)
    {
        var updInfo = task.UserData as ZUpdateInfo;
        if (updInfo == null)
            return;

        // Only updates for the bundle named by _festivalId drive the bar. Done calls CheckState
        // and Error resets the bar to 0.
        if (updInfo.AssetBundleName.Name != _festivalId)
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
