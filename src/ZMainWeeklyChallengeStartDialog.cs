/*
 * Shows the starting move count for the weekly challenge. OnStart pops the dialog and, in its
 * completion callback, clears the challenge's new flag and sends a step sync event.
 */
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ZMainWeeklyChallengeStartDialog : FennoDorDialogBase
{
	public Text initMoveLabel;

    private void Start()
    {
	    initMoveLabel.text = Singleton<FennoDorRuntime>.Instance.GameConfig.WeeklyChStartMoves.ToString();
    }

    public void OnStart()
    {
	    // These steps run in the pop callback, so they happen only after the dialog has been
	    // removed.
	    Singleton<ZUIManager>.Instance.PopDialog(this, () =>
	    {
		    Singleton<FennoDorRuntime>.Instance.userData.challengeData.isNew = false;

		    GetEventComp().Send(FennoDorEventBase<GameEvents.ChallengeSyncStepWithAnim>.Create());
	    });
    }
}
