/*
 * Builds and drives one day cell of a monthly sign-in calendar. InitEmpty fills a placeholder cell
 * with only its day number, and InitNormal fills a real cell with its claimed state, reward icon
 * and count. Both compare the stored day with the day of the month from
 * ZTimeUtils.GetNormalRefreshTime. OnClick sends the sign-in event only for today's cell.
 * SetClaimed plays the claim effect and animation once the claim has gone through.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MonthlySignInDayItem : ZComponentBase
{
    public GameObject goClaimed;
    public Text txtCount;
    public Image imgCountBg;
    public Image imgItem;
    public Text txtDay;
    public GameObject goReward;

    public GameObject claimEffect;

    /// <summary>
    /// Day of the month this cell stands for, set by either Init method and later compared with the
    /// refresh time's Day in InitNormal and OnClick.
    /// </summary>
    private int _day;

    public void InitEmpty(int day)
    {
        _day = day;
        if (txtDay != null)
        {
            txtDay.text = day.ToString();
        }
    }

    public void InitNormal(int day, bool claimed, int itemId, int count)
    {
        _day = day;

        System.DateTime now = ZTimeUtils.GetNormalRefreshTime();

        if (goClaimed != null)
        {
            goClaimed.SetActive(claimed);
            if (claimed)
            {
                Image img = goClaimed.GetComponent<Image>();
                // Instantiate gives this image its own copy of the material, so setting the gray
                // scale affects only this cell and not every image that shares the material.
                img.material = Instantiate(img.material);
                img.material.SetFloat("_grayScale", 1);
            }
        }

        // The reward group and the claimed marker are opposite states of the same cell.
        goReward.SetActive(!claimed);

        txtDay.text = day.ToString();
        if (itemId > 0)
        {
            Sprite itemSprite = ZResourceManager.Instance.CreateSync<Sprite>(FennoDorTableTools.GetItemIcon(itemId));
            imgItem.sprite = itemSprite;
        }

        // A count above 1 is written out; a count of exactly 1 hides both the label and its
        // background; zero or negative leaves them as the prefab set them.
        if (count > 1)
        {
            txtCount.text = count.ToString();
        }
        else if (count == 1)
        {
            txtCount.gameObject.SetActive(false);
            imgCountBg.gameObject.SetActive(false);
        }

        // 统一还是添加灰度材料，甚至包含奖励物品
        if (_day <= now.Day)
        {
            imgItem.material = Instantiate(imgItem.material);
            imgItem.material.SetFloat("_grayScale", 1);
        }
    }

    public void OnClick()
    {
        // only current day reward can be claimed
        System.DateTime now = ZTimeUtils.GetNormalRefreshTime();
        if (_day == now.Day)
        {
            // 如果是单机模式，无法领取
            if (FennoDorRuntime.Instance.isOffline)
            {
                // The dialog's callback does nothing, so offline players only see the warning and
                // no claim is sent.
                var msgDialog = ZCommonMessageDialog.Show(false, (ret) => { });
                msgDialog.titleBar.SetActive(false);
                ZLocalizeLabel.SetText(msgDialog.messageLabel, "TID_CODE_OFFLINE_WARNING_TEXT");
                ZLocalizeLabel.SetText(msgDialog.buttonOneLabel, "TID_UI_CONFIRM");
            }
            else
            {
                GetEventComp().Send(GameEvents.MonthlySignIn.Create());
            }
        }
    }

    /// <summary>
    /// The callback is handed to PlayAnimation, so callers get control back when the claim
    /// animation finishes.
    /// </summary>
    public void SetClaimed(System.Action callback)
    {
        claimEffect.SetActive(true);
        PlayAnimation("UI_main_monthly_button_click", callback);
    }
}
