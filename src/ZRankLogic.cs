/*
 * Uploads the player's level, wealth and finished weekly challenge scores to server leaderboards,
 * and fetches leaderboards for the UI. Uploads fire on login, level or beauty changes, furniture
 * group gains and challenge updates, each gated on the rank feature and login. RequestRank fetches
 * the list, caches it per rank type, then fills in names and avatars in two batches, the first 20
 * and then the rest, calling back after each. A delayed timer returns the cached data if no answer
 * has arrived. The callbackOver flag, shared by these closures, stops the timeout and failure
 * paths from answering after a result was delivered.
 */
using System.Collections.Generic;
using ZJson;
using UnityEngine;
using System;
using GameEvents;

public class ZRankLogic : ZLogicBase
{
	const string KEY_USER_Name = "_userName";
	const string KEY_USER_FBNAME = "_facebookName";
	const string KEY_USER_AVATAR_URL = "_userAvatarUrl";
	const string KEY_USER_CHALLENGE_STEPLEFT = "_challengeData._stepLeft";
	/// <summary>
	/// The give-up delay passed to Delay in RequestRank.
	/// </summary>
	const int limiteTime = 30;			// give up require
	/// <summary>
	/// Indexed by casting RankType to int, so each type must map into 0..2. It holds the last good
	/// list per type and is returned on timeout or failure.
	/// </summary>
	private UIRankData[] _rankDatasCache;

	public enum RankUpdateMode
	{
		Force,
		/// <summary>
		/// The mode is sent to the server as its ordinal in UpdateRank.
		/// </summary>
		Great,	
		Less
	}

	private ZRankLogic()
	{
		_rankDatasCache = new UIRankData [3];
	}

	protected override void registerEvents()
	{
		var comp = GetEventComp();
		// Only Challenge, Level and Beauty are handled; any other type gets no callback.
		comp.Listen<ShowRank>(evt => 
		{
			if (evt.type == RankType.Challenge)
			{
				RequestRank(evt.type, evt.callback);
			}
			else if (evt.type == RankType.Level)
			{
				RequestRank(evt.type, evt.callback);
			}
			else if(evt.type == RankType.Beauty)
			{
				RequestRank(evt.type, evt.callback);
			}
		});
		comp.Listen<UpdateChallengeRank>(evt => 
		{
			SendChallengeRank();
		});
        comp.Listen<UserDataProps.Beauty>(evt =>
        {
            SendBeautyRank();
        });
        // Gaining a furniture group resends the wealth score, as a beauty change does.
        comp.Listen<ObtainFurnitureGroup>(evt =>
        {
            SendBeautyRank();
        });
        comp.Listen<UserDataProps.Level>(evt =>
        {
            SendLevelRank();
        });
		// Login resends level and beauty but not the challenge score.
		comp.Listen<LoginFinished>(evt => 
		{
			SendLevelRank();
			SendBeautyRank();
		});
	}

    void SendBeautyRank()
	{
		if (!ZNewFeatureUtils.IsFeatureUnlocked("rank"))
			return;
		if (!Singleton<FennoDorRuntime>.Instance.HasLoggedIn)
			return;

		ZUserData userData = Singleton<FennoDorRuntime>.Instance.UserData;
        
		// The beauty score is the wealth value of the owned houses.
		int value = userData.ownedHouses.GetWealthValue();
        string uid = userData.GetUserId();

        UpdateRank(RankType.Beauty, uid, value, RankUpdateMode.Force);
    }

    void SendLevelRank()
	{
		if (!ZNewFeatureUtils.IsFeatureUnlocked("rank"))
			return;
		if (!Singleton<FennoDorRuntime>.Instance.HasLoggedIn)
			return;

        ZUserData userData = Singleton<FennoDorRuntime>.Instance.UserData;
		int level = userData.GetLevel();
        string uid = userData.GetUserId();

		UpdateRank(RankType.Level, uid, level, RankUpdateMode.Force);
    }

    void SendChallengeRank()
	{
		if (!ZNewFeatureUtils.IsFeatureUnlocked("rank"))
			return;
		if (!ZNewFeatureUtils.IsFeatureUnlocked("weekly_challenge"))
			return;
        if (!Singleton<FennoDorRuntime>.Instance.HasLoggedIn)
            return;

        ZUserChallengeData challengeData = Singleton<FennoDorRuntime>.Instance.UserData.challengeData;
		// A challenge score is sent only once the challenge is Finished. It is derived from the
		// current stage and the steps used.
		if (challengeData.state == ZUserChallengeData.State.Finished)
		{
			int stageId = ZChallengeHelper.GetCurrentStageId();
            string uid = Singleton<FennoDorRuntime>.Instance.UserData.GetUserId();
			long score = ZRankHelper.GetChallengeRankScore(stageId, challengeData.stepUsed);

			UpdateRank(RankType.Challenge, uid, score, RankUpdateMode.Force);
		}
    }

	void RequestRank(RankType type, Action<bool, RankType, UIRankData> callback)
	{
		bool callbackOver = false;
		// If nothing has answered by the delay, the caller gets false and whatever list is cached
		// for this type.
		this.Delay(limiteTime, () => 
		{
			if(!callbackOver)
			{
				callback(false, type, _rankDatasCache[(int)type]);
				callbackOver = true;
			}
		});
		
		string rankId = ZRankHelper.GetRankIdByType(type);
		int maxCount = ZRankHelper.GetMaxRankRegion();

		// Requests ranks 0 through maxCount - 1.
		Singleton<FennoDorNetwork>.Instance.RequestRank(rankId, 0, maxCount - 1, 20, (ok, rankData) => 
		{

			// A failed or empty reply falls back to the cached list, passing the server's ok flag
			// through.
			if (ok && rankData != null && rankData.rankList != null && rankData.rankList.Count > 0)
			{
				List<RankItemData> rankJsonList = rankData.rankList;
				
				var items = new List<UIRankItemData>();
                var uidIndexDic = new Dictionary<string, int>();

                for (int i = 0; i < rankJsonList.Count; i++)
				{
					var item = rankJsonList[i];
                    // Maps each uid to its list position so brief results can be written back.
                    // Uids must be unique, because Add throws on a repeat.
                    uidIndexDic.Add(item.uid, i);
                    // Name, Facebook name and avatar start empty and stepLeft starts at -1 until
                    // GetUserBriefs fills them.
                    var itemUiData = new UIRankItemData(item.uid, item.score, item.rank, string.Empty,
							string.Empty, string.Empty, -1);
					items.Add(itemUiData);
				}

                //存储服务器返回的数据
                var uiRankData = new UIRankData(rankData.rankId, rankData.selfRank, items);
				// Cached before the briefs arrive, so a timeout meanwhile returns entries without
				// names.
				_rankDatasCache[(int)type] = uiRankData;

				// With 35 entries the batches are 20 and 15. With 12 entries frontNum becomes 12
				// and over is true, so there is a single batch.
				int frontNum = 20;
				bool over = false;
				if (rankJsonList.Count < frontNum)
				{
					over = true;
					frontNum = rankJsonList.Count;
				}
                //先获取前20名玩家数据
                List<string> uids = new List<string>();
				for (int i = 0; i < frontNum; i++)
				{
					uids.Add(rankJsonList[i].uid);
				}

				// A successful first batch calls back even if the timeout has already done so.
				GetUserBriefs(type, uids, uidIndexDic, uiRankData, success =>
				{
					if (success)
					{
						//返回给界面
						callback(true, type, uiRankData);
                        //获取基本数据完成，设置回调已执行
                        if (!callbackOver)
							callbackOver = true;
                        //如果还有后续玩家，则继续加载
                        if (!over)
						{
							List<string> nextUids = new List<string>();
							for (int i = frontNum; i < rankJsonList.Count; i++)
							{
								nextUids.Add(rankJsonList[i].uid);
							}
							// The second batch fills the same uiRankData and calls back again. A
							// failure here sends no callback.
							this.GetUserBriefs(type, nextUids, uidIndexDic, uiRankData,
								(success2) => 
								{
									if (success2)
									{
										callback(true, type, uiRankData);
									}
								});
						}
					}
					else if(!callbackOver)
					{
						// If the first batch fails, the ranks are still delivered as a success,
						// only without names.
						callback(true, type, uiRankData);
						callbackOver = true;
					}
				});
				
			}
			else if (!callbackOver)
			{
				callback(ok, type, _rankDatasCache[(int)type]);
				callbackOver = true;
			}
		});
	}

    /// <summary>
    /// 将返回的用户基础数据赋给排行榜列表
    /// </summary>
	private void GetUserBriefs(RankType type, List<string> uids, Dictionary<string, int> uidIndexDic,
		UIRankData uiRankData, System.Action<bool> callback)
	{
        float currentTime = Time.time;
		var userFieldsList = GetUserFields(type);

		Singleton<FennoDorNetwork>.Instance.GetUserBriefs(IdType.USERID, uids, userFieldsList, (success, userBriefs) =>
		{
            Debug.Log("GetUserBriefs cost time:" + (Time.time - currentTime));
            if (success && userBriefs != null)
			{
				UserBrief item = null;
				foreach (var iterator in userBriefs)
				{
					item = iterator.Value;

					int index = 0;
					// Briefs for unknown uids, or null briefs, are ignored.
					if (item != null && uidIndexDic.TryGetValue(iterator.Key, out index))
					{
						var uiItemData = uiRankData.rankList[index];

						string userName = string.Empty;
						item.Data.GetFieldUnescape(ref userName, KEY_USER_Name, string.Empty);
						string fbName = string.Empty;
						item.Data.GetFieldUnescape(ref fbName, KEY_USER_FBNAME, string.Empty);
						string avatarUrl = string.Empty;
						item.Data.GetFieldUnescape(ref avatarUrl, KEY_USER_AVATAR_URL, string.Empty);
						int stepLeft = ZRankHelper.JsonParseInt(item.Data, KEY_USER_CHALLENGE_STEPLEFT);

						uiItemData.userName = userName;
						uiItemData.fbName = fbName;
						uiItemData.avatarUrl = avatarUrl;
						uiItemData.stepLeft = stepLeft;
					}
				}
                // Reports success even when some requested uids got no brief.
                callback(true);
            }
			else
			{
                callback(false);
			}
		});
	}

    //更新排行榜服务器数据
	private void UpdateRank(RankType type, string uid, long score, RankUpdateMode mode)
	{
		string rankId = ZRankHelper.GetRankIdByType(type);
		// The mode enum is sent as its int value.
		Singleton<FennoDorNetwork>.Instance.UpdateRank(rankId, uid, score, (int)mode); 
	}

    //返回要排行榜
	List<string> GetUserFields(RankType type)
	{
		// Challenge lists also request the steps left, which fills stepLeft; other types request
		// only name, Facebook name and avatar.
		var userFields = new List<string>();
		userFields.Add(KEY_USER_Name);
		userFields.Add(KEY_USER_FBNAME);
		userFields.Add(KEY_USER_AVATAR_URL);
        if (type == RankType.Challenge)
        {
            userFields.Add(KEY_USER_CHALLENGE_STEPLEFT);
        }
        return userFields;
	}
}
