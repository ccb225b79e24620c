/*
 * Turns the game_config JSON text into typed rows. LoadTable parses the text, requires a top-level
 * array, builds one Entry per element and indexes it by id; GetEntryByID and entries then hand the
 * rows out. Entry.Load reads every column three ways from its JSON element: as text into strDic
 * keyed by column name, as text into strCol at the slot the _ID enum gives, and as an int into a
 * private field. The KEY_ strings, the _ID values and the Entry fields must stay in step. Each
 * LoadTable replaces what an earlier call stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game_config table: global numbers of the game, read from row 1.
/// </summary>
[System.Serializable]
public class ZTableGameConfig : ZTableInterface
{
	/// <summary>
	/// Column names as they appear as keys in each JSON row. Load passes each one to both string
	/// reads and to the int read, and GetValue looks text up by these same strings.
	/// </summary>
	public static readonly string KEY_ID                               = "id";
	public static readonly string KEY_INIT_COIN                        = "init_coin";
	public static readonly string KEY_INIT_GEM                         = "init_gem";
	public static readonly string KEY_MAX_ENERGY                       = "max_energy";
	public static readonly string KEY_PER_ENERGY_RECOVER_CD            = "per_energy_recover_cd";
	public static readonly string KEY_ENTER_LIFE                       = "enter_life";
	public static readonly string KEY_ENTER_M3_ENERGY                  = "enter_m3_energy";
	public static readonly string KEY_SUCCESS_M3_ENERGY                = "success_m3_energy";
	public static readonly string KEY_REFILL_ENERGY_PRICE              = "refill_energy_price";
	public static readonly string KEY_FRIEND_EVERYDAY_ENERGY_LIMIT     = "friend_everyday_energy_limit";
	public static readonly string KEY_M3_BUY_STEP_NUM                  = "m3_buy_step_num";
	public static readonly string KEY_M3_BUY_TIME_NUM                  = "m3_buy_time_num";
	public static readonly string KEY_M3_DIFFICULTY_OPEN_LEVEL         = "m3_difficulty_open_level";
	public static readonly string KEY_M3_ENERGY_OPEN_LEVEL             = "m3_energy_open_level";
	public static readonly string KEY_M3_ENERGY_BOMB_CAPACITY          = "m3_energy_bomb_capacity";
	public static readonly string KEY_M3_ENERGY_NUM                    = "m3_energy_num";
	public static readonly string KEY_M3_MAX_ENERGY                    = "m3_max_energy";
	public static readonly string KEY_M3_LIMIT_COMBINE_MAX             = "m3_limit_combine_max";
	public static readonly string KEY_M3_DROP_WEIGHT_RATIO             = "m3_drop_weight_ratio";
	public static readonly string KEY_M34_ELEMENTS_CHANGE              = "m34_elements_change";
	public static readonly string KEY_M35_ELEMENTS_CHANGE              = "m35_elements_change";
	public static readonly string KEY_M36_ELEMENTS_CHANGE              = "m36_elements_change";
	public static readonly string KEY_M3_RES_STEP_LINE_H               = "m3_res_step_line_h";
	public static readonly string KEY_M3_RES_STEP_LINE_V               = "m3_res_step_line_v";
	public static readonly string KEY_M3_RES_STEP_BOMB                 = "m3_res_step_bomb";
	public static readonly string KEY_M3_COIN_LEVEL_MULTIPLY_START     = "m3_coin_level_multiply_start";
	/// <summary>
	/// The _1 and _2 columns of the ratio pair and of the gem pair each feed one slot of a
	/// two-element array in Entry rather than a field of their own.
	/// </summary>
	public static readonly string KEY_M3_COIN_LEVEL_MULTIPLY_RATIO_1   = "m3_coin_level_multiply_ratio_1";
	public static readonly string KEY_M3_COIN_LEVEL_MULTIPLY_RATIO_2   = "m3_coin_level_multiply_ratio_2";
	public static readonly string KEY_M3_COIN_LEVEL_MULTIPLY_GEM_1     = "m3_coin_level_multiply_gem_1";
	public static readonly string KEY_M3_COIN_LEVEL_MULTIPLY_GEM_2     = "m3_coin_level_multiply_gem_2";
	public static readonly string KEY_ITEM_RANDOM_NUM                  = "item_random_num";
	public static readonly string KEY_LEVEL_CHEST_UNLOCK_LV            = "level_chest_unlock_lv";
	public static readonly string KEY_BEGINNER_PACK_RECOMMEND_LEVEL    = "beginner_pack_recommend_level";
	public static readonly string KEY_HIDE_UI_UNLOCK_FUR_GROUP         = "hide_ui_unlock_fur_group";
	public static readonly string KEY_MAIL_FURNITURE_EXCHANGE_COIN     = "mail_furniture_exchange_coin";
	public static readonly string KEY_FB_LOGIN_GUIDE                   = "fb_login_guide";
	public static readonly string KEY_FB_GEM_REWARD                    = "fb_gem_reward";
	public static readonly string KEY_FIRST_RATE_LEVEL                 = "first_rate_level";
	public static readonly string KEY_RATE_US_CD                       = "rate_us_cd";
	public static readonly string KEY_SHARE_RESOURCE_VERSION           = "share_resource_version";
	public static readonly string KEY_SHARE_WIN_CONSTANT_CD            = "share_win_constant_cd";
	public static readonly string KEY_RECOMMEND_UPDATE_GUIDE           = "recommend_update_guide";
	public static readonly string KEY_SHOW_AD_LEVEL                    = "show_ad_level";
	public static readonly string KEY_SHOW_BANNER_LEVEL                = "show_banner_level";
	public static readonly string KEY_PURCHASE_REMOVE_ADS              = "purchase_remove_ads";
	public static readonly string KEY_REMOVE_ADS_GUIDE_CD              = "remove_ads_guide_cd";
	public static readonly string KEY_INTERSTITIAL_ADS_BACKSTAGE_CD    = "interstitial_ads_backstage_cd";
	public static readonly string KEY_INTERSTITIAL_ADS_CHANGE_ROOM_CD  = "interstitial_ads_change_room_cd";
	public static readonly string KEY_WEEKLY_CH_START_MOVES            = "weekly_ch_start_moves";
	public static readonly string KEY_WEEKLY_CH_PLAY_START_LEVEL       = "weekly_ch_play_start_level";
	public static readonly string KEY_WEEKLY_CH_RESTART_GEM            = "weekly_ch_restart_gem";
	public static readonly string KEY_WEEKLY_CH_MOVES_RCV_GEM          = "weekly_ch_moves_rcv_gem";
	public static readonly string KEY_WEEKLY_CH_MOVES_RCV_NUM          = "weekly_ch_moves_rcv_num";

	/// <summary>
	/// Slot of each column in Entry.strCol, listed in the same order as the KEY_ fields. ID_ID is
	/// slot 0, so each value is the zero-based position of its column.
	/// </summary>
	public enum _ID {
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_INIT_COIN = 1,
		ID_INIT_GEM = 2,
		ID_MAX_ENERGY = 3,
		ID_PER_ENERGY_RECOVER_CD = 4,
		ID_ENTER_LIFE = 5,
		ID_ENTER_M3_ENERGY = 6,
		ID_SUCCESS_M3_ENERGY = 7,
		ID_REFILL_ENERGY_PRICE = 8,
		ID_FRIEND_EVERYDAY_ENERGY_LIMIT = 9,
		ID_M3_BUY_STEP_NUM = 10,
		ID_M3_BUY_TIME_NUM = 11,
		ID_M3_DIFFICULTY_OPEN_LEVEL = 12,
		ID_M3_ENERGY_OPEN_LEVEL = 13,
		ID_M3_ENERGY_BOMB_CAPACITY = 14,
		ID_M3_ENERGY_NUM = 15,
		ID_M3_MAX_ENERGY = 16,
		ID_M3_LIMIT_COMBINE_MAX = 17,
		ID_M3_DROP_WEIGHT_RATIO = 18,
		ID_M34_ELEMENTS_CHANGE = 19,
		ID_M35_ELEMENTS_CHANGE = 20,
		ID_M36_ELEMENTS_CHANGE = 21,
		ID_M3_RES_STEP_LINE_H = 22,
		ID_M3_RES_STEP_LINE_V = 23,
		ID_M3_RES_STEP_BOMB = 24,
		ID_M3_COIN_LEVEL_MULTIPLY_START = 25,
		ID_M3_COIN_LEVEL_MULTIPLY_RATIO_1 = 26,
		ID_M3_COIN_LEVEL_MULTIPLY_RATIO_2 = 27,
		ID_M3_COIN_LEVEL_MULTIPLY_GEM_1 = 28,
		ID_M3_COIN_LEVEL_MULTIPLY_GEM_2 = 29,
		ID_ITEM_RANDOM_NUM = 30,
		ID_LEVEL_CHEST_UNLOCK_LV = 31,
		ID_BEGINNER_PACK_RECOMMEND_LEVEL = 32,
		ID_HIDE_UI_UNLOCK_FUR_GROUP = 33,
		ID_MAIL_FURNITURE_EXCHANGE_COIN = 34,
		ID_FB_LOGIN_GUIDE = 35,
		ID_FB_GEM_REWARD = 36,
		ID_FIRST_RATE_LEVEL = 37,
		ID_RATE_US_CD = 38,
		ID_SHARE_RESOURCE_VERSION = 39,
		ID_SHARE_WIN_CONSTANT_CD = 40,
		ID_RECOMMEND_UPDATE_GUIDE = 41,
		ID_SHOW_AD_LEVEL = 42,
		ID_SHOW_BANNER_LEVEL = 43,
		ID_PURCHASE_REMOVE_ADS = 44,
		ID_REMOVE_ADS_GUIDE_CD = 45,
		ID_INTERSTITIAL_ADS_BACKSTAGE_CD = 46,
		ID_INTERSTITIAL_ADS_CHANGE_ROOM_CD = 47,
		ID_WEEKLY_CH_START_MOVES = 48,
		ID_WEEKLY_CH_PLAY_START_LEVEL = 49,
		ID_WEEKLY_CH_RESTART_GEM = 50,
		ID_WEEKLY_CH_MOVES_RCV_GEM = 51,
		ID_WEEKLY_CH_MOVES_RCV_NUM = 52,
		/// <summary>
		/// A count, not a column: 53 slots, numbered 0 to 52. Load uses it for both strCol's length
		/// and its fill loop. A new column needs its value placed before this one and this one
		/// raised by one; otherwise Load's write to the new slot falls outside strCol and throws
		/// IndexOutOfRangeException.
		/// </summary>
		MAX_RECORD = 53
    }

    private const string TAB_FILE_DATA = "game_config";
    /// <summary>
    /// Rows in file order. The same Entry objects are also held in _entryByID, and LoadTable clears
    /// and refills both together.
    /// </summary>
    private List<Entry> _entries = new List<Entry>();
    /// <summary>
    /// Index from Entry.Id to its row. Dictionary.Add throws ArgumentException when two rows carry
    /// the same id, so ids in the file must be unique.
    /// </summary>
    Dictionary<int, Entry> _entryByID = new Dictionary<int, Entry>();

    public ZTableGameConfig() {}

    /// <summary>
    /// Reports the name of the table this class reads, the constant game_config.
    /// </summary>
    public string GetInstanceFile()
    {
        return TAB_FILE_DATA;
    }

    /// <summary>
    /// Hands out the live list, not a copy. A caller that adds or removes rows here changes entries
    /// but not _entryByID, so the two would no longer match.
    /// </summary>
    public List<Entry> entries { 
        get { 
            return _entries; 
        }
    }

    /// <summary>
    /// Looks the id up in _entryByID. An id not in the table, including any id before the first
    /// LoadTable, gives null rather than an exception, so callers must check the result. For
    /// example, with rows whose ids are 1 and 2, GetEntryByID(3) returns null.
    /// </summary>
    public Entry GetEntryByID( int id )
    {
        Entry entry = null;
        if(_entryByID.TryGetValue(id, out entry))
        {
            return entry;
        }

        return null;
    }

    public void LoadTable(string content)
    {
        // Both collections are emptied before parsing, so each call replaces the earlier table. If
        // LoadFromStr returns null, the method ends here with an empty table and no exception.
        _entries.Clear ();
        _entryByID.Clear();

        // Parsing goes through LoadFromStr, so an exception from JSONObject.Create is logged
        // rather than passed up to the caller.
        JSONObject jsonObj = LoadFromStr(content);
        if(jsonObj != null)
        {
            // Any top-level value other than an array, such as a single object, raises the
            // exception built by ZTableException.ErrorReader, with the parsed type in its message.
            // The collections are already cleared at that point, so the table stays empty.
            if (jsonObj.type != JSONObject.Type.ARRAY)
            {
                throw ZTableException.ErrorReader("Invalid Input data error, not valid json array! type is {0}",jsonObj.type);
            }
            else
            {
                // Each element becomes one Entry. The row is loaded before it is indexed, because
                // the dictionary key is the id that Load reads; an element without an id key
                // leaves Id at 0.
                for (int i = 0; i < jsonObj.Count; i++ )
                {
                    ZTableGameConfig.Entry entry = new ZTableGameConfig.Entry();
                    entry.Load((JSONObject)jsonObj[i]);
                    // Add is used rather than the indexer. If a row repeats an id already present,
                    // Add throws ArgumentException: rows before it stay in both collections, that
                    // row is left out of _entries, and later rows are not read.
                    _entryByID.Add(entry.Id,entry);
                    _entries.Add(entry);
                }
            }
        }
    }

    /// <summary>
    /// Parses the text into a JSONObject. Any exception is logged with Debug.LogError and turned
    /// into null, so LoadTable treats text the parser throws on as no data.
    /// </summary>
    public JSONObject LoadFromStr(string jsonStr)
    {
        try
        {
            JSONObject json = JSONObject.Create(jsonStr);
            return json;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return null;
        }
    }

    /// <summary>
    /// One parsed row. The int properties, strCol, GetValue and the two indexed getters expose the
    /// same columns in different forms, all filled only by Load. Properties read before Load return
    /// 0. GetValue must not be called before Load, because strDic is created only there and is null
    /// until then.
    /// </summary>
    public class Entry
    {
        /// <summary>
        /// Text of each column, indexed by (int)_ID and sized MAX_RECORD; for example,
        /// strCol[(int)_ID.ID_INIT_GEM] is slot 2 and holds the init_gem text. The array is public
        /// and writable, and changes made through it do not reach the int fields or strDic.
        /// </summary>
        public string[] strCol;// table column str value
        /// <summary>
        /// The same column text keyed by the KEY_ names, read through GetValue. Load builds a new
        /// dictionary on every call, so the Add calls there never meet a key left over from an
        /// earlier Load.
        /// </summary>
        Dictionary<string, string> strDic;

        /// <summary>
        /// Backing fields for the properties below. Each is set only by Load from its own column
        /// and starts at 0.
        /// </summary>
        private int _Id;
        private int _InitCoin;
        private int _InitGem;
        private int _MaxEnergy;
        private int _PerEnergyRecoverCd;
        private int _EnterLife;
        private int _EnterM3Energy;
        private int _SuccessM3Energy;
        private int _RefillEnergyPrice;
        private int _FriendEverydayEnergyLimit;
        private int _M3BuyStepNum;
        private int _M3BuyTimeNum;
        private int _M3DifficultyOpenLevel;
        private int _M3EnergyOpenLevel;
        private int _M3EnergyBombCapacity;
        private int _M3EnergyNum;
        private int _M3MaxEnergy;
        private int _M3LimitCombineMax;
        private int _M3DropWeightRatio;
        private int _M34ElementsChange;
        private int _M35ElementsChange;
        private int _M36ElementsChange;
        private int _M3ResStepLineH;
        private int _M3ResStepLineV;
        private int _M3ResStepBomb;
        private int _M3CoinLevelMultiplyStart;
        /// <summary>
        /// Bound used by GetM3CoinLevelMultiplyRatioByIndex. It must equal the length of the array
        /// below, 2, because the getter checks idx only against this count before indexing.
        /// </summary>
        public readonly int _M3CoinLevelMultiplyRatioCount = 2;
        /// <summary>
        /// Slot 0 holds column m3_coin_level_multiply_ratio_1 and slot 1 holds
        /// m3_coin_level_multiply_ratio_2, so the index is the column suffix minus one.
        /// </summary>
        private int[] _M3CoinLevelMultiplyRatio = new int[2];
        public readonly int _M3CoinLevelMultiplyGemCount = 2;
        /// <summary>
        /// Same layout as the ratio array: slot 0 comes from m3_coin_level_multiply_gem_1 and slot
        /// 1 from m3_coin_level_multiply_gem_2.
        /// </summary>
        private int[] _M3CoinLevelMultiplyGem = new int[2];
        private int _ItemRandomNum;
        private int _LevelChestUnlockLv;
        private int _BeginnerPackRecommendLevel;
        private int _HideUiUnlockFurGroup;
        private int _MailFurnitureExchangeCoin;
        private int _FbLoginGuide;
        private int _FbGemReward;
        private int _FirstRateLevel;
        private int _RateUsCd;
        private int _ShareResourceVersion;
        private int _ShareWinConstantCd;
        private int _RecommendUpdateGuide;
        private int _ShowAdLevel;
        private int _ShowBannerLevel;
        private int _PurchaseRemoveAds;
        private int _RemoveAdsGuideCd;
        private int _InterstitialAdsBackstageCd;
        private int _InterstitialAdsChangeRoomCd;
        private int _WeeklyChStartMoves;
        private int _WeeklyChPlayStartLevel;
        private int _WeeklyChRestartGem;
        private int _WeeklyChMovesRcvGem;
        private int _WeeklyChMovesRcvNum;

        public Entry() {}

        /// <summary>
        /// Read from the id column. LoadTable keys _entryByID by this value right after Load
        /// returns.
        /// </summary>
        public int Id  {
            get { return _Id; }
        }

        /// <summary>
        /// Each property from here on returns the int that Load read from the column with the
        /// matching KEY_ name, for example InitCoin from init_coin. A column missing from the row
        /// leaves the property at 0 on a new Entry.
        /// </summary>
        public int InitCoin  {
            get { return _InitCoin; }
        }

        public int InitGem  {
            get { return _InitGem; }
        }

        public int MaxEnergy  {
            get { return _MaxEnergy; }
        }

        public int PerEnergyRecoverCd  {
            get { return _PerEnergyRecoverCd; }
        }

        public int EnterLife  {
            get { return _EnterLife; }
        }

        public int EnterM3Energy  {
            get { return _EnterM3Energy; }
        }

        public int SuccessM3Energy  {
            get { return _SuccessM3Energy; }
        }

        public int RefillEnergyPrice  {
            get { return _RefillEnergyPrice; }
        }

        public int FriendEverydayEnergyLimit  {
            get { return _FriendEverydayEnergyLimit; }
        }

        public int M3BuyStepNum  {
            get { return _M3BuyStepNum; }
        }

        public int M3BuyTimeNum  {
            get { return _M3BuyTimeNum; }
        }

        public int M3DifficultyOpenLevel  {
            get { return _M3DifficultyOpenLevel; }
        }

        public int M3EnergyOpenLevel  {
            get { return _M3EnergyOpenLevel; }
        }

        public int M3EnergyBombCapacity  {
            get { return _M3EnergyBombCapacity; }
        }

        public int M3EnergyNum  {
            get { return _M3EnergyNum; }
        }

        public int M3MaxEnergy  {
            get { return _M3MaxEnergy; }
        }

        public int M3LimitCombineMax  {
            get { return _M3LimitCombineMax; }
        }

        public int M3DropWeightRatio  {
            get { return _M3DropWeightRatio; }
        }

        public int M34ElementsChange  {
            get { return _M34ElementsChange; }
        }

        public int M35ElementsChange  {
            get { return _M35ElementsChange; }
        }

        public int M36ElementsChange  {
            get { return _M36ElementsChange; }
        }

        public int M3ResStepLineH  {
            get { return _M3ResStepLineH; }
        }

        public int M3ResStepLineV  {
            get { return _M3ResStepLineV; }
        }

        public int M3ResStepBomb  {
            get { return _M3ResStepBomb; }
        }

        public int M3CoinLevelMultiplyStart  {
            get { return _M3CoinLevelMultiplyStart; }
        }

        /// <summary>
        /// Returns the ratio for idx 0 or 1, that is, column m3_coin_level_multiply_ratio_1 or
        /// m3_coin_level_multiply_ratio_2. Any other idx returns -1 without touching the array; for
        /// example, idx 2 fails idx &gt;= 2 and gives -1, and so does idx -1.
        /// </summary>
        public int GetM3CoinLevelMultiplyRatioByIndex(int idx)
        {
			if( idx < 0 ||  idx >= _M3CoinLevelMultiplyRatioCount)
			{
				return -1;
			}

			return _M3CoinLevelMultiplyRatio[idx];
        }

        /// <summary>
        /// Same rule as the ratio getter, applied to the gem pair: idx 0 or 1 selects a column, and
        /// anything else returns -1.
        /// </summary>
        public int GetM3CoinLevelMultiplyGemByIndex(int idx)
        {
			if( idx < 0 ||  idx >= _M3CoinLevelMultiplyGemCount)
			{
				return -1;
			}

			return _M3CoinLevelMultiplyGem[idx];
        }

        public int ItemRandomNum  {
            get { return _ItemRandomNum; }
        }

        public int LevelChestUnlockLv  {
            get { return _LevelChestUnlockLv; }
        }

        public int BeginnerPackRecommendLevel  {
            get { return _BeginnerPackRecommendLevel; }
        }

        public int HideUiUnlockFurGroup  {
            get { return _HideUiUnlockFurGroup; }
        }

        public int MailFurnitureExchangeCoin  {
            get { return _MailFurnitureExchangeCoin; }
        }

        public int FbLoginGuide  {
            get { return _FbLoginGuide; }
        }

        public int FbGemReward  {
            get { return _FbGemReward; }
        }

        public int FirstRateLevel  {
            get { return _FirstRateLevel; }
        }

        public int RateUsCd  {
            get { return _RateUsCd; }
        }

        public int ShareResourceVersion  {
            get { return _ShareResourceVersion; }
        }

        public int ShareWinConstantCd  {
            get { return _ShareWinConstantCd; }
        }

        public int RecommendUpdateGuide  {
            get { return _RecommendUpdateGuide; }
        }

        public int ShowAdLevel  {
            get { return _ShowAdLevel; }
        }

        public int ShowBannerLevel  {
            get { return _ShowBannerLevel; }
        }

        public int PurchaseRemoveAds  {
            get { return _PurchaseRemoveAds; }
        }

        public int RemoveAdsGuideCd  {
            get { return _RemoveAdsGuideCd; }
        }

        public int InterstitialAdsBackstageCd  {
            get { return _InterstitialAdsBackstageCd; }
        }

        public int InterstitialAdsChangeRoomCd  {
            get { return _InterstitialAdsChangeRoomCd; }
        }

        public int WeeklyChStartMoves  {
            get { return _WeeklyChStartMoves; }
        }

        public int WeeklyChPlayStartLevel  {
            get { return _WeeklyChPlayStartLevel; }
        }

        public int WeeklyChRestartGem  {
            get { return _WeeklyChRestartGem; }
        }

        public int WeeklyChMovesRcvGem  {
            get { return _WeeklyChMovesRcvGem; }
        }

        public int WeeklyChMovesRcvNum  {
            get { return _WeeklyChMovesRcvNum; }
        }

        /// <summary>
        /// Reads one JSON row into this entry. For every column it runs the same three reads: the
        /// text into strDic under the column name, the text into the column's strCol slot, and the
        /// number into its field, or into an array slot for the two ratio and two gem columns. A
        /// second Load starts from a new strCol and strDic, so earlier text is dropped. Int fields
        /// whose columns are absent from the new row keep their earlier values.
        /// </summary>
        public void Load(JSONObject obj)
        {
            // Sized by MAX_RECORD, so every slot from ID_ID (0) to ID_WEEKLY_CH_MOVES_RCV_NUM (52)
            // exists before any column is read.
            strCol = new string[(int)_ID.MAX_RECORD];
            // The loop bound and the array length both come from MAX_RECORD, so they always agree.
            for (int i = 0; i < (int)_ID.MAX_RECORD; i++)
            {
                strCol[i] = string.Empty;
            }
            // A new dictionary for each call. Reusing the old one would make the first Add below
            // throw on a second Load, since the key would already be present.
            strDic = new Dictionary<string, string>();

            string strID = String.Empty;

    		// strID is reset before each column. A read that leaves it unchanged therefore cannot
    		// carry the previous column's text into strDic.
    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ID);
            // strDic.Add accepts each key only once. The 53 KEY_ names are all distinct, so one
            // Load adds 53 keys.
            strDic.Add(KEY_ID,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ID],KEY_ID);
            // This int goes into the field behind Id, which LoadTable uses as the dictionary key.
            obj.GetField(ref _Id, KEY_ID);

    		// The same three reads for init_coin, into strDic["init_coin"], strCol[1] and
    		// _InitCoin. Every block below follows this pattern with its own key, _ID slot and
    		// field. Keeping each block's key, slot and field matched is what makes GetValue,
    		// strCol and the property agree.
    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_INIT_COIN);
            strDic.Add(KEY_INIT_COIN,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_INIT_COIN],KEY_INIT_COIN);
            obj.GetField(ref _InitCoin, KEY_INIT_COIN);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_INIT_GEM);
            strDic.Add(KEY_INIT_GEM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_INIT_GEM],KEY_INIT_GEM);
            obj.GetField(ref _InitGem, KEY_INIT_GEM);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_MAX_ENERGY);
            strDic.Add(KEY_MAX_ENERGY,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_MAX_ENERGY],KEY_MAX_ENERGY);
            obj.GetField(ref _MaxEnergy, KEY_MAX_ENERGY);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_PER_ENERGY_RECOVER_CD);
            strDic.Add(KEY_PER_ENERGY_RECOVER_CD,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PER_ENERGY_RECOVER_CD],KEY_PER_ENERGY_RECOVER_CD);
            obj.GetField(ref _PerEnergyRecoverCd, KEY_PER_ENERGY_RECOVER_CD);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ENTER_LIFE);
            strDic.Add(KEY_ENTER_LIFE,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ENTER_LIFE],KEY_ENTER_LIFE);
            obj.GetField(ref _EnterLife, KEY_ENTER_LIFE);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ENTER_M3_ENERGY);
            strDic.Add(KEY_ENTER_M3_ENERGY,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ENTER_M3_ENERGY],KEY_ENTER_M3_ENERGY);
            obj.GetField(ref _EnterM3Energy, KEY_ENTER_M3_ENERGY);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_SUCCESS_M3_ENERGY);
            strDic.Add(KEY_SUCCESS_M3_ENERGY,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_SUCCESS_M3_ENERGY],KEY_SUCCESS_M3_ENERGY);
            obj.GetField(ref _SuccessM3Energy, KEY_SUCCESS_M3_ENERGY);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_REFILL_ENERGY_PRICE);
            strDic.Add(KEY_REFILL_ENERGY_PRICE,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REFILL_ENERGY_PRICE],KEY_REFILL_ENERGY_PRICE);
            obj.GetField(ref _RefillEnergyPrice, KEY_REFILL_ENERGY_PRICE);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_FRIEND_EVERYDAY_ENERGY_LIMIT);
            strDic.Add(KEY_FRIEND_EVERYDAY_ENERGY_LIMIT,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FRIEND_EVERYDAY_ENERGY_LIMIT],KEY_FRIEND_EVERYDAY_ENERGY_LIMIT);
            obj.GetField(ref _FriendEverydayEnergyLimit, KEY_FRIEND_EVERYDAY_ENERGY_LIMIT);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_BUY_STEP_NUM);
            strDic.Add(KEY_M3_BUY_STEP_NUM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_BUY_STEP_NUM],KEY_M3_BUY_STEP_NUM);
            obj.GetField(ref _M3BuyStepNum, KEY_M3_BUY_STEP_NUM);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_BUY_TIME_NUM);
            strDic.Add(KEY_M3_BUY_TIME_NUM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_BUY_TIME_NUM],KEY_M3_BUY_TIME_NUM);
            obj.GetField(ref _M3BuyTimeNum, KEY_M3_BUY_TIME_NUM);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_DIFFICULTY_OPEN_LEVEL);
            strDic.Add(KEY_M3_DIFFICULTY_OPEN_LEVEL,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_DIFFICULTY_OPEN_LEVEL],KEY_M3_DIFFICULTY_OPEN_LEVEL);
            obj.GetField(ref _M3DifficultyOpenLevel, KEY_M3_DIFFICULTY_OPEN_LEVEL);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_ENERGY_OPEN_LEVEL);
            strDic.Add(KEY_M3_ENERGY_OPEN_LEVEL,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_ENERGY_OPEN_LEVEL],KEY_M3_ENERGY_OPEN_LEVEL);
            obj.GetField(ref _M3EnergyOpenLevel, KEY_M3_ENERGY_OPEN_LEVEL);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_ENERGY_BOMB_CAPACITY);
            strDic.Add(KEY_M3_ENERGY_BOMB_CAPACITY,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_ENERGY_BOMB_CAPACITY],KEY_M3_ENERGY_BOMB_CAPACITY);
            obj.GetField(ref _M3EnergyBombCapacity, KEY_M3_ENERGY_BOMB_CAPACITY);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_ENERGY_NUM);
            strDic.Add(KEY_M3_ENERGY_NUM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_ENERGY_NUM],KEY_M3_ENERGY_NUM);
            obj.GetField(ref _M3EnergyNum, KEY_M3_ENERGY_NUM);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_MAX_ENERGY);
            strDic.Add(KEY_M3_MAX_ENERGY,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_MAX_ENERGY],KEY_M3_MAX_ENERGY);
            obj.GetField(ref _M3MaxEnergy, KEY_M3_MAX_ENERGY);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_LIMIT_COMBINE_MAX);
            strDic.Add(KEY_M3_LIMIT_COMBINE_MAX,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_LIMIT_COMBINE_MAX],KEY_M3_LIMIT_COMBINE_MAX);
            obj.GetField(ref _M3LimitCombineMax, KEY_M3_LIMIT_COMBINE_MAX);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_DROP_WEIGHT_RATIO);
            strDic.Add(KEY_M3_DROP_WEIGHT_RATIO,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_DROP_WEIGHT_RATIO],KEY_M3_DROP_WEIGHT_RATIO);
            obj.GetField(ref _M3DropWeightRatio, KEY_M3_DROP_WEIGHT_RATIO);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M34_ELEMENTS_CHANGE);
            strDic.Add(KEY_M34_ELEMENTS_CHANGE,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M34_ELEMENTS_CHANGE],KEY_M34_ELEMENTS_CHANGE);
            obj.GetField(ref _M34ElementsChange, KEY_M34_ELEMENTS_CHANGE);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M35_ELEMENTS_CHANGE);
            strDic.Add(KEY_M35_ELEMENTS_CHANGE,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M35_ELEMENTS_CHANGE],KEY_M35_ELEMENTS_CHANGE);
            obj.GetField(ref _M35ElementsChange, KEY_M35_ELEMENTS_CHANGE);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M36_ELEMENTS_CHANGE);
            strDic.Add(KEY_M36_ELEMENTS_CHANGE,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M36_ELEMENTS_CHANGE],KEY_M36_ELEMENTS_CHANGE);
            obj.GetField(ref _M36ElementsChange, KEY_M36_ELEMENTS_CHANGE);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_RES_STEP_LINE_H);
            strDic.Add(KEY_M3_RES_STEP_LINE_H,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_RES_STEP_LINE_H],KEY_M3_RES_STEP_LINE_H);
            obj.GetField(ref _M3ResStepLineH, KEY_M3_RES_STEP_LINE_H);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_RES_STEP_LINE_V);
            strDic.Add(KEY_M3_RES_STEP_LINE_V,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_RES_STEP_LINE_V],KEY_M3_RES_STEP_LINE_V);
            obj.GetField(ref _M3ResStepLineV, KEY_M3_RES_STEP_LINE_V);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_RES_STEP_BOMB);
            strDic.Add(KEY_M3_RES_STEP_BOMB,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_RES_STEP_BOMB],KEY_M3_RES_STEP_BOMB);
            obj.GetField(ref _M3ResStepBomb, KEY_M3_RES_STEP_BOMB);

    		// m3_coin_level_multiply_start is still a single field; only the four columns after it
    		// use arrays.
    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_COIN_LEVEL_MULTIPLY_START);
            strDic.Add(KEY_M3_COIN_LEVEL_MULTIPLY_START,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_COIN_LEVEL_MULTIPLY_START],KEY_M3_COIN_LEVEL_MULTIPLY_START);
            obj.GetField(ref _M3CoinLevelMultiplyStart, KEY_M3_COIN_LEVEL_MULTIPLY_START);

    		// The two ratio columns go into array slots 0 and 1 rather than separate fields, so
    		// they are reached through GetM3CoinLevelMultiplyRatioByIndex. Their strCol slots are
    		// 26 and 27.
    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_COIN_LEVEL_MULTIPLY_RATIO_1);
            strDic.Add(KEY_M3_COIN_LEVEL_MULTIPLY_RATIO_1,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_COIN_LEVEL_MULTIPLY_RATIO_1],KEY_M3_COIN_LEVEL_MULTIPLY_RATIO_1);
            // Passing the array element by ref lets GetField write straight into slot 0.
            obj.GetField(ref _M3CoinLevelMultiplyRatio[0], KEY_M3_COIN_LEVEL_MULTIPLY_RATIO_1);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_COIN_LEVEL_MULTIPLY_RATIO_2);
            strDic.Add(KEY_M3_COIN_LEVEL_MULTIPLY_RATIO_2,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_COIN_LEVEL_MULTIPLY_RATIO_2],KEY_M3_COIN_LEVEL_MULTIPLY_RATIO_2);
            obj.GetField(ref _M3CoinLevelMultiplyRatio[1], KEY_M3_COIN_LEVEL_MULTIPLY_RATIO_2);

    		// The gem columns likewise fill _M3CoinLevelMultiplyGem[0] and [1], with strCol slots
    		// 28 and 29.
    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_COIN_LEVEL_MULTIPLY_GEM_1);
            strDic.Add(KEY_M3_COIN_LEVEL_MULTIPLY_GEM_1,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_COIN_LEVEL_MULTIPLY_GEM_1],KEY_M3_COIN_LEVEL_MULTIPLY_GEM_1);
            obj.GetField(ref _M3CoinLevelMultiplyGem[0], KEY_M3_COIN_LEVEL_MULTIPLY_GEM_1);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_M3_COIN_LEVEL_MULTIPLY_GEM_2);
            strDic.Add(KEY_M3_COIN_LEVEL_MULTIPLY_GEM_2,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_M3_COIN_LEVEL_MULTIPLY_GEM_2],KEY_M3_COIN_LEVEL_MULTIPLY_GEM_2);
            obj.GetField(ref _M3CoinLevelMultiplyGem[1], KEY_M3_COIN_LEVEL_MULTIPLY_GEM_2);

    		// From here on, each block again reads one column into one field, filling slots 30 to
    		// 52.
    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_ITEM_RANDOM_NUM);
            strDic.Add(KEY_ITEM_RANDOM_NUM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_ITEM_RANDOM_NUM],KEY_ITEM_RANDOM_NUM);
            obj.GetField(ref _ItemRandomNum, KEY_ITEM_RANDOM_NUM);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_LEVEL_CHEST_UNLOCK_LV);
            strDic.Add(KEY_LEVEL_CHEST_UNLOCK_LV,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_LEVEL_CHEST_UNLOCK_LV],KEY_LEVEL_CHEST_UNLOCK_LV);
            obj.GetField(ref _LevelChestUnlockLv, KEY_LEVEL_CHEST_UNLOCK_LV);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_BEGINNER_PACK_RECOMMEND_LEVEL);
            strDic.Add(KEY_BEGINNER_PACK_RECOMMEND_LEVEL,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_BEGINNER_PACK_RECOMMEND_LEVEL],KEY_BEGINNER_PACK_RECOMMEND_LEVEL);
            obj.GetField(ref _BeginnerPackRecommendLevel, KEY_BEGINNER_PACK_RECOMMEND_LEVEL);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_HIDE_UI_UNLOCK_FUR_GROUP);
            strDic.Add(KEY_HIDE_UI_UNLOCK_FUR_GROUP,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_HIDE_UI_UNLOCK_FUR_GROUP],KEY_HIDE_UI_UNLOCK_FUR_GROUP);
            obj.GetField(ref _HideUiUnlockFurGroup, KEY_HIDE_UI_UNLOCK_FUR_GROUP);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_MAIL_FURNITURE_EXCHANGE_COIN);
            strDic.Add(KEY_MAIL_FURNITURE_EXCHANGE_COIN,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_MAIL_FURNITURE_EXCHANGE_COIN],KEY_MAIL_FURNITURE_EXCHANGE_COIN);
            obj.GetField(ref _MailFurnitureExchangeCoin, KEY_MAIL_FURNITURE_EXCHANGE_COIN);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_FB_LOGIN_GUIDE);
            strDic.Add(KEY_FB_LOGIN_GUIDE,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FB_LOGIN_GUIDE],KEY_FB_LOGIN_GUIDE);
            obj.GetField(ref _FbLoginGuide, KEY_FB_LOGIN_GUIDE);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_FB_GEM_REWARD);
            strDic.Add(KEY_FB_GEM_REWARD,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FB_GEM_REWARD],KEY_FB_GEM_REWARD);
            obj.GetField(ref _FbGemReward, KEY_FB_GEM_REWARD);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_FIRST_RATE_LEVEL);
            strDic.Add(KEY_FIRST_RATE_LEVEL,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_FIRST_RATE_LEVEL],KEY_FIRST_RATE_LEVEL);
            obj.GetField(ref _FirstRateLevel, KEY_FIRST_RATE_LEVEL);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_RATE_US_CD);
            strDic.Add(KEY_RATE_US_CD,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_RATE_US_CD],KEY_RATE_US_CD);
            obj.GetField(ref _RateUsCd, KEY_RATE_US_CD);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_SHARE_RESOURCE_VERSION);
            strDic.Add(KEY_SHARE_RESOURCE_VERSION,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_SHARE_RESOURCE_VERSION],KEY_SHARE_RESOURCE_VERSION);
            obj.GetField(ref _ShareResourceVersion, KEY_SHARE_RESOURCE_VERSION);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_SHARE_WIN_CONSTANT_CD);
            strDic.Add(KEY_SHARE_WIN_CONSTANT_CD,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_SHARE_WIN_CONSTANT_CD],KEY_SHARE_WIN_CONSTANT_CD);
            obj.GetField(ref _ShareWinConstantCd, KEY_SHARE_WIN_CONSTANT_CD);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_RECOMMEND_UPDATE_GUIDE);
            strDic.Add(KEY_RECOMMEND_UPDATE_GUIDE,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_RECOMMEND_UPDATE_GUIDE],KEY_RECOMMEND_UPDATE_GUIDE);
            obj.GetField(ref _RecommendUpdateGuide, KEY_RECOMMEND_UPDATE_GUIDE);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_SHOW_AD_LEVEL);
            strDic.Add(KEY_SHOW_AD_LEVEL,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_SHOW_AD_LEVEL],KEY_SHOW_AD_LEVEL);
            obj.GetField(ref _ShowAdLevel, KEY_SHOW_AD_LEVEL);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_SHOW_BANNER_LEVEL);
            strDic.Add(KEY_SHOW_BANNER_LEVEL,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_SHOW_BANNER_LEVEL],KEY_SHOW_BANNER_LEVEL);
            obj.GetField(ref _ShowBannerLevel, KEY_SHOW_BANNER_LEVEL);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_PURCHASE_REMOVE_ADS);
            strDic.Add(KEY_PURCHASE_REMOVE_ADS,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_PURCHASE_REMOVE_ADS],KEY_PURCHASE_REMOVE_ADS);
            obj.GetField(ref _PurchaseRemoveAds, KEY_PURCHASE_REMOVE_ADS);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_REMOVE_ADS_GUIDE_CD);
            strDic.Add(KEY_REMOVE_ADS_GUIDE_CD,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_REMOVE_ADS_GUIDE_CD],KEY_REMOVE_ADS_GUIDE_CD);
            obj.GetField(ref _RemoveAdsGuideCd, KEY_REMOVE_ADS_GUIDE_CD);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_INTERSTITIAL_ADS_BACKSTAGE_CD);
            strDic.Add(KEY_INTERSTITIAL_ADS_BACKSTAGE_CD,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_INTERSTITIAL_ADS_BACKSTAGE_CD],KEY_INTERSTITIAL_ADS_BACKSTAGE_CD);
            obj.GetField(ref _InterstitialAdsBackstageCd, KEY_INTERSTITIAL_ADS_BACKSTAGE_CD);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_INTERSTITIAL_ADS_CHANGE_ROOM_CD);
            strDic.Add(KEY_INTERSTITIAL_ADS_CHANGE_ROOM_CD,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_INTERSTITIAL_ADS_CHANGE_ROOM_CD],KEY_INTERSTITIAL_ADS_CHANGE_ROOM_CD);
            obj.GetField(ref _InterstitialAdsChangeRoomCd, KEY_INTERSTITIAL_ADS_CHANGE_ROOM_CD);

    		// The five weekly_ch columns fill slots 48 to 52 and their own fields.
    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_WEEKLY_CH_START_MOVES);
            strDic.Add(KEY_WEEKLY_CH_START_MOVES,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_WEEKLY_CH_START_MOVES],KEY_WEEKLY_CH_START_MOVES);
            obj.GetField(ref _WeeklyChStartMoves, KEY_WEEKLY_CH_START_MOVES);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_WEEKLY_CH_PLAY_START_LEVEL);
            strDic.Add(KEY_WEEKLY_CH_PLAY_START_LEVEL,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_WEEKLY_CH_PLAY_START_LEVEL],KEY_WEEKLY_CH_PLAY_START_LEVEL);
            obj.GetField(ref _WeeklyChPlayStartLevel, KEY_WEEKLY_CH_PLAY_START_LEVEL);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_WEEKLY_CH_RESTART_GEM);
            strDic.Add(KEY_WEEKLY_CH_RESTART_GEM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_WEEKLY_CH_RESTART_GEM],KEY_WEEKLY_CH_RESTART_GEM);
            obj.GetField(ref _WeeklyChRestartGem, KEY_WEEKLY_CH_RESTART_GEM);

    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_WEEKLY_CH_MOVES_RCV_GEM);
            strDic.Add(KEY_WEEKLY_CH_MOVES_RCV_GEM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_WEEKLY_CH_MOVES_RCV_GEM],KEY_WEEKLY_CH_MOVES_RCV_GEM);
            obj.GetField(ref _WeeklyChMovesRcvGem, KEY_WEEKLY_CH_MOVES_RCV_GEM);

    		// Last column: slot 52, the highest index below MAX_RECORD (53). A column added after
    		// it needs a KEY_ string, an _ID value placed before MAX_RECORD, a field, a property
    		// and a block here.
    		strID = String.Empty;
            obj.GetFieldUnescape(ref strID, KEY_WEEKLY_CH_MOVES_RCV_NUM);
            strDic.Add(KEY_WEEKLY_CH_MOVES_RCV_NUM,strID);
            obj.GetFieldUnescape(ref strCol[(int)_ID.ID_WEEKLY_CH_MOVES_RCV_NUM],KEY_WEEKLY_CH_MOVES_RCV_NUM);
            obj.GetField(ref _WeeklyChMovesRcvNum, KEY_WEEKLY_CH_MOVES_RCV_NUM);
        }

        /// <summary>
        /// Returns the text of a column by its KEY_ name; for example, GetValue(KEY_INIT_COIN)
        /// gives the init_coin text. For a key not in strDic, TryGetValue sets result to null, so
        /// an unknown name returns null, not the empty string result started with.
        /// </summary>
        public string GetValue(string key)
        {
            string result = string.Empty;
            strDic.TryGetValue(key,out result);
            return result;
        }
    }
}
