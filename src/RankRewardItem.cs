/*
 * Builds one row of a reward table. It lights a medal flag or shows a rank range, then adds an
 * icon and count for each reward of the entry whose id is above zero. RankReward pairs the Image
 * and Text found under children named "icon" and "num". The template seeds the pool, so the first
 * reward reuses it and later ones are instantiated into grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RankReward
{
	public Image icon;
	public Text num;
}

public class RankRewardItem : MonoBehaviour
{
	public GameObject[] rankFlags;
	public Text rank;
	public GameObject template;
	public Transform grid;
	public GameObject bg;

	private Queue<GameObject> _rewardItemPool = new Queue<GameObject>();

	public void Init (RankType type, ZTableRankings.Entry entry, int index)
	{
		// The template becomes the first pooled item, which is why it is hidden here and
		// re-enabled by GetRewardItem.
		this._rewardItemPool.Enqueue (this.template);
		template.SetActive (false);

		// Even indexes get the background, which alternates the row shading.
		bg.SetActive (index % 2 == 0);

		foreach (GameObject f in rankFlags)
		{
			f.SetActive (false);
		}
		// A single-rank region such as 2..2 lights rankFlags[1]. A range such as 4..10 lights
		// rankFlags[3] and writes both bounds.
		if (entry.LeftRankRegion == entry.RightRankRegion)
		{
			this.rankFlags [entry.LeftRankRegion - 1].SetActive (true);
		}
		else
		{
			this.rankFlags [3].SetActive (true);
			ZLocalizeLabel.SetText(this.rank, "TID_CODE_RANK_REWARD_DETAIL_2", new object[] {entry.LeftRankRegion, entry.RightRankRegion});
		}

		int rewardCount = ZRankHelper.GetRewardCountByRankType (type, entry);
		for (int j = 0; j < rewardCount; ++j)
		{
			int itemId = ZRankHelper.GetRewardItemByRankType (type, entry, j);
			int itemNum = this.GetRewardItemNumByRankType (type, entry, j);
			if (itemId > 0)
			{
				RankReward reward = this.GetRewardItem ();
				Sprite icon = Singleton<ZResourceManager>.Instance.CreateSync<Sprite> (FennoDorTableTools.GetItemIcon (itemId), false);
				reward.icon.overrideSprite = icon;
				reward.num.text = "x" + itemNum.ToString ();
			}
		}
	}

	/// <summary>
	/// Any other rank type yields a count of 0.
	/// </summary>
	private int GetRewardItemNumByRankType (RankType type, ZTableRankings.Entry entry, int idx)
	{
		int num = 0;
		if (type == RankType.Beauty)
		{
			num = entry.GetLuxuryNumByIndex (idx);
		}
		else if (type == RankType.Level)
		{
			num = entry.GetLevelNumByIndex (idx);
		}
		else if (type == RankType.Challenge)
		{
			num = entry.GetChStageNumByIndex (idx);
		}

		return num;
	}

	private RankReward GetRewardItem ()
	{
		if (this._rewardItemPool.Count > 0)
		{
			GameObject itemGo = this._rewardItemPool.Dequeue ();
			itemGo.SetActive (true);

			RankReward reward = new RankReward ();
			reward.icon = itemGo.transform.Find ("icon").GetComponent<Image> ();
			reward.num = itemGo.transform.Find ("num").GetComponent<Text> ();
			return reward;
		}

		GameObject newItemGo = GameObject.Instantiate (template, this.grid);
		newItemGo.SetActive (true);
		RankReward reward2 = new RankReward ();
		reward2.icon = newItemGo.transform.Find ("icon").GetComponent<Image> ();
		reward2.num = newItemGo.transform.Find ("num").GetComponent<Text> ();
		return reward2;
	}

}
