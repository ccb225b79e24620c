/*
 * Shows the gem price and starting moves for restarting the weekly challenge. OnRestart asks for
 * the gems to be charged, and only when that charge succeeds does it pop the dialog and send a
 * challenge reset event.
 */
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ZWeeklyChallengeRestartDialog : FennoDorDialogBase
{
	public Text initStepLabel;

	public Text priceLabel;

	private void Start()
	{
		var config = Singleton<FennoDorRuntime>.Instance.GameConfig;
		priceLabel.text = config.WeeklyChRestartGem.ToString();
		initStepLabel.text = config.WeeklyChStartMoves.ToString();
	}

    public void OnRestart()
    {
	    var config = Singleton<FennoDorRuntime>.Instance.GameConfig;
        // A charge request is sent only while resetTimes is zero or below; when it is positive,
        // OnRestart sends nothing.
        if (Singleton<FennoDorRuntime>.Instance.userData.challengeData.resetTimes <= 0)
        {
            GetEventComp().Send(
                GameEvents.UserCheckAndCostItem.Create(
                    ZUserData.ItemType.GEM, config.WeeklyChRestartGem,
                    (success) =>
                    {
                        // On a failed charge the dialog stays open and no reset is sent.
                        if (success)
                        {
                            Singleton<ZUIManager>.Instance.PopDialog(this, null);
                            GetEventComp().Send(FennoDorEventBase<GameEvents.ChallengeReset>.Create());
                        }
                    }
                    , "challenge_reset"));
        }
    }
}
