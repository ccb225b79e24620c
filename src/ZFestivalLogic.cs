/*
 * Tracks which festival from the festival table is running or about to start, and broadcasts
 * changes as FestivalStateUpdated, FestivalStart and FestivalEnd events. The state lives in
 * _runningState and ZFestivalHelper.CurrentRunningFestival. registerEvents computes the first
 * state, starts a one-second timer and hooks resource updates and several event listeners, and
 * login re-runs InitFestivalInfo. UpdatePerSec drives the transitions: running to NotYetCome when
 * time runs out, pre-notice to re-evaluation when the countdown ends, and NotYetCome to
 * re-evaluation while some festival needs resources. A festival's resources are an asset bundle
 * named by its id, loaded either when a download finishes or on request through
 * LoadFesivalResAndDo.
 */
using System;
using UnityEngine;

public class ZFestivalLogic : ZLogicBase
{
    /// <summary>
    /// Handle to the per-second timer. The null check in registerEvents keeps a repeated
    /// registration from starting a second timer.
    /// </summary>
    ElsaDex.LoopedCallback _updatePerSec;
    /// <summary>
    /// Only InitFestivalInfo and UpdatePerSec assign this field. The listeners read it to answer
    /// pre-notice queries and to resend state when the level changes.
    /// </summary>
    ZFestivalState _runningState = ZFestivalState.NotYetCome;

    protected override void registerEvents()
    {
        InitFestivalInfo();

        if (_updatePerSec == null)
        {
            _updatePerSec = GameUtils.ScheduleTimedCallback(gameObject, 1f, UpdatePerSec);
        }

        _runningState = ZFestivalState.NotYetCome;

        // Runs for each resource update report. Only a finished task whose bundle name equals the
        // id of the recent festival needing resources leads to loading that bundle. A successful
        // load sends FestivalResLoadSuccess, while a failed one is only logged.
        SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange += delegate(ZUpdateTask task, string errMsg)
        {
            var festivalId = ZFestivalHelper.GetRecentFestivalIdThatNeedResource();
            if (!string.IsNullOrEmpty(festivalId))
            {
                // Tasks whose UserData is not a ZUpdateInfo are ignored.
                var info = task.UserData as ZUpdateInfo;
                if (info == null)
                    return;
                if (task.Status == ZTaskStatus.Done)
                {
                    if (info.AssetBundleName.Name == festivalId)
                    {
                        var callback = new ZLoadAssetCallbacks((assetName, asset, duration, userData) =>
                        {
                            GetEventComp().Send(GameEvents.FestivalResLoadSuccess.Create());
                        }, (assetName, status, errorMessage, userData) =>
                        {
                            UnityEngine.Debug.Log("Festival Res load Failed");
                        }, (assetName, progress, userData) =>
                        {
                        });

                        SingletonNew<ZResourceManagerEx>.Instance.LoadBundle(info.AssetBundleName, callback);
                    }
                }
            }
        };

        var eventComp = GetEventComp();

        eventComp.Listen<GameEvents.LoginFinished>(evt =>
        {
            InitFestivalInfo();
            RefreshExpiredFestivalInfos();
        });

        // Resends the current state only when the new level equals the running festival's Level.
        // For example, a festival with Level 10 triggers a resend on an event whose level is 10,
        // and on no other level.
        eventComp.Listen<UserDataProps.Level>(evt =>
        {
            if (_runningState == ZFestivalState.LocalRunning ||
                _runningState == ZFestivalState.Running)
            {
                var festival = ZTableManager.Instance.GetFestivalByID(ZFestivalHelper.CurrentRunningFestival);
                if (festival != null && evt.level == festival.Level)
                {
                    GetEventComp().Send(GameEvents.FestivalStateUpdated.Create(ZFestivalHelper.CurrentRunningFestival, _runningState));
                }
            }
        });

        // Answers only festival_detail requests while a festival is active. The day-of-year stored
        // under the story trigger key is compared with today's refresh time. The default of 0 is
        // never a DayOfYear (1 to 366), so a festival with no stored day always passes. When the
        // days match, evt.trigger is not called from here.
        eventComp.Listen<GameEvents.TryPopDialog>(evt =>
        {
            if (evt.eventType != ZPopDialogLogic.PopEvent.festival_detail)
                return;
            if (!ZFestivalHelper.FestivalActive)
                return;
            string festivalId = ZFestivalHelper.CurrentRunningFestival;
            var day = PlayerPrefs.GetInt(ZFestivalHelper.GetStoryTriggerKey(festivalId), 0);
            if (ZTimeUtils.GetNormalRefreshTime().DayOfYear != day)
            {
                GetEventComp().Send(GameEvents.LoadFesivalResAndDo.Create(success =>
                {
                    if (success)
                    {
                        var festival = ZTableManager.Instance.GetFestivalByID(festivalId);
                        if (festival.FestivalUi != null)
                        {
                            // The pushed dialog is cast with as, so a dialog of another type is
                            // passed to trigger as null.
                            evt.trigger(Singleton<ZUIManager>.Instance.PushDialog(festival.FestivalUi) as ZMainFestivalHalloweenDialog);
                        }
                    }
                    else
                    {
                        evt.trigger(null);
                    }
                }));
            }
        });

        // Pre-notice means either PreNotice or LocalPreNotice, and every other state answers
        // false.
        eventComp.Listen<GameEvents.IsFestivalPrenoticing>(evt =>
        {
            if (_runningState == ZFestivalState.LocalPreNotice || _runningState == ZFestivalState.PreNotice)
            {
                evt.callback(true);
            }
            else
            {
                evt.callback(false);
            }
        });

        // Answers false when the bundle is not downloaded, and true at once when it is already
        // loaded. Otherwise it shows the waiting dialog and loads the bundle, hiding the dialog on
        // both success and failure. If no recent festival needs resources, the callback is never
        // invoked.
        eventComp.Listen<GameEvents.LoadFesivalResAndDo>(evt =>
        {
            var festivalId = ZFestivalHelper.GetRecentFestivalIdThatNeedResource();
            if (!string.IsNullOrEmpty(festivalId))
            {
                if (!ZFestivalHelper.IsResourceDownloaded())
                {
                    evt.callback?.Invoke(false);
                    return;
                }
                if (ZFestivalHelper.IsResourceLoaded())
                {
                    evt.callback?.Invoke(true);
                    return;
                }
                ZMainWaitingDialog.ShowWaiting();
                var callback = new ZLoadAssetCallbacks((assetName, asset, duration, userData) =>
                {
                    ZMainWaitingDialog.HideWaiting();
                    evt.callback?.Invoke(true);
                    GetEventComp().Send(GameEvents.FestivalResLoadSuccess.Create());
                }, (assetName, status, errorMessage, userData) =>
                {
                    ZMainWaitingDialog.HideWaiting();
                    evt.callback?.Invoke(false);
                }, (assetName, progress, userData) =>
                {
                });

                SingletonNew<ZResourceManagerEx>.Instance.LoadBundle(new ZAssetBundleName(festivalId), callback);
            }
        });
    }

    /// <summary>
    /// Sets the expired flag to 1 for each festival whose end date has passed, and only while
    /// logged in. The flag is written only when it is not already 1.
    /// </summary>
    void RefreshExpiredFestivalInfos()
    {
        if (Singleton<FennoDorRuntime>.Instance.HasLoggedIn)
        {
            var festivals = ZTableManager.Instance.GetFestival().entries;
            foreach (var festival in festivals)
            {
                System.DateTime start = new System.DateTime(festival.StartYear, festival.StartMonth, festival.StartDay, 0, 0, 0, System.DateTimeKind.Utc);
                System.DateTime end = new System.DateTime(festival.EndYear, festival.EndMonth, festival.EndDay, 0, 0, 0, System.DateTimeKind.Utc);
                var now = ZTimeUtils.GetNormalRefreshTime();
                if (now > end)
                {
                    var expired = PlayerPrefs.GetInt(ZFestivalHelper.GetFestivalExpiredKey(festival.Id), 0);
                    if (expired != 1)
                    {
                        PlayerPrefs.SetInt(ZFestivalHelper.GetFestivalExpiredKey(festival.Id), 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the first table entry whose window strictly contains now; a time exactly at the start
    /// or end does not count. Logged in, the refresh time is compared with midnight-UTC dates.
    /// Logged out, the local stable time is compared with those dates shifted five hours and
    /// converted to local time. For example, a StartDay of 31 becomes 05:00 UTC on the 31st.
    /// </summary>
    void InitFestivalInfo()
    {
        // Cleared first, so when no entry matches, the running id stays empty.
        ZFestivalHelper.CurrentRunningFestival = string.Empty;
        var userData = Singleton<FennoDorRuntime>.Instance.UserData;
        _runningState = ZFestivalState.NotYetCome;

        var festivals = ZTableManager.Instance.GetFestival().entries;
        foreach (var festival in festivals)
        {
            System.DateTime start = new System.DateTime(festival.StartYear, festival.StartMonth, festival.StartDay, 0, 0, 0, System.DateTimeKind.Utc);
            System.DateTime end = new System.DateTime(festival.EndYear, festival.EndMonth, festival.EndDay, 0, 0, 0, System.DateTimeKind.Utc);
            if (Singleton<FennoDorRuntime>.Instance.HasLoggedIn)
            {
                var now = ZTimeUtils.GetNormalRefreshTime(); 
                if (now > start && now < end)
                {
                    ZFestivalHelper.CurrentRunningFestival = festival.Id;
                    PlayerPrefs.SetString(ZFestivalHelper.CURRENT_FESTIVAL_KEY, festival.Id);
                    PlayerPrefs.SetInt(ZFestivalHelper.CURRENT_FESTIVAL_END_TIME, ZTimeUtils.LocalTimeToTimeStamp(end.ToLocalTime()));
                    _runningState = ZFestivalState.Running;
                    break;
                }
            }
            else
            {
                var now = ZTimeUtils.GetLocalStableDateTime();
                start = start.AddHours(5).ToLocalTime(); // UTC+5
                end = end.AddHours(5).ToLocalTime();     // UTC+5
                if (now > start && now < end)
                {
                    ZFestivalHelper.CurrentRunningFestival = festival.Id;
                    PlayerPrefs.SetString(ZFestivalHelper.CURRENT_FESTIVAL_KEY, festival.Id);
                    PlayerPrefs.SetInt(ZFestivalHelper.CURRENT_FESTIVAL_END_TIME, ZTimeUtils.LocalTimeToTimeStamp(end));
                    _runningState = ZFestivalState.LocalRunning;
                    break;
                }
            }
        }

        var currentRunningFestivalId = ZFestivalHelper.CurrentRunningFestival;
        // When nothing is running, a recent festival with a positive start countdown moves the
        // state to pre-notice. The id reported in the event is that festival's id, while
        // CurrentRunningFestival stays empty.
        if (_runningState != ZFestivalState.Running && _runningState != ZFestivalState.LocalRunning)
        {
            var recentFestivalId = ZFestivalHelper.GetRecentFestivalIdThatNeedResource();
            if (!string.IsNullOrEmpty(recentFestivalId) && ZFestivalHelper.GetFestivalStartCountDown(recentFestivalId) > 0)
            {
                currentRunningFestivalId = recentFestivalId;
                if (Singleton<FennoDorRuntime>.Instance.HasLoggedIn)
                {
                    _runningState = ZFestivalState.PreNotice;
                }
                else
                {
                    _runningState = ZFestivalState.LocalPreNotice;
                }
            }
        }

        // Sent on every call, including NotYetCome with an empty id.
        GetEventComp().Send(GameEvents.FestivalStateUpdated.Create(currentRunningFestivalId, _runningState));
    }

    bool UpdatePerSec()
    {
        var currentState = _runningState;
        var festivalId = ZFestivalHelper.CurrentRunningFestival;
        var eventComp = GetEventComp();
        if (_runningState == ZFestivalState.Running || _runningState == ZFestivalState.LocalRunning)
        {
            // When the time left reaches zero, the running id is cleared and expired flags are
            // refreshed. The state update carrying the old id is sent before FestivalEnd, which
            // the detail dialog uses to close itself.
            if (ZFestivalHelper.CurrentRunningFestivalLeftSecs <= 0)
            {
                ZFestivalHelper.CurrentRunningFestival = string.Empty;
                _runningState = ZFestivalState.NotYetCome;
                RefreshExpiredFestivalInfos();
                eventComp.Send(GameEvents.FestivalStateUpdated.Create(festivalId, _runningState));
                eventComp.Send(GameEvents.FestivalEnd.Create(festivalId));
            }
        }
        else if (_runningState == ZFestivalState.PreNotice || _runningState == ZFestivalState.LocalPreNotice)
        {
            // The id is recomputed here because CurrentRunningFestival is empty during pre-notice.
            festivalId = ZFestivalHelper.GetRecentFestivalIdThatNeedResource();
            if (ZFestivalHelper.GetFestivalStartCountDown(festivalId) <= 0)
            {
                // Re-evaluates the state, and FestivalStart is sent only if the re-evaluation
                // actually found a running window.
                InitFestivalInfo();
                eventComp.Send(GameEvents.FestivalStateUpdated.Create(festivalId, _runningState));
                if (_runningState == ZFestivalState.Running || _runningState == ZFestivalState.LocalRunning)
                {
                    eventComp.Send(GameEvents.FestivalStart.Create(festivalId));
                }
            }
        }
        else if (_runningState == ZFestivalState.NotYetCome)
        {
            // While a festival needing resources exists, InitFestivalInfo runs again on each tick.
            // This can move the state to pre-notice or running, but no FestivalStart is sent on
            // this path.
            var recentFestivalId = ZFestivalHelper.GetRecentFestivalIdThatNeedResource();
            if (!string.IsNullOrEmpty(recentFestivalId))
            {
                InitFestivalInfo();
                eventComp.Send(GameEvents.FestivalStateUpdated.Create(recentFestivalId, _runningState));
            }
        }

        return false;
    }
}
