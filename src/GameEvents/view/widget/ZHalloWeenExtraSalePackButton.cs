/*
 * Shows a sale-pack button only while the running festival is "halloween_2018", its resources are
 * loaded, user data marks the extra sale valid, and product 20001 has a bought time. Start runs
 * InitEntry once and again on three festival events. Each InitEntry call hides the button, cancels
 * any pending reveal, and then either shows it at once or schedules ShowAfterInterval. Once
 * visible, CheckButton runs through a one-second timed callback and hides the button when
 * RefreshTime sees the festival countdown go below zero. Clicking asks for resources first and
 * otherwise sends the dialog event.
 */
namespace GameEvents.view.widget
{
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    using ElsaDex;

    public class ZHalloWeenExtraSalePackButton : ZComponentBase
    {
        /// <summary>
        /// Festival countdown text, written only by RefreshTime.
        /// </summary>
        public Text leftTimeLabel;

        public ZComponentBase animRoot;

        public Image Icon;

        private const string AnimIdle = "UI_main_beginnerpack_idle";

        private const string AnimAppear = "UI_main_beginnerpack_appear";

        /// <summary>
        /// Last whole-second value written to the label. It starts at -1, so the first RefreshTime
        /// call writes the label unless the countdown is exactly -1.
        /// </summary>
        private int _lastRemainTime = -1;
        private void Start()
        {
            InitEntry();
            animRoot.PlayAnimation(AnimIdle);
            var button = GetComponent<ZNonDrawingPressedButton>();
            button.onClick.AddListener(OnShowFestivalExtraSalePackDialog);
            var eventComp = GetEventComp();

            eventComp.Listen<FestivalStateUpdated>(evt =>
            {
                InitEntry();
            });

            eventComp.Listen<FestivalResLoadSuccess>(evt =>
            {
                InitEntry();
            });

            eventComp.Listen<RefreshHalloweenButton>(evt =>
            {
                InitEntry();
            });
        }

        public void OnShowFestivalExtraSalePackDialog()
        {
            if (!ZFestivalHelper.IsResourceLoaded())
            {
                GameUtils.Prompt("TID_CODE_FESTIVAL_RES_DOWNLOADING");
                return;
            }
            var eventComp = GetEventComp();
            eventComp.Send(FennoDorEvent.Create<HalloweenExtraSalePackShowDialog>());
        }

        private void InitEntry()
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // event callbacks that arrive after destruction stop here.
            if (this == null)
            {
                return;
            }

            // Hiding and cancelling first means repeated calls from the three listeners never
            // stack Invokes, and a button whose conditions no longer hold stays hidden.
            gameObject.SetActive(false);
            CancelInvoke(nameof(ShowAfterInterval));
            if (!ZFestivalHelper.FestivalActive)
            {
                return;
            }

            if (ZFestivalHelper.CurrentRunningFestival != "halloween_2018")
            {
                return;
            }

            if (!ZFestivalHelper.IsResourceLoaded())
            {
                // Asks for the festival resources and stops here. The FestivalResLoadSuccess
                // listener re-runs InitEntry once loading succeeds.
                var eventComp = GetEventComp();
                eventComp.Send(FennoDorEvent.Create<LoadFesivalResAndDo>());
                return;
            }

            ZUserData user_data = Singleton<FennoDorRuntime>.Instance.UserData;
            if (!user_data.halloWeenExtraSaleValid)
            {
                return;
            }

            // A bought time of zero or less means no recorded purchase of 20001, so the button
            // stays hidden.
            if (user_data.iapData.GetProductBoughtTime(20001) <= 0)
            {
                return;
            }

            float interval = GetInterval();

            // A negative interval means the show time has already passed, so the button appears
            // now; otherwise ShowAfterInterval is invoked after the interval.
            if (interval < 0)
            {
                gameObject.SetActive(true);
                RefreshTime();
                Icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>("Festival/halloween_2018/Icon/icon_festival_package_2");
                GameUtils.ScheduleTimedCallback(gameObject, 1, CheckButton);
            }
            else
            {
                // Invoke still fires while this object is inactive, unlike a coroutine.
                Invoke(nameof(ShowAfterInterval), interval);
            }
        }

        /// <summary>
        /// Returns the seconds until reveal, as the smaller of two values: bought time plus 28800
        /// minus now, and the seconds left until two days before the festival end. Example: bought
        /// at 1000 and now 4600 gives 1000 + 28800 - 4600 = 25200. If that end point is only 100 s
        /// away, 100 is returned instead. Either value going negative makes InitEntry show the
        /// button at once.
        /// </summary>
        private float GetInterval()
        {
            ZUserData user_data = Singleton<FennoDorRuntime>.Instance.UserData;

            int now = ZTimeUtils.GetLocalStableTime();
            float result = user_data.iapData.GetProductBoughtTime(20001) + 28800 - now;
            ZTableFestival.Entry entry = ZTableManager.Instance.GetFestivalByID(ZFestivalHelper.CurrentRunningFestival);

            //活动结束时间
            DateTime end_time = new DateTime(entry.EndYear, entry.EndMonth, entry.EndDay, 0, 0, 0, DateTimeKind.Utc).AddHours(5).ToLocalTime();
            end_time = end_time.AddDays(-2).ToLocalTime();

            DateTime nowTime = ZTimeUtils.GetLocalStableDateTime();

            return Math.Min(result, (float)(end_time - nowTime).TotalSeconds);
        }

        private void ShowAfterInterval()
        {
            gameObject.SetActive(true);
            Icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>("Festival/halloween_2018/Icon/icon_festival_package_2");

            GameUtils.ScheduleTimedCallback(gameObject, 1, CheckButton);
        }

        /// <summary>
        /// Returns true once the festival is inactive or the countdown has run out. In the run-out
        /// case it also hides the button. Otherwise it returns false after RefreshTime has updated
        /// the label.
        /// </summary>
        private bool CheckButton()
        {
            if (!ZFestivalHelper.FestivalActive)
                return true;

            bool overed = RefreshTime();
            if (overed)
            {
                gameObject.SetActive(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Coroutine form of ShowAfterInterval: waits the given seconds, then shows the button,
        /// sets the icon and starts CheckButton the same way.
        /// </summary>
        private IEnumerator registerSchedule(float time)
        {

            yield return new WaitForSeconds(time);

            gameObject.SetActive(true);
            Icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>("Festival/halloween_2018/Icon/icon_festival_package_2");

            GameUtils.ScheduleTimedCallback(gameObject, 1, CheckButton);
        }

        private bool RefreshTime()
        {
            // Truncation groups ticks by whole seconds. For example, 59.7 and 59.2 both give 59,
            // so the second tick returns early without rewriting the label.
            int leftTime = (int)ZFestivalHelper.CurrentRunningFestivalLeftSecs;
            if (leftTime == _lastRemainTime)
            {
                return false;
            }

            leftTimeLabel.text = GameUtils.DurationToHMSOrDayUnified(leftTime);
            _lastRemainTime = leftTime;
            // Only a negative countdown counts as over; zero still shows and returns false.
            if (leftTime < 0)
                return true;

            return false;
        }

    }
}
