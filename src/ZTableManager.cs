/*
 * Owns one object per data table, each registered under a string key, and fills them with text
 * taken from an asset bundle, from resource paths or from a string the caller passes in. The
 * private constructor builds every table and the key dictionary once, and Instance hands out that
 * single manager, created on first access. Every loading method walks the same dictionary and
 * calls LoadTable on each registered object, so a key decides both where its text is looked up and
 * which table receives it. The typed getters return those same objects, or pass an ID to their
 * GetEntryByID, so they see whatever the last load put there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ZTableManager
{
	/// <summary>
	/// Set by Instance on first access and never reset afterwards.
	/// </summary>
	private static ZTableManager _instance;

	/// <summary>
	/// Maps each table key to its table object. The key is the asset name in
	/// LoadTables(AssetBundle) and the file-name stem in the path-based loaders, so renaming a key
	/// changes which asset is read.
	/// </summary>
	private Dictionary<string, ZTableInterface> _tableDict;

	// common
	private ZTableM3Element _tableM3Element;
	private ZTableM3Swap _tableM3Swap;
	private ZTableM3Msg _tableM3Msg;
	#region tables
	private ZTableRoom _tableRoom;
	private ZTableFurnitureGroup _tableFurnitureGroup;
	private ZTableFurniture _tableFurniture;
	private ZTableIapStore _tableIapStore;
	private ZTableFurnitureType _tableFurnitureType;
	private ZTableBooster _tableBooster;
	private ZTableItem _tableItem;
	private ZTableAdsVideo _tableAdsVideo;
	private ZTableLevelChest _tableLevelChest;
	private ZTableMonthlySignIn _tableMonthlySignIn;
	private ZTableNewFeature _tableNewFeature;
	private ZTable7daysLogin _table7daysLogin;
	private ZTableStory _tableStory;
	private ZTableStoryContent _tableStoryContent;
	private ZTableString _tableString;
	private ZTableAdsBanner _tableAdsBanner;
	private ZTableAudio _tableAudio;
	private ZTableM3Level _tableM3Level;
	private ZTableM3Praise _tableM3Praise;
	private ZTableM3Score _tableM3Score;
	private ZTableM3Goal _tableM3Goal;
	private ZTableM3TimesPrice _tableM3TimesPrice;
	private ZTableM3StageWeekly _tableM3StageWeekly;
	private ZTableShare _tableShare;
	private ZTableBadWords _tableBadWords;
	private ZTableHouse _tableHouse;
	private ZTableAdConfig _tableAdConfig;
	private ZTablePlayerName _tablePlayerName;
	private ZTablePopDialog _tablePopDialog;
	private ZTableDailyQuest _tableDailyQuest;
	private ZTableQuestActivityReward _tableQuestActivityReward;
	private ZTableWeeklyChallengeChest _tableWeeklyChallengeChest;
	private ZTableGameConfig _tableGameConfig;
	#endregion

	/// <summary>
	/// Private, so Instance is the only way to get a manager. Every table field is assigned here
	/// and never reassigned, so a reference taken from a getter stays the same object across later
	/// loads.
	/// </summary>
	private ZTableManager()
	{
		// Dictionary.Add throws ArgumentException on a repeated key, so each table key added below
		// must be unique or construction fails.
		_tableDict = new Dictionary<string, ZTableInterface>();

		// init table instance
		_tableM3Element = new ZTableM3Element();
		_tableM3Swap = new ZTableM3Swap();
		_tableM3Msg = new ZTableM3Msg();
		// insert table instance to dict
		_tableDict.Add("m3_element", _tableM3Element);
		_tableDict.Add("m3_swap", _tableM3Swap);
		_tableDict.Add("m3_msg", _tableM3Msg);

		#region instance init
		// init table instance
		_tableRoom = new ZTableRoom();
		_tableFurnitureGroup = new ZTableFurnitureGroup();
		_tableFurniture = new ZTableFurniture();
		_tableIapStore = new ZTableIapStore();
		_tableFurnitureType = new ZTableFurnitureType();
		_tableBooster = new ZTableBooster();
		_tableItem = new ZTableItem();
		_tableAdsVideo = new ZTableAdsVideo();
		_tableLevelChest = new ZTableLevelChest();
		_tableMonthlySignIn = new ZTableMonthlySignIn();
		_tableNewFeature = new ZTableNewFeature();
		_table7daysLogin = new ZTable7daysLogin();
		_tableStory = new ZTableStory();
		_tableStoryContent = new ZTableStoryContent();
		_tableString = new ZTableString();
		_tableAdsBanner = new ZTableAdsBanner();
		_tableAudio = new ZTableAudio();
		_tableM3Level = new ZTableM3Level();
		_tableM3Praise = new ZTableM3Praise();
		_tableM3Score = new ZTableM3Score();
		_tableM3Goal = new ZTableM3Goal();
		_tableM3TimesPrice = new ZTableM3TimesPrice();
		_tableM3StageWeekly = new ZTableM3StageWeekly();
		_tableShare = new ZTableShare();
		_tableBadWords = new ZTableBadWords();
		_tableHouse = new ZTableHouse();
		_tableAdConfig = new ZTableAdConfig();
		_tablePlayerName = new ZTablePlayerName();
		_tablePopDialog = new ZTablePopDialog();
		_tableDailyQuest = new ZTableDailyQuest();
		_tableQuestActivityReward = new ZTableQuestActivityReward();
		_tableWeeklyChallengeChest = new ZTableWeeklyChallengeChest();
		_tableGameConfig = new ZTableGameConfig();
		// insert table instance to dict
		_tableDict.Add("room", _tableRoom);
		_tableDict.Add("furniture_group", _tableFurnitureGroup);
		_tableDict.Add("furniture", _tableFurniture);
		_tableDict.Add("iap_store", _tableIapStore);
		_tableDict.Add("furniture_type", _tableFurnitureType);
		_tableDict.Add("booster", _tableBooster);
		_tableDict.Add("item", _tableItem);
		_tableDict.Add("ads_video", _tableAdsVideo);
		_tableDict.Add("level_chest", _tableLevelChest);
		_tableDict.Add("monthly_sign_in", _tableMonthlySignIn);
		_tableDict.Add("new_feature", _tableNewFeature);
		_tableDict.Add("7days_login", _table7daysLogin);
		_tableDict.Add("story", _tableStory);
		_tableDict.Add("story_content", _tableStoryContent);
		_tableDict.Add("string", _tableString);
		_tableDict.Add("ads_banner", _tableAdsBanner);
		_tableDict.Add("audio", _tableAudio);
		_tableDict.Add("m3_level", _tableM3Level);
		_tableDict.Add("m3_praise", _tableM3Praise);
		_tableDict.Add("m3_score", _tableM3Score);
		_tableDict.Add("m3_goal", _tableM3Goal);
		_tableDict.Add("m3_times_price", _tableM3TimesPrice);
		_tableDict.Add("m3_stage_weekly", _tableM3StageWeekly);
		_tableDict.Add("share", _tableShare);
		_tableDict.Add("bad_words", _tableBadWords);
		_tableDict.Add("house", _tableHouse);
		_tableDict.Add("ad_config", _tableAdConfig);
		_tableDict.Add("player_name", _tablePlayerName);
		_tableDict.Add("pop_dialog", _tablePopDialog);
		_tableDict.Add("daily_quest", _tableDailyQuest);
		_tableDict.Add("quest_activity_reward", _tableQuestActivityReward);
		_tableDict.Add("weekly_challenge_chest", _tableWeeklyChallengeChest);
		_tableDict.Add("game_config", _tableGameConfig);
		#endregion
	}

	/// <summary>
	/// The first read constructs the manager and all 36 table objects. Later reads return that same
	/// object.
	/// </summary>
	public static ZTableManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ZTableManager();
			}
			return _instance;
		}
	}

	#region Table related methods

	/// <summary>
	/// Loads a json table for the specified name.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="content">Content.</param>
	public void LoadOneTable(string name, string content)
	{
		// A name that is not a registered key is ignored without any log, so a misspelled table
		// name leaves that table unloaded and gives no message.
		if (_tableDict.ContainsKey(name))
			_tableDict[name].LoadTable(content);
	}

	/// <summary>
	/// Loads the tables.
	/// </summary>
	/// <param name="bundle">Bundle.</param>
	public void LoadTables(AssetBundle bundle)
	{
		// Keys are used as asset names unchanged. For example, the "m3_level" table is read from
		// the bundle asset named "m3_level".
		string tablepath;
		foreach (KeyValuePair<string, ZTableInterface> p in _tableDict)
		{
			tablepath = p.Key;
			// The as-cast gives null both when the asset is missing and when it is not a
			// TextAsset. Either case is logged and skipped, so the remaining tables still load.
			TextAsset table = bundle.LoadAsset(tablepath, typeof(TextAsset)) as TextAsset;
			if (table == null)
			{
				Debug.LogError("Table not found: " + tablepath);
				continue;
			}

			p.Value.LoadTable(table.text);
		}
	}

	/// <summary>
	/// Loads every table for one group. With filepath "Tables" and groupId 3, the room table is
	/// looked up at "Tables/3/room_3", and if that is not found, at the default group path
	/// "Tables/0/room_0".
	/// </summary>
	public void ReloadTables(string filepath, int groupId)
	{
		int tableCount = _tableDict.Count;
		int loadCount = 0;
        foreach (KeyValuePair<string, ZTableInterface> p in _tableDict)
		{
			string tableName = p.Key;
			string tablePath = filepath + "/" + groupId + "/" + tableName + "_" + groupId;
			// CreateSync is called once per path, so a table missing from the group folder costs a
			// second synchronous lookup at the default path.
			TextAsset table = Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>(tablePath);
			// Falling back one table at a time lets a group folder hold only the tables that
			// differ from group 0; the rest come from the group 0 files.
			if (table == null)
			{
				string defaultTablePath = filepath + "/" + 0 + "/" + tableName + "_" + 0;
				table = Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>(defaultTablePath);
            }
            
			// Reached only when both the group path and the default path failed. LoadTable is not
			// called, so that table keeps whatever it held before.
			if (table == null)
			{
				Debug.LogError("Table not found: " + tableName);
				continue;
			}

			p.Value.LoadTable(table.text);
			loadCount++;
		}
    }

	/// <summary>
	/// Uses the same group-then-default lookup as ReloadTables, but also reports progress on the
	/// given task and calls Done on it exactly once. All SetProgress and Done calls happen before
	/// this method returns, because every lookup and load runs synchronously.
	/// </summary>
	public void AddLoadTableTasks(string filepath, int groupId, InitTask task)
	{
		int tableCount = _tableDict.Count;
		int loadCount = 0;
		foreach (KeyValuePair<string, ZTableInterface> p in _tableDict)
		{
			string tableName = p.Key;
			string tablePath = filepath + "/" + groupId + "/" + tableName + "_" + groupId;
			TextAsset table = Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>(tablePath);
			if (table == null)
			{
				string defaultTablePath = filepath + "/" + 0 + "/" + tableName + "_" + 0;
				table = Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>(defaultTablePath);
			}

			if (table == null)
			{
				Debug.LogError("Table not found: " + tableName);
				continue;
			}

			p.Value.LoadTable(table.text);
			loadCount++;
			// Progress is loaded tables divided by registered tables. The float cast keeps this
			// from being integer division, which would report 0 until the end. With 36 tables, the
			// ninth successful load reports 9/36 = 0.25. Skipped tables never advance the count,
			// so progress can stop below 1.
			task.SetProgress((float)loadCount / tableCount);
			// Done is reached here only when every table has loaded.
			if(loadCount == tableCount)
				task.Done();
		}
		// If any table was skipped, loadCount stays below tableCount, so Done is called here.
		if (loadCount < tableCount)
			task.Done();
	}

	/// <summary>
	/// Loads only the default set, reading each key with the suffix "_0" directly under filepath
	/// with no group folder, for example "Tables/room_0" rather than "Tables/0/room_0". Missing
	/// tables are logged and skipped.
	/// </summary>
	public void LoadTables(string filepath)
	{
		foreach (KeyValuePair<string, ZTableInterface> p in _tableDict)
		{
			string tablepath = filepath + "/" + p.Key + "_0";
			TextAsset table = Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>(tablepath);
			if (table == null)
			{
				Debug.LogError("Table not found: " + tablepath);
				continue;
			}

			p.Value.LoadTable(table.text);
		}
	}
	#endregion

	/// <summary>
	/// Gets the m3 element table.
	/// </summary>
	/// <returns>The m3 element table.</returns>
	public ZTableM3Element GetM3Element()
	{
		return _tableM3Element;
	}

	/// <summary>
	/// Gets the m3 element entry by ID.
	/// </summary>
	/// <returns>The m3 element entry by ID.</returns>
	/// <param name="id">Identifier.</param>
	public ZTableM3Element.Entry GetM3ElementByID(TaldaVel.ZElementName id)
	{
		// The ID type differs per table to match its GetEntryByID. This one takes a
		// TaldaVel.ZElementName; others below take an int or a string.
		return _tableM3Element.GetEntryByID(id);
	}

	/// <summary>
	/// The swap and message tables follow the same pattern. The table getter returns the object
	/// built in the constructor, and the ByID getter passes a string key through unchanged.
	/// </summary>
	public ZTableM3Swap GetM3Swap()
	{
		return _tableM3Swap;
	}

	public ZTableM3Swap.Entry GetM3SwapByID(string id)
	{
		return _tableM3Swap.GetEntryByID(id);
	}

	public ZTableM3Msg GetM3Msg()
	{
		return _tableM3Msg;
	}

	public ZTableM3Msg.Entry GetM3MsgByID(string id)
	{
		return _tableM3Msg.GetEntryByID(id);
	}

	#region Tables and Methods

	/// <summary>
	/// Each pair below returns the table built in the constructor and passes the ID through
	/// unchanged. These are the objects the load methods fill, so a lookup made before any load
	/// runs against a freshly constructed table.
	/// </summary>
	public ZTableRoom GetRoom()
	{
		return _tableRoom;
	}
	public ZTableRoom.Entry GetRoomByID(int id)
	{
		return _tableRoom.GetEntryByID(id);
	}

	public ZTableFurnitureGroup GetFurnitureGroup()
	{
		return _tableFurnitureGroup;
	}
	public ZTableFurnitureGroup.Entry GetFurnitureGroupByID(int id)
	{
		return _tableFurnitureGroup.GetEntryByID(id);
	}

	public ZTableFurniture GetFurniture()
	{
		return _tableFurniture;
	}
	public ZTableFurniture.Entry GetFurnitureByID(int id)
	{
		return _tableFurniture.GetEntryByID(id);
	}

	public ZTableIapStore GetIapStore()
	{
		return _tableIapStore;
	}
	public ZTableIapStore.Entry GetIapStoreByID(int id)
	{
		return _tableIapStore.GetEntryByID(id);
	}

	public ZTableFurnitureType GetFurnitureType()
	{
		return _tableFurnitureType;
	}
	public ZTableFurnitureType.Entry GetFurnitureTypeByID(int id)
	{
		return _tableFurnitureType.GetEntryByID(id);
	}

	public ZTableBooster GetBooster()
	{
		return _tableBooster;
	}
	/// <summary>
	/// Booster entries are keyed by string, unlike the int keys of the tables around it, so callers
	/// must pass the table's string ID.
	/// </summary>
	public ZTableBooster.Entry GetBoosterByID(string id)
	{
		return _tableBooster.GetEntryByID(id);
	}

	public ZTableItem GetItem()
	{
		return _tableItem;
	}
	public ZTableItem.Entry GetItemByID(int id)
	{
		return _tableItem.GetEntryByID(id);
	}

	public ZTableAdsVideo GetAdsVideo()
	{
		return _tableAdsVideo;
	}
	public ZTableAdsVideo.Entry GetAdsVideoByID(string id)
	{
		return _tableAdsVideo.GetEntryByID(id);
	}

	public ZTableLevelChest GetLevelChest()
	{
		return _tableLevelChest;
	}
	public ZTableLevelChest.Entry GetLevelChestByID(int id)
	{
		return _tableLevelChest.GetEntryByID(id);
	}

	public ZTableMonthlySignIn GetMonthlySignIn()
	{
		return _tableMonthlySignIn;
	}
	public ZTableMonthlySignIn.Entry GetMonthlySignInByID(int id)
	{
		return _tableMonthlySignIn.GetEntryByID(id);
	}

	public ZTableNewFeature GetNewFeature()
	{
		return _tableNewFeature;
	}
	public ZTableNewFeature.Entry GetNewFeatureByID(string id)
	{
		return _tableNewFeature.GetEntryByID(id);
	}
	/// <summary>
	/// Registered under the key "7days_login", so its files are named from that key, for example
	/// "7days_login_0".
	/// </summary>
	public ZTable7daysLogin Get7daysLogin()
	{
		return _table7daysLogin;
	}
	public ZTable7daysLogin.Entry Get7daysLoginByID(int id)
	{
		return _table7daysLogin.GetEntryByID(id);
	}
	public ZTableStory GetStory()
	{
		return _tableStory;
	}
	/// <summary>
	/// Story entries take a string ID, while the story content table below takes an int.
	/// </summary>
	public ZTableStory.Entry GetStoryByID(string id)
	{
		return _tableStory.GetEntryByID(id);
	}

	public ZTableStoryContent GetStoryContent()
	{
		return _tableStoryContent;
	}
	public ZTableStoryContent.Entry GetStoryContentByID(int id)
	{
		return _tableStoryContent.GetEntryByID(id);
	}

	/// <summary>
	/// Returns the table registered under the key "string"; it has nothing to do with
	/// object.ToString.
	/// </summary>
	public ZTableString GetString()
	{
		return _tableString;
	}
	public ZTableString.Entry GetStringByID(string id)
	{
		return _tableString.GetEntryByID(id);
	}

	public ZTableAdsBanner GetAdsBanner()
	{
		return _tableAdsBanner;
	}
	public ZTableAdsBanner.Entry GetAdsBannerByID(int id)
	{
		return _tableAdsBanner.GetEntryByID(id);
	}

	public ZTableAudio GetAudio()
	{
		return _tableAudio;
	}
	public ZTableAudio.Entry GetAudioByID(int id)
	{
		return _tableAudio.GetEntryByID(id);
	}

	public ZTableM3Level GetM3Level()
	{
		return _tableM3Level;
	}
	public ZTableM3Level.Entry GetM3LevelByID(int id)
	{
		return _tableM3Level.GetEntryByID(id);
	}

	public ZTableM3Praise GetM3Praise()
	{
		return _tableM3Praise;
	}
	public ZTableM3Praise.Entry GetM3PraiseByID(int id)
	{
		return _tableM3Praise.GetEntryByID(id);
	}

	public ZTableM3Score GetM3Score()
	{
		return _tableM3Score;
	}
	public ZTableM3Score.Entry GetM3ScoreByID(string id)
	{
		return _tableM3Score.GetEntryByID(id);
	}

	public ZTableM3Goal GetM3Goal()
	{
		return _tableM3Goal;
	}
	/// <summary>
	/// Goal entries are keyed by the TaldaVel.ZLvTarget enum rather than by a number or a string.
	/// </summary>
	public ZTableM3Goal.Entry GetM3GoalByID(TaldaVel.ZLvTarget id)
	{
		return _tableM3Goal.GetEntryByID(id);
	}

	public ZTableM3TimesPrice GetM3TimesPrice()
	{
		return _tableM3TimesPrice;
	}
	public ZTableM3TimesPrice.Entry GetM3TimesPriceByID(int id)
	{
		return _tableM3TimesPrice.GetEntryByID(id);
	}

	public ZTableM3StageWeekly GetM3StageWeekly()
	{
		return _tableM3StageWeekly;
	}
	public ZTableM3StageWeekly.Entry GetM3StageWeeklyByID(int id)
	{
		return _tableM3StageWeekly.GetEntryByID(id);
	}

	public ZTableShare GetShare()
	{
		return _tableShare;
	}
	/// <summary>
	/// Share entries are looked up by string, like the score, story and ads video tables.
	/// </summary>
	public ZTableShare.Entry GetShareByID(string id)
	{
		return _tableShare.GetEntryByID(id);
	}

	public ZTableBadWords GetBadWords()
	{
		return _tableBadWords;
	}
	public ZTableBadWords.Entry GetBadWordsByID(int id)
	{
		return _tableBadWords.GetEntryByID(id);
	}

	public ZTableHouse GetHouse()
	{
		return _tableHouse;
	}
	public ZTableHouse.Entry GetHouseByID(int id)
	{
		return _tableHouse.GetEntryByID(id);
	}

	public ZTableAdConfig GetAdConfig()
	{
		return _tableAdConfig;
	}
	public ZTableAdConfig.Entry GetAdConfigByID(int id)
	{
		return _tableAdConfig.GetEntryByID(id);
	}

	public ZTablePlayerName GetPlayerName()
	{
		return _tablePlayerName;
	}
	public ZTablePlayerName.Entry GetPlayerNameByID(int id)
	{
		return _tablePlayerName.GetEntryByID(id);
	}
	public ZTablePopDialog GetPopDialog()
	{
		return _tablePopDialog;
	}
	public ZTablePopDialog.Entry GetPopDialogByID(int id)
	{
		return _tablePopDialog.GetEntryByID(id);
	}
	public ZTableDailyQuest GetDailyQuest()
	{
		return _tableDailyQuest;
	}
	public ZTableDailyQuest.Entry GetDailyQuestByID(int id)
	{
		return _tableDailyQuest.GetEntryByID(id);
	}
	public ZTableQuestActivityReward GetQuestActivityReward()
	{
		return _tableQuestActivityReward;
	}
	public ZTableQuestActivityReward.Entry GetQuestActivityRewardByID(int id)
	{
		return _tableQuestActivityReward.GetEntryByID(id);
	}
	public ZTableWeeklyChallengeChest GetWeeklyChallengeChest()
	{
		return _tableWeeklyChallengeChest;
	}
	public ZTableWeeklyChallengeChest.Entry GetWeeklyChallengeChestByID(int id)
	{
		return _tableWeeklyChallengeChest.GetEntryByID(id);
	}
	public ZTableGameConfig GetGameConfig()
	{
		return _tableGameConfig;
	}
	/// <summary>
	/// Like every getter here, this reads from the table filled by the last load. If no load found
	/// a "game_config" asset, the lookup runs against the unloaded table.
	/// </summary>
	public ZTableGameConfig.Entry GetGameConfigByID(int id)
	{
		return _tableGameConfig.GetEntryByID(id);
	}
	#endregion
}
