/*
 * Weekly challenge win dialog. Init shows the stage's ticket reward and starts the ticket counter
 * at current tickets minus that reward; for example, 20 held and 5 rewarded start it at 15.
 * OnContinue runs once, and only while this dialog is on top. It flies tickets to the counter,
 * then after 1.5 seconds plays a sound and pops the dialog with the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using TaldaVel;


public class ZM3WeeklyLevelCompleteDialog : FennoDorDialogBase {

    public Text ticket;
    public Transform ticketImg;

    private System.Action _callback;
    private ZEraseRuntimeData _runtime;
    private bool _continueTaped;

    public void Init(ZEraseRuntimeData runtime, System.Action callback)
    {
        _runtime = runtime;
        _callback = callback;

        ZTableM3StageWeekly.Entry tle = ZTableManager.Instance.GetM3StageWeeklyByID(_runtime.stageId);
        ticket.text = tle.RewardTicket.ToString();
        
        // init ticket label animation
        ZUserTicketLabel tb = base.GetComponentInChildren<ZUserTicketLabel>();
        tb.SetInitValue(Singleton<FennoDorRuntime>.Instance.userData.GetTickets() - tle.RewardTicket);

    }

    public void OnContinue()
    {
        if (Singleton<ZUIManager>.Instance.GetTop() != this)
        {
            return;
        }

        if (_continueTaped)
        {
            return;
        }

        _continueTaped = true;

        GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.TICKET, 0, string.Empty, ticketImg.position));

        MonoBehaviourExt.Delay(this, 1.5f, () => {
            // start sound
            GetEventComp().Send(GameEvents.PlaySound.Create("m_coin_pass_4"));
            Singleton<ZUIManager>.Instance.PopDialog(this, _callback);
        });
    }
}
