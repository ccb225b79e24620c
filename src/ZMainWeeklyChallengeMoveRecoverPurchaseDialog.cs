/*
 * Offer to buy extra challenge steps. It shows the step count and gem price from GameConfig. The
 * dialog closes itself after a successful purchase or when a StepLeft event reports that recovery
 * has ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainWeeklyChallengeMoveRecoverPurchaseDialog : FennoDorDialogBase
{
	public Text stepLabel;
	public Text priceLabel;

	private void Start()
	{
		int addNum = Singleton<FennoDorRuntime>.Instance.GameConfig.WeeklyChMovesRcvNum;
		int price = Singleton<FennoDorRuntime>.Instance.GameConfig.WeeklyChMovesRcvGem;
		this.stepLabel.text = "+" + addNum;
		this.priceLabel.text = price.ToString();

		FennoDorEventComponent evtComp = GetEventComp();
		evtComp.Listen<ChallengeProps.StepLeft>(evt =>
		{
			if (!evt.isInRecovery)
			{
				Singleton<ZUIManager>.Instance.PopDialog(this, null);
			}
		});
	}

	public void OnBuy()
	{
		GetEventComp().Send(GameEvents.ChallengeBuyStep.Create(success =>
		{
			if (success)
			{
				Singleton<ZUIManager>.Instance.PopDialog(this, null);
			}
		}, Vector3.zero));
	}
}
