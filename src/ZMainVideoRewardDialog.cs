/*
 * Shows the reward icon and count after a gem video. Every way out pops the dialog and then sends
 * ZGA_ClaimRvGemRewards, and only the receive-and-watch button passes watchAgain true. That button
 * and the remaining-times label appear only while remainingTimes is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainVideoRewardDialog : FennoDorDialogBase
{
    public Image uiPriceIcon;
    public Text uiPriceNumber;
    public Text uiRemainingTimes;
    public GameObject uiReceiveAndWatchGo;

    public void init(Sprite priceIconSprite, int priceNumber, int remainingTimes)
    {
        uiPriceIcon.overrideSprite = priceIconSprite;
        uiPriceNumber.text = "x" + priceNumber;
        // For example, remainingTimes 0 hides both the label and the receive-and-watch button, and
        // 3 shows both.
        uiRemainingTimes.gameObject.SetActive(remainingTimes > 0);
        if (remainingTimes > 0)
        {
            ZLocalizeLabel.SetText(uiRemainingTimes, "TID_CODE_REMAINING_VIDEO_TIME", remainingTimes);
        }

        uiReceiveAndWatchGo.SetActive(remainingTimes > 0);
    }

    public override void OnClose()
    {
        close(false);
    }
    public override void OnBackKey()
    {
        close(false);
    }

    public void onReceive()
    {
        close(false);
    }

    public void onReceiveAndWatch()
    {
        close(true);
    }

    private void close(bool watchAgain)
    {
        Singleton<ZUIManager>.Instance.PopDialog(this, delegate()
       {
           GetEventComp().Send(GameEvents.ZGA_ClaimRvGemRewards.Create(watchAgain));
       });
    }
}
