/*
 * Confirmation dialog with a coin mode and a ticket mode. Init toggles the paired title, image and
 * content widgets so that only one mode's set shows. OnConfirm sends a different game event for
 * each mode and then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainGetCoinDialog : FennoDorDialogBase
{
    public Text lblCoinTitle;
    public Text lblTicketTitle;
    public Image imgCoinContent;
    public Image imgTicketContent;
    public Text lblCoinContent;
    public Text lblTicketContent;

    /// <summary>
    /// Defaults to coin mode. Start re-applies the current value, so a mode set by an Init call
    /// made before Start is kept.
    /// </summary>
    private bool _isCoin = true;

    // Use this for initialization
    void Start()
    {
        Init(_isCoin);
    }

    public void Init(bool isCoin = true)
    {
        _isCoin = isCoin;
        lblCoinTitle.gameObject.SetActive(isCoin);
        lblTicketTitle.gameObject.SetActive(!isCoin);
        lblCoinContent.gameObject.SetActive(isCoin);
        lblTicketContent.gameObject.SetActive(!isCoin);
        imgCoinContent.gameObject.SetActive(isCoin);
        imgTicketContent.gameObject.SetActive(!isCoin);
    }

    public void OnConfirm()
    {
        if (_isCoin)
        {
            var eventComp = GetEventComp();
            // Coin mode always sends its event, with the player's current level.
            var send1 = GameEvents.ErasePrepare.Create(Singleton<FennoDorRuntime>.Instance.userData.GetLevel());
            eventComp.Send(send1);
        }
        else
        {
            // A ticket confirm only starts the challenge while it is open. Otherwise the dialog
            // just closes.
            if (Singleton<FennoDorRuntime>.Instance.userData.challengeData.state ==
                ZUserChallengeData.State.OPEN)
            {
                var eventComp = GetEventComp();
                var send1 = GameEvents.ChallengePlayM3.Create();
                eventComp.Send(send1);
            }
        }

        // Closes in both modes, whether or not an event was sent.
        OnClose();
    }
}
