/*
 * Dialog that fills its reward slots from the seven-day table and, on confirm, plays a staggered
 * claim animation before closing. Start and OnComfirm both read the user's seven-day data. Once
 * the animation starts, isAnimating blocks repeat confirms and OnClose.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameEvents;

public class ZSevenDaysRewardDialog : FennoDorDialogBase
{
	public ZSevenDaysItem[] 	items;

    public Text buttonText;

    bool isAnimating;
    // Use this for initialization
    void Start ()
    {
        var days = ZTableManager.Instance.Get7daysLogin().entries;
        for (int i = 0; i < days.Count; i++)
        {
            // Table rows beyond the slot count are ignored, and extra slots are left
            // uninitialised.
            if (i >= items.Length)
                break;
            items[i].Init(days[i]);
        }

        var data = Singleton<FennoDorRuntime>.Instance.userData.sevenDaysData;
        if(data.HasNewReward())
        {
            ZLocalizeLabel.SetText(buttonText, "TID_CODE_RECEIVE");
        }else { 
            ZLocalizeLabel.SetText(buttonText, "TID_CODE_CONFIRM");
        }
    }
    public void OnComfirm()
    {
        // All the work runs in the online-check callback; when the user is offline it pops the
        // dialog by name instead.
        GetEventComp().Send(GameEvents.CheckUserOffline.Create((bool isOnline) => {
            if (isOnline)
            {

                if (isAnimating)
                {
                    return;
                }

                var data = Singleton<FennoDorRuntime>.Instance.userData.sevenDaysData;
                if (!data.HasNewReward())
                {
                    CloseDialog();
                    return;
                }

                // Days from lastGotDays up to lastUnlockDays minus one flip 0.3 s apart: with 2
                // and 5, slots 2, 3 and 4 flip at 0, 0.3 and 0.6 s, and the close comes at 3 × 0.3
                // + 0.2 = 1.1 s.
                int totalTime = data.lastUnlockDays - data.lastGotDays;
                for (int i = data.lastGotDays; i < data.lastUnlockDays; i++)
                {
                    if (i >= items.Length)
                        break;
                    this.Delay((i - data.lastGotDays) * .3f, items[i].SetForGotState);
                }
                isAnimating = true;

                GetEventComp().Send(GameEvents.SevenRewardReceive.Create((index) =>
                {
                    if (index < items.Length)
                        return items[index].transform;
                    return null;
                }
                ));

                //dialog出现时间+每天开启时间+等领取图片飞过去时间
                this.Delay(totalTime * .3f + .2f, CloseDialog);
            }
            else {
                Singleton<ZUIManager>.Instance.PopDialog("Main_7days_Dialog");
            }
        }));

    }

    public override void OnClose()
    {
        if (isAnimating)
        {
            return;
        }
        base.OnClose();
    }
}
