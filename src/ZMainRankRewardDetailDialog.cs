/*
 * Reward detail dialog filled by Init, which takes the rank type and the player's zero-based rank.
 * It sets a title per type and shows the player's rank or a no-rank text. Then it adds one
 * RankRewardItem per rankings entry that has at least one reward id above zero for that type.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class ZMainRankRewardDetailDialog : FennoDorDialogBase
{
	public Transform content;
	public RankRewardItem template;
	public Text myRankDesc;
	public Text myRank;
	public Text title;

	private Queue<RankRewardItem> _rankItemPool = new Queue<RankRewardItem>();

	public void Init(RankType type, long selfRank)
	{
		var rankEntries = ZTableManager.Instance.GetRankings().entries;
		int last = rankEntries.Count - 1;
		int maxRank = rankEntries [last].RightRankRegion;

		string titleText = string.Empty;
		switch (type)
		{
		case RankType.Beauty:
			titleText = "TID_UI_LUXURY_RANK_REWARD_DETAIL_TITLE";
			break;
		case RankType.Level:
			titleText = "TID_UI_LEVEL_RANK_REWARD_DETAIL_TITLE";
			break;
		case RankType.Challenge:
			titleText = "TID_UI_RANK_REWARD_WEEKLY_DETAIL_TITLE";
			break;
		}

		ZLocalizeLabel.SetText(this.title, titleText);

		// 我的排名
		if (selfRank >= 0)
		{
			ZLocalizeLabel.SetText(this.myRankDesc, "TID_CODE_RANK_REWARD_MY_RANK");
			// The cap comes from the last entry. With a cap of 100, selfRank 100 or more shows
			// "100+" and selfRank 4 shows "5".
			if (selfRank >= maxRank)
			{
				ZLocalizeLabel.SetText(this.myRank, maxRank.ToString() + "+");
			}
			else
			{
				ZLocalizeLabel.SetText(this.myRank, (selfRank + 1).ToString());
			}
		}
		else
		{
			ZLocalizeLabel.SetText(this.myRankDesc, "TID_CODE_RANK_REWARD_WEEKLY_NO_RANK");
			this.myRank.gameObject.SetActive(false);
		}

		// 排名列表
		for (int k = 0; k < rankEntries.Count; ++k)
		{
			ZTableRankings.Entry entry = rankEntries [k];
			int rewardCount = ZRankHelper.GetRewardCountByRankType (type, entry);
			bool canInitDialog = false;
			for (int l = 0; l < rewardCount; ++l)
			{
				int itemId = ZRankHelper.GetRewardItemByRankType (type, entry, l);
				if (itemId > 0)
				{
					canInitDialog = true;
					break;
				}
			}

			if (canInitDialog)
			{
				RankRewardItem item = this.GetRankItem ();
				// k is the table index, not the count of shown rows, so a skipped entry changes
				// the following rows' shading.
				item.Init (type, entry, k);
			}
		}
	}

	private RankRewardItem GetRankItem ()
	{
		if (this._rankItemPool.Count > 0)
		{
			return this._rankItemPool.Dequeue ();
		}
		else
		{
			return GameObject.Instantiate (template.gameObject, content).GetComponent<RankRewardItem> ();
		}
	}
}
