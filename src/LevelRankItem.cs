/*
 * Level leaderboard row that reuses the base row, then rewrites the score text as a localized
 * level value.
 */
using UnityEngine.UI;

public class LevelRankItem : RankItemBase
{
	public override void SetItemData (int index, UIRankItemData data)
	{
		base.SetItemData (index, data);
		if (data != null)
		{
			ZLocalizeLabel.SetText(this.score, "TID_CODE_LEVEL", (float)data.score);
		}
	}
}
