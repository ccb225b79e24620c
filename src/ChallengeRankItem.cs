/*
 * Renders a challenge leaderboard row. The base row is filled first, then the packed score is
 * split into a stage and a left count. The stage replaces the score text and the left count fills
 * stepLabel.
 */
using UnityEngine.UI;
using System.Collections.Generic;

public class ChallengeRankItem : RankItemBase
{
	public Text stepLabel;
	public UnityEngine.GameObject stepOverFlag;

	public override void SetItemData (int index, UIRankItemData data)
	{
		if (data != null)
		{
			base.SetItemData (index, data);
			int[] stepInfo = ZRankHelper.ParseChallengeRankScore (data.score);
			int stage = stepInfo[0];
			int left = stepInfo[1];

			ZLocalizeLabel.SetText(this.score, "TID_CODE_RANK_WEEKLY_STAGE", stage);
			this.stepLabel.text = left.ToString ();

			if (this.stepOverFlag != null)
			{
				// A row counts as done at stage 10 or more with stepLeft 0, or when its stage
				// equals the largest Id in the weekly stage table.
				bool hasDone = (stage >= 10 && data.stepLeft == 0)
										|| stage == this.GetMaxStage ();
				this.stepOverFlag.SetActive (hasDone);
			}
		}
	}

	private int GetMaxStage ()
	{
		List<ZTableM3StageWeekly.Entry> stages = ZTableManager.Instance.GetM3StageWeekly().entries;
		int maxStage = 0;
		foreach (ZTableM3StageWeekly.Entry stage in stages)
		{
			if (stage.Id > maxStage)
			{
				maxStage = stage.Id;
			}
		}

		return maxStage;
	}
}
