/*
 * Base leaderboard row used by list items and by the pinned self rows. Init must run once before
 * SetItemData, because it caches the avatar's starting sprite and the rank cap from the last
 * rankings entry, and parents medal effects under the flags. SetItemData then picks a rank flag or
 * number, marks the local player's row, and fills names, score and avatar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RankItemBase : MonoBehaviour {

	public GameObject[] rankFlags;
	public Text rank;
	public GameObject otherBg;
	public GameObject selfBg;
	public Image avatar;
	public Text gName;
	public Text fbName;
	public Text score;
	protected Sprite _defaultAvatar;
	protected int _maxRank;

	public void Init ()
	{
		this._defaultAvatar = this.avatar.overrideSprite;

		List<ZTableRankings.Entry> entries = ZTableManager.Instance.GetRankings().entries;
		int last = entries.Count - 1;
		this._maxRank = entries [last].RightRankRegion;

		// 生成奖杯特效
		for (int i = 0; i < rankFlags.Length - 1; ++i)
		{
			GameObject fx = Singleton<ZResourceManager>.Instance.CreateSync<GameObject> ("Main/FX/FX_Ranking_medal" + (i + 1), true);
			if (fx != null)
			{
				fx.transform.SetParent (rankFlags [i].transform);
				fx.transform.localPosition = new Vector3 (0, 0, 0);
			}
		}
	}

	public virtual void SetItemData (int index, UIRankItemData data)
	{
		if (!gameObject.activeSelf)
		{
			return;
		}

		if (data != null)
		{
			int leftDisplay = 3;
			// Ranks are zero-based: ranks 0 to 2 light their own flag, and any rank of 3 or more
			// lights the flag at index 3 and prints a number. For example, rank 7 with a cap of
			// 100 shows "8", and rank 150 shows "100+".
			int displayIdx = Mathf.Min (leftDisplay, (int)data.rank);
			for (int i = 0; i < rankFlags.Length; i++)
			{
				if (i == displayIdx)
				{
					rankFlags [i].SetActive (true);
				}
				else
				{
					rankFlags [i].SetActive (false);
				}
			}

			if (data.rank >= leftDisplay)
			{
				if (data.rank >= this._maxRank)
				{
					this.rank.text = _maxRank.ToString () + "+";
				}
				else
				{
					this.rank.text = (data.rank + 1).ToString ();
				}
			}

			string myUid = Singleton<FennoDorRuntime>.Instance.UserData.GetUserId ();
			bool isSelf = myUid == data.uid;
			selfBg.SetActive (isSelf);
			otherBg.SetActive (!isSelf);

			ZUserData userData = Singleton<FennoDorRuntime>.Instance.UserData;
			if (data.uid == userData.GetUserId ())
			{
				this.gName.text = userData.GetUserName ();
				this.fbName.text = userData.FacebookName;
			}
			else
			{
				this.gName.text = data.userName;
				this.fbName.text = data.fbName;
			}

			this.score.text = data.score.ToString ();
			// Resetting to the cached default first keeps a reused row from showing the previous
			// player's avatar while the URL loads.
			avatar.overrideSprite = _defaultAvatar;
			if (!string.IsNullOrEmpty (data.avatarUrl))
			{
				GameUtils.OverrideSpriteByURL (this, avatar, data.avatarUrl, true);
			}
		}
	}
}
