/*
 * Turns game events into analytics records. Each handler that registerEvents wires up reads
 * basicBiInfo to get a dictionary of shared fields, adds its own fields, and passes the result to
 * ZTrackingManager.LogEvent under a fixed event name. basicBiInfo rebuilds the shared fields on
 * every read, including a fresh GUID log id, platform and device data, and the player's level when
 * user data exists. Purchases go to LogPurchase with their own smaller parameter set, and the
 * level funnel events carry only the level. Two values persist in PlayerPrefs: a count of beginner
 * events, which Awake loads and each send increments, and the Facebook ids already reported, so
 * each id gets one first-login record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZBiLogic : ZLogicBase
{
    //Slot
    public const string SLOT_NO_GEM = "no_gem";
    public const string SLOT_POP_UP = "pop_up";
    public const string SLOT_IAP_SHOP = "iap_shop";
    public const string SLOT_IAP = "iap";
    public const string SLOT_RV = "gem_reward_video";
    public const string SLOT_FB_LOGIN = "fb_login";
    public const string SLOT_SEVEN_LOGIN = "seven_login";
    public const string SLOT_MONTHLY = "monthly";
    public const string SLOT_DAILY_QUEST = "daily_quest";
    public const string SLOT_DAILY_ACTIVITY = "daily_activity";
    public const string SLOT_WEEKLY_ACTIVITY = "weekly_activity";
    public const string SLOT_LEVEL_CHEST = "level_chest";
    public const string SLOT_CHALLENGE_CHEST = "challenge_chest";
    public const string SLOT_ENERGY = "energy";
    public const string SLOT_FURNITURE_GROUP = "furniture_group";
    public const string SLOT_FURNITURE = "furniture";
    public const string SLOT_GOLD_LEVEL_X2 = "gold_level_x2";
    public const string SLOT_GOLD_LEVEL_X3 = "gold_level_x3";
    public const string SLOT_COIN_LEVEL_X2 = "coin_level_x2";
    public const string SLOT_COIN_LEVEL_X3 = "coin_level_x3";

    /// <summary>
    /// Chest type strings for callers; both chest methods write the chestType they receive into the
    /// record unchanged.
    /// </summary>
    public const string CHEST_TYPE_LEVEL = "level";
    public const string CHEST_TYPE_DAILY_ACTIVITY = "daily_activity";
    public const string CHEST_TYPE_WEEKLY_ACTIVITY = "weekly_activity";

    /// <summary>
    /// Values callers pass to sendSystemTapBi, which stores them under sys_type as given.
    /// </summary>
    public const string SYSTEM_TYPE_ENJOY_YES = "enjoy_yes";
    public const string SYSTEM_TYPE_ENJOY_NO = "enjoy_no";
    public const string SYSTEM_TYPE_RATE_YES = "rate_yes";
    public const string SYSTEM_TYPE_RATE_NO = "rate_no";
    public const string SYSTEM_TYPE_SEND_ENERGY = "send_energy";

    /// <summary>
    /// Push ids of the kind sendNotificationVisitBi stores under push_id.
    /// </summary>
    public const string PUSH_ID_NOON_TIMING_1 = "noon_timing_1";
    public const string PUSH_ID_NOON_TIMING_2 = "noon_timing_2";
    public const string PUSH_ID_NOON_TIMING_3 = "noon_timing_3";
    public const string PUSH_ID_NOON_TIMING_4 = "noon_timing_4";
    public const string PUSH_ID_NIGHT_TIMING_1 = "night_timing_1";
    public const string PUSH_ID_NIGHT_TIMING_2 = "night_timing_2";
    public const string PUSH_ID_NIGHT_TIMING_3 = "night_timing_3";
    public const string PUSH_ID_AWAKE = "awake";
    public const string PUSH_ID_FULL_ENERGY = "full_energy";

    /// <summary>
    /// Names passed to sendGdprProvisionBi, which sends each one together with GDPR_VERSION.
    /// </summary>
    public const string GDPR_NAME_SHOW = "show";
    public const string GDPR_NAME_CONFIRM = "confirm";
    public const string GDPR_NAME_OPEN_URL = "open_url";

    //CostType
    private const string COST_TYPE_COIN = "coin";
    private const string COST_TYPE_GEM = "gem";
    private const string COST_TYPE_STORY = "story";
    private const string COST_TYPE_UNKNOWN = "unkownCostType";

    //Local Storage Key
    private const string KEY_LS_BEGINNER_TIMES = "zgb.ls.beginner.times";
    private const string KEY_LS_FACEBOOK_IDS = "zgb.ls.facebook.ids";

    //Flag
    public const string KEY_REASON = "reason";
    public const string KEY_WATCH_AGAIN = "watchAgain";

    public const string REASON_COMMON = "common";
    public const string REASON_SHOP = "shop";

    //Common
    private const string KEY_PLATFORM = "platform";
    private const string KEY_NATIVE_VERSION = "version";
    private const string KEY_CLIENT_ID = "clientId";
    private const string KEY_SERVER_TIME = "serverTIme";
    private const string KEY_LOG_ID = "logId";
    private const string KEY_DEVICE = "device";
    private const string KEY_MEMORY = "memory";
    private const string KEY_OS_VERSION = "deviceOsVersion";
    /// <summary>
    /// basicBiInfo sets both level keys to the same level string. After a level is completed, the
    /// adjust methods overwrite them with the level minus one.
    /// </summary>
    public const string KEY_LEVEL = "level";
    public const string KEY_FIXED_LEVEL = "fixedLevel";
    private const string KEY_COIN = "coin";
    private const string KEY_GEM = "gem";
    private const string KEY_ALL_BEAUTY = "allBeauty";

    /// <summary>
    /// Only the login record uses these two keys; each holds a notification switch as a bool
    /// converted to text.
    /// </summary>
    private const string KEY_NOTIFICATION_GAME = "notificationGame";
    private const string KEY_NOTIFICATION_SYSTEM = "notificationSystem";

    //Iap
    private const string KEY_SLOT = "slot";
    private const string KEY_PRODUCT_ID = "productId";
    private const string KEY_TRANSACTION_ID = "transactionId";
    private const string KEY_STEP = "step";
    private const string KEY_PRICE = "price";
    private const string KEY_GEM_BEFORE = "gemBefore";

    private const string KEY_TICKET_BEFORE = "gemBefore";//Actually same with KEY_GEM_BEFORE

    //GemGain
    private const string KEY_GEM_AWARD = "gemAward";
    private const string KEY_GAIN_TYPE = "gainType";

    //GemCost
    private const string KEY_COST = "cost";
    private const string KEY_COST_TYPE = "costType";

    //CoinGain
    private const string KEY_COIN_AFTER = "coinAfter";
    private const string KEY_COIN_AWARD = "coinAward";

    //LevelCompleted
    private const string KEY_LEVEL_RESULT = "level_result";
    private const string KEY_PLAY_TIME = "playTime";
    private const string KEY_MOVE_LEFT = "moveLeft";
    private const string KEY_MOVE_LEFT_AWARD = "moveLeftAward";
    private const string KEY_ENERGY_AFTER = "energyAfter";
    private const string KEY_LEVEL_START_TIME = "levelStartTime";
    private const string KEY_FLAG = "flag";
	private const string KEY_EASY_MODE = "easyMode";

    //BoosterUse
    private const string KEY_ITEM_TYPE = "itemType";
    private const string KEY_BEFORE_NUM = "beforeNum";
    private const string KEY_AFTER_NUM = "afterNum";

    //Story
    private const string KEY_TIMES = "times";
    private const string KEY_STORY_ID = "storyId";
    private const string KEY_BEAUTY = "beauty";
    private const string KEY_REWARD = "reward";
    private const string KEY_STORY_REWARD = "storyReward";

    //Furniture
    private const string KEY_COST_NUM = "costNum";
    private const string KEY_FURNITURE_GROUP_ID = "furnitureGroupId";
    private const string KEY_FURNITURE_ID = "furnitureId";
    private const string KEY_BEFORE_BEAUTY = "beforeBeauty";
    private const string KEY_AFTER_BEAUTY = "afterBeauty";

    //Room
    private const string KEY_ROOM_ID = "roomId";
    private const string KEY_PREVIOUS_BEAUTY = "preBeauty";

    //House
    private const string KEY_HOUSE_ID = "houseId";

    //Chest
    private const string KEY_CHEST_TYPE = "chestType";
    private const string KEY_CHEST_ID = "chestId";
    private const string KEY_OPEN_TYPE = "openType";
    private const string KEY_CHEST_PICKED_FREE = "pickedFree";
    private const string KEY_CHEST_USED_GEM = "usedGem";
    private const string KEY_CHEST_WATCHED_RV = "watchedRV";
    private const string KEY_CHEST_FREE_REWARDS = "freeRewards";
    private const string KEY_CHEST_TOTAL_REWARDS = "totalRewards";
    private const string KEY_GEM_COST = "gemCost";
    private const string KEY_GEM_AFTER = "gemAfter";
    private const string KEY_CHEST_REWARD = "rewards";

    //DailyQuest
    private const string KEY_QUEST_ID = "questId";
    private const string KEY_QUEST_TYPE = "questType";
    private const string KEY_BEFORE_ACTIVITY = "beforeActivity";
    private const string KEY_AFTER_ACTIVITY = "afterActivity";
    private const string KEY_REWARD_GEM = "rewardGem";
    private const string KEY_DAILY_ACTIVITY = "dailyActivity";
    private const string KEY_WEEKLY_ACTIVITY = "weeklyActivity";

    //Monthly
    private const string KEY_DATE = "date";
    private const string KEY_MONTHLY_ACTIVITY = "monthlyActivity";

    //ShareType
    private const string KEY_SHARE_TYPE = "share_type";

    //SystemType
    private const string KEY_SYSTEM_TYPE = "sys_type";

    //PushId
    private const string KEY_PUSH_ID = "push_id";

    //GDPR
    private const string KEY_GDPR_NAME = "name";
    private const string KEY_GDPR_VERSION = "ver";

    //BuildEnv
    private const string KEY_BUILD_ENV = "buildEnv";

    //Group
    private const string KEY_GROUP = "group";
    private const string KEY_IS_SANDBOX = "is_sandbox";
    private const string KEY_MNC = "mnc";
    private const string KEY_MCC = "mcc";
    private const string KEY_IDFV = "idfv";
    private const string KEY_IDFA = "idfs";
    private const string KEY_GPS_ADID = "gps_adid";
    private const string KEY_ANDROID_ID = "android_id";
    private const string KEY_GAME_VERSION = "game_version";
    private const string KEY_NATION = "nation";
    private const string KEY_DEVICE_ID = "device_id";
    private const string KEY_DEPLOY_PLATFORM = "deploy_platform";
    private const string KEY_CLIENT_TIME = "client_time";
    private const string KEY_CLIENT_UTC_TIME = "client_utc_time";
    private const string KEY_LANGUAGE = "language";

    /// <summary>
    /// Maps a share entry id to the share-type label that gets reported. The constants it names are
    /// declared further down, which C# allows for const fields. Ids missing from the map are
    /// reported unchanged; for example, "get_group_furniture_1" becomes "get_furniture_group" and
    /// "room_photo_share" becomes "photo".
    /// </summary>
    private static readonly Dictionary<string, string> FROM_SHARE_ENTRY_ID_TO_SHARE_TYPE = new Dictionary<string, string>() {
        { "settings", SHARE_TYPE_SETTINGS },
        { "m3_win_constant", SHARE_TYPE_M3_WIN_CONSTANT },
        { "m3_win_challenge_times", SHARE_TYPE_M3_WIN_CHALLENGE_TIMES },
        { "m3_win_few_steps", SHARE_TYPE_M3_WIN_FEW_STEPS },
        { "m3_win_cost_gems", SHARE_TYPE_M3_WIN_COST_GEMS },
        { "get_furniture_1", SHARE_TYPE_GET_FURNITURE },
        { "get_group_furniture_1", SHARE_TYPE_GET_FURNITURE_GROUP },
        { "room_photo_share", SHARE_TYPE_PHOTO },
    };
    //SHARE TYPE
    private const string SHARE_TYPE_PHOTO = "photo";
    private const string SHARE_TYPE_SETTINGS = "settings";
    private const string SHARE_TYPE_M3_WIN_CONSTANT = "m3_win_constant";
    private const string SHARE_TYPE_M3_WIN_CHALLENGE_TIMES = "m3_win_challenge_times";
    private const string SHARE_TYPE_M3_WIN_FEW_STEPS = "m3_win_few_steps";
    private const string SHARE_TYPE_M3_WIN_COST_GEMS = "m3_win_cost_gems";
    private const string SHARE_TYPE_GET_FURNITURE = "get_furniture";
    private const string SHARE_TYPE_GET_FURNITURE_GROUP = "get_furniture_group";

    /// <summary>
    /// A SocialLoggedIn event leads to a first-login record only when its platform equals this
    /// exact string.
    /// </summary>
    private const string SOCIAL_PLATFORM_FACEBOOK = "facebook";

    /// <summary>
    /// Currency passed with every LogPurchase call, since the purchase amount is taken in dollars.
    /// </summary>
    private const string CURRENCY = "USD";
    /// <summary>
    /// Sent as the "ver" field of every GDPR provision record.
    /// </summary>
    private const int GDPR_VERSION = 1;

	/// <summary>
	/// Reason written on every coin-gain record, because that record comes from level completion.
	/// </summary>
	private const string REASON_LEVEL = "level";
    private const string RESULT_FAIL = "fail";
    private const string RESULT_SUCCESS = "success";
    /// <summary>
    /// Public list of parameter keys. It covers the device, identity, platform and time keys, but
    /// not level, fixedLevel, memory, serverTIme or buildEnv.
    /// </summary>
    public static readonly List<string> FIREBASE_USELESS_PARAMS = new List<string>
    {
        KEY_OS_VERSION,
        KEY_MNC,
        KEY_CLIENT_ID,
        KEY_DEVICE,
        KEY_IDFV,
        KEY_IDFA,
        KEY_GPS_ADID,
		KEY_ANDROID_ID,
        KEY_GAME_VERSION,
        KEY_LOG_ID,
        KEY_MCC,
        KEY_PLATFORM,
        KEY_NATION,
        KEY_DEVICE_ID,
        KEY_DEPLOY_PLATFORM,
        KEY_CLIENT_TIME,
        KEY_CLIENT_UTC_TIME,
        KEY_LANGUAGE,
    };

    /// <summary>
    /// Field names for the profile-error record. Exactly one of them holds the snapshot, chosen by
    /// whether the error came from local data.
    /// </summary>
    private const string PROFILE_ERR_LOCAL = "local";
    private const string PROFILE_ERR_SERVER = "server";
    /// <summary>
    /// Names that the send methods pass to LogEvent as the event type.
    /// </summary>
    private const string EVENT_TYPE_LOGIN = "game_start";
    private const string EVENT_TYPE_IAP = "iap";
    private const string EVENT_TYPE_IAP_STEP = "iap_step";
    private const string EVENT_TYPE_BEGINNER = "beginner";
    private const string EVENT_TYPE_GEM_GAIN = "gem_gain";
    private const string EVENT_TYPE_GEM_COST = "gem_cost";
    /// <summary>
    /// Ticket spending is logged under the same event name as gem spending, and it also stores the
    /// balance under the gemBefore key.
    /// </summary>
    private const string EVENT_TYPE_TICKET_COST = EVENT_TYPE_GEM_COST;
    private const string EVENT_TYPE_COIN_GAIN = "coin_gain";
    private const string EVENT_TYPE_COIN_COST = "coin_cost";
    private const string EVENT_TYPE_PLAY_LEVEL = "play_level";
    public const string EVENT_TYPE_BOOSTER_USE = "booster_use";
    private const string EVENT_TYPE_STORY = "story";
    private const string EVENT_TYPE_DAILY_QUEST = "daily_quest";
    private const string EVENT_TYPE_MONTHLY = "monthly";
    private const string EVENT_TYPE_MONTHLY_REWARD = "monthly_reward";
    private const string EVENT_TYPE_FURNITURE_GROUP = "furniture_group";
    private const string EVENT_TYPE_BUY_FURNITURE = "buy_furniture";
    private const string EVENT_TYPE_CHANGE_FURNITURE = "change_furniture";
    private const string EVENT_TYPE_ROOM = "room";
    private const string EVENT_TYPE_HOUSE = "house";
    private const string EVENT_TYPE_FB_FIRST_LOGIN = "fb_first_login";
    private const string EVENT_TYPE_CHEST_OPEN = "chest_open";
    private const string EVENT_TYPE_LEVEL_CHEST = "level_chest";
    private const string EVENT_TYPE_SHARE_SEND = "share_send";
    private const string EVENT_TYPE_SHARE_BACK = "share_back";
    private const string EVENT_TYPE_SYSTEM_TAP = "sys_tap";
    private const string EVENT_TYPE_NOTIFICATION_VISIT = "notification_visit";
    private const string EVENT_TYPE_GDPR_PROVISION = "gdpr_provision";

    /// <summary>
    /// Public funnel and difficulty event names. The funnel events are logged with only a level
    /// field, not with basicBiInfo.
    /// </summary>
    public const string EVENT_TYPE_FUNNEL_START_LEVEL = "start_level";
    public const string EVENT_TYPE_FUNNEL_END_LEVEL = "end_level";
    public const string EVENT_TYPE_M3_DIFFICULTY = "m3_difficulty";

    public const string EVENT_TYPE_LOGIN_NETWORK = "login";
    public const string EVENT_TYPE_PROFILE_ERR = "profile_err";

    /// <summary>
    /// Field names for the network login record; sendLoginNetworkBi stores all four values as
    /// strings.
    /// </summary>
    private const string KEY_LOGIN_URL = "url";
    private const string KEY_LOGIN_RES = "result";
    private const string KEY_LOGIN_SECS = "elpased_secs";
    private const string KEY_LOGIN_RETRY_COUNT = "retry_times";

    /// <summary>
    /// In-memory copy of the persisted beginner count. Awake loads it, and getShowBeginnerTimes
    /// increments it and writes it back.
    /// </summary>
    private int m_showBeginnerTimes;
    /// <summary>
    /// Facebook ids that already have a first-login record. Awake loads them from PlayerPrefs, and
    /// addNewFacebookId appends to them and saves them again.
    /// </summary>
    private List<string> m_facebookIds = new List<string>();

    protected override void Awake()
    {
        base.Awake();

        // Loading the stored count before any send matters: if the in-memory count started at 0,
        // the first beginner record would save 1 over the stored count.
        handleShowBeginnerTimes();

        handleFacebookIds();
    }

    /// <summary>
    /// Static because it reads only static state, so it can run without an instance. It sends the
    /// given name plus the fixed GDPR_VERSION.
    /// </summary>
    public static void sendGdprProvisionBi(string name)
    {
        var dict = basicBiInfo;
        dict.Add(KEY_GDPR_NAME, name);
        dict.Add(KEY_GDPR_VERSION, GDPR_VERSION);
        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_GDPR_PROVISION, 0f, dict);
    }

    /// <summary>
    /// Subscribes one listener per game event. Each listener forwards the event's fields to the
    /// matching send or handle method, and only the social-login and share-completed listeners
    /// filter first.
    /// </summary>
    protected override void registerEvents()
	{
		var evtComp = GetEventComp();

        // Fires when user data is stable from the server. sendLoginBi reads coins, gems and houses
        // from userData without a null check, so it depends on that data being present.
        evtComp.Listen<GameEvents.UserDataStableFromServer>(e =>
        {
            sendLoginBi();
        });

        evtComp.Listen<GameEvents.ZGB_LogPurchase>(e =>
        {
            logPurchase(e.dollar, e.productId, e.transactionId, e.slot, e.isSandbox);
        });

        evtComp.Listen<GameEvents.ZGB_SendIapBi>(e =>
        {
            sendIapBi(e.productId, e.slot, e.gemBefore, e.isSandbox);
        });

        evtComp.Listen<GameEvents.ZGB_SendIapStepBi>(e =>
        {
            sendIapStepBi(e.step, e.productId, e.transactionId);
        });

        evtComp.Listen<GameEvents.ZGB_SendBeginnerBi>(e =>
        {
            sendBeginnerBi();
        });

        evtComp.Listen<GameEvents.ZGB_SendClaimGemBi>(e =>
        {
            sendClaimGemBi(e.gemBefore, e.gemAward, e.gainType);
        });

        evtComp.Listen<GameEvents.ZGB_SendConsumeGemBi>(e =>
        {
            sendConsumeGemBi(e.gemBefore, e.cost, e.costType);
        });

        evtComp.Listen<GameEvents.ZGB_SendConsumeTicketBi>(e =>
        {
            sendConsumeTicketBi(e.ticketBefore, e.cost, e.costType);
        });

        evtComp.Listen<GameEvents.ZGB_SendClaimCoinBi>(e =>
        {
            sendClaimCoinBi(e.coinAfter, e.coinAward);
        });

        evtComp.Listen<GameEvents.ZGB_SendConsumeCoinBi>(e =>
        {
            sendConsumeCoinBi(e.coinAfter, e.cost, e.costType);
        });

        evtComp.Listen<GameEvents.ZGB_SendSettleLevelBi>(e =>
        {
            sendSettleLevelBi(e.success, e.playTime, e.coinAward, e.moveLeft, e.moveLeftAward, 
                e.energyAfter, e.coinAfter, e.levelStartTime, e.flag, e.easyMode);
        });

        evtComp.Listen<GameEvents.ZGB_SendBoosterUseBi>(e =>
        {
            sendBoosterUseBi(e.flag, e.itemType, e.beforeNum, e.afterNum);
        });

        evtComp.Listen<GameEvents.ZGB_SendStoryBi>(e =>
        {
            sendStoryBi(e.storyId, e.beauty, e.items);
        });

        evtComp.Listen<GameEvents.ObtainFurnitureGroup>(e =>
        {
            sendFurnitureGroupBi(e.furnitureGroupId);
        });

        evtComp.Listen<GameEvents.ObtainFurniture>(e =>
        {
            sendFurnitureBi(e.furnitureId);
        });

        evtComp.Listen<GameEvents.ZGH_ChangeFurniture>(e =>
        {
            sendChangeFurnitureBi(e.previousFurnitureEntry, e.currentFurnitureEntry, e.currentRoomBeauty);
        });

        evtComp.Listen<GameEvents.NewRoomUnlocked>(e =>
        {
            sendRoomBi(e.roomData, e.previousRoomData);
        });

        evtComp.Listen<GameEvents.NewHouseUnlocked>(e =>
        {
            sendHouseBi(e.houseData);
        });

        // Logins on any other platform produce no record.
        evtComp.Listen<GameEvents.SocialLoggedIn>(e =>
        {
            if (e.platform == SOCIAL_PLATFORM_FACEBOOK)
            {
                sendFbFirstLoginBi(e.fbId, e.slot);
            }
        });

        evtComp.Listen<GameEvents.ZGB_SendLevelChestOpenBi>(e =>
        {
            sendLevelChestOpenBi(e.chestType, e.chestId, e.pickedFree, e.usedGem, e.watchedRV, e.gemCost, e.gemAfter, e.freeRewards, e.totalRewards); 
        });

        evtComp.Listen<GameEvents.ZGB_SendChestOpenBi>(e =>
        {
            sendChestOpenBi(e.chestType, e.chestId, e.openType, e.gemCost, e.gemAfter, e.rewards); 
        });

        evtComp.Listen<GameEvents.ZGB_SendDailyQuestBi>(e =>
        {
            sendDailyQuestBi(e.questId, e.questType, e.beforeActivity, e.afterActivity, e.rewardGem, e.dailyActivity, e.weeklyActivity);
        });

        evtComp.Listen<GameEvents.ZGB_SendMonthlyBi>(e =>
        {
            sendMonthlyBi(e.date, e.itemAndCount, e.monthSignInCount);
        });

        evtComp.Listen<GameEvents.ZGB_SendMonthlyRewardBi>(e =>
        {
            sendMonthlyRewardBi(e.itemAndCount);
        });

        evtComp.Listen<GameEvents.ZGB_SendShareSendBi>(e =>
        {
            sendShareSendBi(e.shareEntryId);
        });

        evtComp.Listen<GameEvents.ZGB_SendLoginNetwork>(e =>
        {
            sendLoginNetworkBi(e.url, e.res, e.elapsedSecs, e.retryCount);
        });

        // Failed shares produce no record; only a successful share logs share_back.
        evtComp.Listen<GameEvents.ShareCompleted>(e =>
        {
            if (e.success)
            {
                sendShareBackBi(e.id);
            }
        });

        evtComp.Listen<GameEvents.ZGB_SendSystemTapBi>(e =>
        {
            sendSystemTapBi(e.systemType);
        });

        evtComp.Listen<GameEvents.ZGB_SendNotificationVisitBi>(e =>
        {
        });

        // Passes the level id on; handleStartGame decides whether this level is recorded.
        evtComp.Listen<GameEvents.EraseStartGame>(e =>
        {
            handleStartGame(e.levelId);
        });

        evtComp.Listen<GameEvents.ZGF_EndLevel>(e =>
        {
            handleEndGame(e.level);
        });

        evtComp.Listen<GameEvents.UserProfileExceptionGot>(e =>
        {
            sendProfileErrBi(e.isLocal, e.profileSnap);
        });

        evtComp.Listen<GameEvents.ZGB_SendM3DifficultyBi>(e =>
        {
            sendM3DifficultyBi(e.difficulty, e.challengeTimes, e.changeAbility, e.afterAbility);
        });
    }

    /// <summary>
    /// Shortcut to the runtime singleton's user data. It can be null, which basicBiInfo checks but
    /// several send methods do not.
    /// </summary>
    private static ZUserData userData
    {
        get { return Singleton<FennoDorRuntime>.Instance.userData; }
    }

    /// <summary>
    /// String-only copy of basicBiInfo for callers that need string values. Each value goes through
    /// ToString, and entries with null values are dropped. Every read builds a new copy with a new
    /// log id.
    /// </summary>
    public static Dictionary<string, string> basicAdBiInfo
    {
        get
        {
            Dictionary<string, object> biInfo = basicBiInfo;
            Dictionary<string, string> adBiInfo = new Dictionary<string, string>();
            foreach (var item in biInfo)
            {
                if (item.Key != null && item.Value != null)
                {
                    adBiInfo.Add(item.Key, item.Value.ToString());
                }
            }
            return adBiInfo;
        }
    }

    /// <summary>
    /// The basic bi information, for using when tracing event
    /// </summary>
    private static Dictionary<string, object> basicBiInfo
    {
        get
        {
            // Every event key below is added with Add, so the dictionary returned by GetCommonInfo
            // must not already contain any of them, or the getter throws.
            Dictionary<string, object> biInfo = Singleton<FennoDorNetwork>.Instance.GetCommonInfo();
            biInfo.Add(KEY_PLATFORM, ZPlatformUtils.Instance.GetPlatform());
            // The native version is a fixed value sent as the string "11".
            biInfo.Add(KEY_NATIVE_VERSION, 11.ToString());
            // The client id is left out while user data is missing, so early records carry no
            // clientId field.
            if (userData != null)
            {
                biInfo.Add(KEY_CLIENT_ID, userData.GetClientId());
            }
            biInfo.Add(KEY_SERVER_TIME, ZTimeUtils.GetServerUTCTime().ToString());
            // A new GUID is created on every read, so each record gets its own log id in
            // hyphenated 36-character form.
            biInfo.Add(KEY_LOG_ID, System.Guid.NewGuid().ToString("D"));
            biInfo.Add(KEY_DEVICE, ZPlatformUtils.Instance.GetDeviceName());
            biInfo.Add(KEY_MEMORY, ZPlatformUtils.Instance.GetTotalMemory());
            biInfo.Add(KEY_OS_VERSION, ZPlatformUtils.Instance.GetPlatformVersion());
            biInfo.Add(KEY_BUILD_ENV, FennoDorConfig.BuildEnv);

            // Both level fields start out equal to the current level, as text; for example, level
            // 12 gives "12" and "12".
            if (userData != null)
            {
                biInfo.Add(KEY_LEVEL, userData.GetLevel().ToString());
                biInfo.Add(KEY_FIXED_LEVEL, userData.GetLevel().ToString());
            }

            return biInfo;
        }
    }

    /// <summary>
    /// Logs a profile error and stores the snapshot under "local" or "server" depending on isLocal;
    /// the other key is left out.
    /// </summary>
    private void sendProfileErrBi(bool isLocal, string snap)
    {
        var dict = basicBiInfo;
        if (isLocal)
        {
            dict.Add(PROFILE_ERR_LOCAL, snap);
        }
        else
        {
            dict.Add(PROFILE_ERR_SERVER, snap);
        }
        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_PROFILE_ERR, 0, dict);
    }

    /// <summary>
    /// Sends the difficulty values with literal key names and their original numeric types, not
    /// converted to strings.
    /// </summary>
    private void sendM3DifficultyBi(int difficulty, int challengeTimes, float changeAbility, float afterAbility)
    {
        var dict = basicBiInfo;
        dict.Add("difficulty", difficulty);
        dict.Add("challengeTimes", challengeTimes);
        dict.Add("changeAbility", changeAbility);
        dict.Add("afterAbility", afterAbility);
        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_M3_DIFFICULTY, 0, dict);
    }

    /// <summary>
    /// Converts the result, elapsed seconds and retry count to strings before adding them, so they
    /// reach LogEvent as text.
    /// </summary>
    private void sendLoginNetworkBi(string url, bool res, double secs, int retryCount)
    {
        var dict = basicBiInfo;
        dict.Add(KEY_LOGIN_URL, url);
        dict.Add(KEY_LOGIN_RES, res.ToString());
        dict.Add(KEY_LOGIN_SECS, secs.ToString());
        dict.Add(KEY_LOGIN_RETRY_COUNT, retryCount.ToString());
        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_LOGIN_NETWORK, 0, dict);
    }

    /// <summary>
    /// Login record: the basic fields plus current coins, gems, total beauty of owned houses and
    /// both notification switches, all as strings.
    /// </summary>
    private void sendLoginBi()
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_COIN, userData.GetCoins().ToString());
        biInfo.Add(KEY_GEM, userData.GetGems().ToString());
        biInfo.Add(KEY_ALL_BEAUTY, userData.ownedHouses.beautyValue.ToString());
        biInfo.Add(KEY_NOTIFICATION_GAME, Singleton<FennoDorSettings>.Instance.notificationEnabled.ToString());
        biInfo.Add(KEY_NOTIFICATION_SYSTEM, Singleton<ZSDKManager>.Instance.SysNotificationSwitch.ToString());

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_LOGIN, 0, biInfo);
    }

    /// <summary>
    /// Builds its own parameter set instead of using basicBiInfo, so purchase records carry no
    /// device, level or log id fields. It reports the current A/B test group and the sandbox flag
    /// alongside the product, transaction and slot.
    /// </summary>
    private void logPurchase(float dollar, string productId, string transactionId, string slot, bool isSandbox)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[KEY_PRODUCT_ID] = productId;
        parameters[KEY_TRANSACTION_ID] = transactionId;
        parameters[KEY_SLOT] = slot;

        // AB test group
        parameters[KEY_GROUP] = Singleton<FennoDorRuntime>.Instance.currentABTestGroup;
        parameters[KEY_IS_SANDBOX] = isSandbox;

        Singleton<ZTrackingManager>.Instance.LogPurchase((float)dollar, CURRENCY, parameters);
    }

    /// <summary>
    /// Looks up the product in the IAP table and stops without logging if it is not found. Price
    /// and gem amount come from the table entry, not from the purchase.
    /// </summary>
    private void sendIapBi(string productId, string slot, float gemBefore, bool isSandbox)
    {
        var entry = ZTableManager.Instance.GetIapStore().GetIapEntryByIdentifier(productId);
        if (entry == null)
        {
            return;
        }
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_SLOT, slot);
        biInfo.Add(KEY_PRODUCT_ID, productId);
        biInfo.Add(KEY_PRICE, entry.PurchaseDollar);
        biInfo.Add(KEY_GEM, entry.GemNum);
        biInfo.Add(KEY_GEM_BEFORE, gemBefore);
        biInfo.Add(KEY_IS_SANDBOX, isSandbox);
        // Each booster in the entry becomes its own field named after the booster. A booster name
        // equal to a key already present would make Add throw.
        entry.ForAllBoosters((boostName, boostCount) =>
        {
            biInfo.Add(boostName, boostCount);
        });
        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_IAP, 0, biInfo);
    }

    /// <summary>
    /// Also writes the step to the Unity console before logging it.
    /// </summary>
    private void sendIapStepBi(string step, string productId, string transactionId)
    {
        Debug.LogFormat("bi iap {0} {1} {2}", step, productId, transactionId);
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_STEP, step);
        biInfo.Add(KEY_PRODUCT_ID, productId);
        biInfo.Add(KEY_TRANSACTION_ID, transactionId);
        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_IAP_STEP, 0, biInfo);
    }

    /// <summary>
    /// Each call records how many beginner events have been sent on this device so far, counting
    /// the current one.
    /// </summary>
    private void sendBeginnerBi()
    {
        Dictionary<string, object> biInfo = basicBiInfo;

        // Increments and saves before the value is read, so the first record after a fresh install
        // reports 1, the next 2, and so on.
        int times = getShowBeginnerTimes();
        biInfo.Add(KEY_TIMES, times);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_BEGINNER, 0, biInfo);
    }

    private void sendClaimGemBi(long gemBefore, int gemAward, string gainType)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_GEM_BEFORE, gemBefore);
        biInfo.Add(KEY_GEM_AWARD, gemAward);
        biInfo.Add(KEY_GAIN_TYPE, gainType);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_GEM_GAIN, 0, biInfo);
    }

    private void sendConsumeGemBi(long gemBefore, int cost, string costType)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_GEM_BEFORE, gemBefore);
        biInfo.Add(KEY_COST, cost);
        biInfo.Add(KEY_COST_TYPE, costType);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_GEM_COST, 0, biInfo);
    }

    /// <summary>
    /// Same layout as the gem-cost record: the ticket balance goes under gemBefore and the event
    /// name is gem_cost.
    /// </summary>
    private void sendConsumeTicketBi(long ticketBefore, int cost, string costType)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_GEM_BEFORE, ticketBefore);
        biInfo.Add(KEY_COST, cost);
        biInfo.Add(KEY_COST_TYPE, costType);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_TICKET_COST, 0, biInfo);
    }

    /// <summary>
    /// Treats every coin gain as coming from a completed level. It overwrites both level and
    /// fixedLevel with the current level minus one; for example, with userData at level 12, both
    /// fields become the number 11.
    /// </summary>
    private void sendClaimCoinBi(long coinAfter, int coinAward)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        adjustLevelAfterLevelCompleted(biInfo);
        adjustFixedLevelAfterLevelCompleted(biInfo);
        biInfo.Add(KEY_COIN_AFTER, coinAfter);
        biInfo.Add(KEY_COIN_AWARD, coinAward);
        biInfo.Add(KEY_REASON, REASON_LEVEL);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_COIN_GAIN, 0, biInfo);
    }

    private void sendConsumeCoinBi(long coinAfter, int cost, string costType)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_COIN_AFTER, coinAfter);
        biInfo.Add(KEY_COST, cost);
        biInfo.Add(KEY_COST_TYPE, costType);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_COIN_COST, 0, biInfo);
    }

    /// <summary>
    /// Overwrites level with the current level minus one on both success and failure. It overwrites
    /// fixedLevel only on success.
    /// </summary>
    private void sendSettleLevelBi(bool success, int playTime, int coinAward, int moveLeft, int moveLeftAward, 
        long energyAfter, long coinAfter, int levelStartTime, string flag, bool easyMode)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        adjustLevelAfterLevelCompleted(biInfo);
        // Worked example with userData at level 12: on success both fields become 11. On failure
        // level becomes 11 but fixedLevel keeps the basic string "12".
        if (success)
        {
            adjustFixedLevelAfterLevelCompleted(biInfo);
        }
        biInfo.Add(KEY_LEVEL_RESULT, (success ? RESULT_SUCCESS : RESULT_FAIL));
        biInfo.Add(KEY_PLAY_TIME, playTime);
        biInfo.Add(KEY_COIN_AWARD, coinAward);
        biInfo.Add(KEY_MOVE_LEFT, moveLeft);
        biInfo.Add(KEY_MOVE_LEFT_AWARD, moveLeftAward);
        biInfo.Add(KEY_ENERGY_AFTER, energyAfter);
        biInfo.Add(KEY_COIN_AFTER, coinAfter);
        biInfo.Add(KEY_LEVEL_START_TIME, levelStartTime);
        biInfo.Add(KEY_FLAG, flag);
		biInfo.Add(KEY_EASY_MODE, easyMode);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_PLAY_LEVEL, 0, biInfo);
    }

    private void sendBoosterUseBi(string flag, string itemType, int beforeNum, int afterNum)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_FLAG, flag);
        biInfo.Add(KEY_ITEM_TYPE, itemType);
        biInfo.Add(KEY_BEFORE_NUM, beforeNum);
        biInfo.Add(KEY_AFTER_NUM, afterNum);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_BOOSTER_USE, 0, biInfo);
    }

    /// <summary>
    /// Records a story with its beauty and the reward items. items is enumerated without a null
    /// check, so it must not be null.
    /// </summary>
    private void sendStoryBi(string storyId, int beauty, Dictionary<int, int> items)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_STORY_ID, storyId);
        biInfo.Add(KEY_BEAUTY, beauty);

        // Builds a JSON object with each reward key and count as string fields, then stores the
        // serialized text as a single field.
        JSONObject obj = new JSONObject(JSONObject.Type.OBJECT);
        foreach (KeyValuePair<int, int> item in items)
        {
            obj.AddField(item.Key.ToString(), item.Value.ToString());
        }
        biInfo.Add(KEY_STORY_REWARD, obj.ToString());

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_STORY, 0, biInfo);

    }

    /// <summary>
    /// Stops without logging if the group id is not in the table. Otherwise it reports the group's
    /// price type as a label plus the price amount.
    /// </summary>
    private void sendFurnitureGroupBi(int furnitureGroupId)
    {
        ZTableFurnitureGroup.Entry groupEntry = ZTableManager.Instance.GetFurnitureGroupByID(furnitureGroupId);
        if (groupEntry == null)
        {
            return;
        }


        string costType = getCostType(groupEntry.PriceType);
        // Price type 2 (story) reports a cost of 0 whatever PriceNum holds; for example, type 1
        // with PriceNum 50 gives "gem" and 50, while type 2 gives "story" and 0.
        int costNum = (groupEntry.PriceType != 2) ? groupEntry.PriceNum : 0;

        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_COST_TYPE, costType);
        biInfo.Add(KEY_COST_NUM, costNum);
        biInfo.Add(KEY_FURNITURE_GROUP_ID, furnitureGroupId);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_FURNITURE_GROUP, 0, biInfo);
    }

    /// <summary>
    /// Logs a furniture purchase only when the table has the item and the show-price lookup
    /// succeeds; otherwise it returns without logging.
    /// </summary>
    private void sendFurnitureBi(int furnitureId)
    {
        ZTableFurniture.Entry furnitureEntry = ZTableManager.Instance.GetFurnitureByID(furnitureId);
        if (furnitureEntry == null)
        {
            return;
        }

        // Starting values for the by-ref outputs. They are used only when the lookup returns true.
        int ignoreShowPriceType = -1;
        int ignoreShowPriceNum = -1;
        bool gotShowPriceInfo = FennoDorTableTools.GetFurnitureShowPriceInfo(furnitureId, ref ignoreShowPriceType, ref ignoreShowPriceNum);
        if (!gotShowPriceInfo)
        {
            return;
        }
        string costType = getCostType(ignoreShowPriceType);
        int costNum = (ignoreShowPriceType != 2) ? ignoreShowPriceNum : 0;

        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_COST_TYPE, costType);
        biInfo.Add(KEY_COST_NUM, costNum);
        biInfo.Add(KEY_FURNITURE_ID, furnitureId);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_BUY_FURNITURE, 0, biInfo);
    }

    /// <summary>
    /// Converts a numeric price type to its cost label: 0 gives coin, 1 gem, 2 story, and any other
    /// value, negatives included, gives the unknown label.
    /// </summary>
    private string getCostType(int priceType)
    {

        string type = null;
        if (priceType == 0)
        {
            type = COST_TYPE_COIN;
        }
        else if (priceType == 1)
        {
            type = COST_TYPE_GEM;
        }
        else if (priceType == 2)
        {
            type = COST_TYPE_STORY;
        }
        else
        {
            type = COST_TYPE_UNKNOWN;
        }

        return type;
    }

    /// <summary>
    /// Logs a furniture swap with room beauty before and after. The room's previous beauty is
    /// worked out rather than passed in, and nothing is logged without a current item.
    /// </summary>
    private void sendChangeFurnitureBi(ZTableFurniture.Entry previousFurnitureEntry, 
        ZTableFurniture.Entry currentFurnitureEntry, int currentRoomBeauty)
    {
        if (currentFurnitureEntry == null)
        {
            return;
        }
       
        int curFurnitureBeauty = currentFurnitureEntry.Beauty;
        int preFurnitureBeauty = 0;
        if (previousFurnitureEntry != null)
        {
            preFurnitureBeauty = previousFurnitureEntry.Beauty;
        }
        // Takes the new item's beauty out and puts the old item's back; for example, room 120 with
        // new item 30 and old item 10 gives 100, and with no previous item it gives 90.
        int preRoomBeauty = currentRoomBeauty - curFurnitureBeauty + preFurnitureBeauty;

        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_FURNITURE_ID, currentFurnitureEntry.Id);
        biInfo.Add(KEY_BEFORE_BEAUTY, preRoomBeauty);
        biInfo.Add(KEY_AFTER_BEAUTY, currentRoomBeauty);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_CHANGE_FURNITURE, 0, biInfo);
    }

    /// <summary>
    /// Logs a newly unlocked room. The previous beauty field is 0 when there is no previous room,
    /// and nothing is logged when roomData is null.
    /// </summary>
    private void sendRoomBi(ZRoomData roomData, ZRoomData previousRoomData)
    {
        if (roomData == null)
        {
            return;
        }

        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_ROOM_ID, roomData.id);
        biInfo.Add(KEY_PREVIOUS_BEAUTY, (previousRoomData != null ? previousRoomData.beautyValue : 0));

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_ROOM, 0, biInfo);
    }

    /// <summary>
    /// Logs a newly unlocked house by id; a null house produces no record.
    /// </summary>
    private void sendHouseBi(ZHouseData houseData)
    {
        if (houseData == null)
        {
            return;
        }

        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_HOUSE_ID, houseData.id);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_HOUSE, 0, biInfo);
    }

    /// <summary>
    /// Logs a first-login record once per Facebook id across sessions. The id is saved before
    /// logging, so a repeat login with the same id is skipped.
    /// </summary>
    private void sendFbFirstLoginBi(string facebookId, string slot)
    {
        if (!isNewFacebookId(facebookId))
        {
            return;
        }
        addNewFacebookId(facebookId);

        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_SLOT, slot);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_FB_FIRST_LOGIN, 0, biInfo);
    }

    /// <summary>
    /// Level-chest record. Both reward maps are added only when they are non-null and non-empty, so
    /// the fields can be missing.
    /// </summary>
    private void sendLevelChestOpenBi(string chestType, int chestId, bool pickedFree, bool usedGem, bool watchedRV, 
        int gemCost, long gemAfter, Dictionary<int, int> freeRewards, Dictionary<int, int> totalRewards)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_CHEST_TYPE, chestType);
        biInfo.Add(KEY_CHEST_ID, chestId);
        biInfo.Add(KEY_CHEST_PICKED_FREE, pickedFree);
        biInfo.Add(KEY_CHEST_USED_GEM, usedGem);
        biInfo.Add(KEY_CHEST_WATCHED_RV, watchedRV);
        biInfo.Add(KEY_GEM_COST, gemCost);
        biInfo.Add(KEY_GEM_AFTER, gemAfter);
        // Each reward becomes "key_count;" in dictionary order; for example, {3:5, 7:1} gives
        // "3_5;7_1;".
        if (freeRewards != null && freeRewards.Count > 0)
        {
            string freeRewardsStr = string.Empty;
            foreach (KeyValuePair<int, int> freeReward in freeRewards)
            {
                freeRewardsStr += freeReward.Key.ToString() + "_" + freeReward.Value.ToString() + ";";
            }

            biInfo.Add(KEY_CHEST_FREE_REWARDS, freeRewardsStr.ToString());
        }
        if (totalRewards != null && totalRewards.Count > 0)
        {
            string totalRewardsStr = string.Empty;
            foreach (KeyValuePair<int, int> totalReward in totalRewards)
            {
                totalRewardsStr += totalReward.Key.ToString() + "_" + totalReward.Value.ToString() + ";";
            }

            biInfo.Add(KEY_CHEST_TOTAL_REWARDS, totalRewardsStr.ToString());
        }
        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_LEVEL_CHEST, 0, biInfo);
    }

    /// <summary>
    /// Generic chest record. Rewards go in as JSON text, unlike the underscore format used by the
    /// level-chest record.
    /// </summary>
    private void sendChestOpenBi(string chestType, int chestId, string openType, int gemCost, long gemAfter, Dictionary<int, int> rewards)
    {
        Dictionary<string, object> biInfo = basicBiInfo;
        biInfo.Add(KEY_CHEST_TYPE, chestType);
        biInfo.Add(KEY_CHEST_ID, chestId);
        // Leaves the open-type field out when the caller passes null.
        if (openType != null)
            biInfo.Add(KEY_OPEN_TYPE, openType);
        biInfo.Add(KEY_GEM_COST, gemCost);
        biInfo.Add(KEY_GEM_AFTER, gemAfter);
        if (rewards != null && rewards.Count > 0)
        {
            JSONObject obj = new JSONObject(JSONObject.Type.OBJECT);
            foreach (KeyValuePair<int, int> item in rewards)
            {
                obj.AddField(item.Key.ToString(), item.Value.ToString());
            }
            biInfo.Add(KEY_CHEST_REWARD, obj.ToString());
        }

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_CHEST_OPEN, 0, biInfo);
    }

    /// <summary>
    /// Passes all seven quest values through unchanged; nothing is computed or checked here.
    /// </summary>
    private void sendDailyQuestBi(int questId, int questType, int beforeActivity, int afterActivity, int rewardGem, 
                                  int dailyActivity, int weeklyActivity)
    {
        Dictionary<string, object> biInfo = basicBiInfo;

        biInfo.Add(KEY_QUEST_ID, questId);
        biInfo.Add(KEY_QUEST_TYPE, questType);
        biInfo.Add(KEY_BEFORE_ACTIVITY, beforeActivity);
        biInfo.Add(KEY_AFTER_ACTIVITY, afterActivity);
        biInfo.Add(KEY_REWARD_GEM, rewardGem);
        biInfo.Add(KEY_DAILY_ACTIVITY, dailyActivity);
        biInfo.Add(KEY_WEEKLY_ACTIVITY, weeklyActivity);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_DAILY_QUEST, 0, biInfo);
    }

    /// <summary>
    /// Monthly sign-in record: the day, the reward text as given, and the month's sign-in count.
    /// </summary>
    private void sendMonthlyBi(DateTime date, string itemAndCount, int monthSignInCount)
    {
        Dictionary<string, object> biInfo = basicBiInfo;

        // Formats the date as year-month-day, which drops the time of day.
        biInfo.Add(KEY_DATE, date.ToString("yyyy-MM-dd"));
        biInfo.Add(KEY_REWARD, itemAndCount);
        biInfo.Add(KEY_MONTHLY_ACTIVITY, monthSignInCount);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_MONTHLY, 0, biInfo);
    }

    private void sendMonthlyRewardBi(string itemAndCount)
    {
        Dictionary<string, object> biInfo = basicBiInfo;

        biInfo.Add(KEY_REWARD, itemAndCount);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_MONTHLY_REWARD, 0, biInfo);
    }

    /// <summary>
    /// Reports the share type when the entry id is in the map, and the raw entry id otherwise.
    /// </summary>
    private void sendShareSendBi(string shareEntryId)
    {
        Dictionary<string, object> biInfo = basicBiInfo;

        biInfo.Add(KEY_SHARE_TYPE, (FROM_SHARE_ENTRY_ID_TO_SHARE_TYPE.ContainsKey(shareEntryId) ? 
            FROM_SHARE_ENTRY_ID_TO_SHARE_TYPE[shareEntryId] : shareEntryId));

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_SHARE_SEND, 0, biInfo);
    }

    /// <summary>
    /// Same mapping as sendShareSendBi, so a share sent and a share completed produce the same
    /// share-type value.
    /// </summary>
    private void sendShareBackBi(string shareEntryId)
    {
        Dictionary<string, object> biInfo = basicBiInfo;

        biInfo.Add(KEY_SHARE_TYPE, (FROM_SHARE_ENTRY_ID_TO_SHARE_TYPE.ContainsKey(shareEntryId) ? 
            FROM_SHARE_ENTRY_ID_TO_SHARE_TYPE[shareEntryId] : shareEntryId));

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_SHARE_BACK, 0, biInfo);
    }

    private void sendSystemTapBi(string systemType)
    {
        Dictionary<string, object> biInfo = basicBiInfo;

        biInfo.Add(KEY_SYSTEM_TYPE, systemType);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_SYSTEM_TAP, 0, biInfo);
    }

    /// <summary>
    /// Logs a notification visit with the given push id on top of the basic fields.
    /// </summary>
    private void sendNotificationVisitBi(string pushId)
    {
        Dictionary<string, object> biInfo = basicBiInfo;

        biInfo.Add(KEY_PUSH_ID, pushId);

        Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_NOTIFICATION_VISIT, 0, biInfo);
    }

    /// <summary>
    /// Funnel start event. It carries only the level, with no basic fields, and only for levels
    /// that shouldLevelBeRecorded accepts.
    /// </summary>
    private void handleStartGame(int levelId)
	{
        if (shouldLevelBeRecorded(levelId))
        {
            Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_FUNNEL_START_LEVEL, 0, new Dictionary<string, object>()
            {
                { KEY_LEVEL, levelId }
            });
        }
    }

    /// <summary>
    /// Funnel end event, filtered by the same rule as the start event, so every recorded start
    /// level can have a matching end.
    /// </summary>
    private void handleEndGame(int levelId)
    {
        if (shouldLevelBeRecorded(levelId))
        {
            Singleton<ZTrackingManager>.Instance.LogEvent(EVENT_TYPE_FUNNEL_END_LEVEL, 0, new Dictionary<string, object>()
            {
                { KEY_LEVEL, levelId }
            });
        }
    }

    /// <summary>
    /// Restores the count from PlayerPrefs, or uses 0 when no count was ever saved.
    /// </summary>
    private void handleShowBeginnerTimes()
    {
        if (PlayerPrefs.HasKey(KEY_LS_BEGINNER_TIMES))
        {
            m_showBeginnerTimes = PlayerPrefs.GetInt(KEY_LS_BEGINNER_TIMES);
        }
        else
        {
            m_showBeginnerTimes = 0;
        }
    }

    /// <summary>
    /// Restores reported Facebook ids from a JSON array in PlayerPrefs. A missing key or a value
    /// that is not an array leaves the list as it is.
    /// </summary>
    private void handleFacebookIds()
    {
        if (!PlayerPrefs.HasKey(KEY_LS_FACEBOOK_IDS))
        {
            return;
        }

        string fbIdsStr = PlayerPrefs.GetString(KEY_LS_FACEBOOK_IDS);
        JSONObject idsObj = new JSONObject(fbIdsStr);
        if (idsObj.IsArray)
        {
            m_facebookIds.Clear();
            for (int i = 0; i < idsObj.Count; ++i)
            {
                // Reads each element's string value; the list is saved as an array of strings by
                // addNewFacebookId.
                m_facebookIds.Add(idsObj[i].str);
            }
        }
    }

    private bool isNewFacebookId(string facebookId)
    {
        if (!m_facebookIds.Contains(facebookId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Appends the id unless it is already present, then writes the whole list back as a new JSON
    /// array, replacing the saved value.
    /// </summary>
    private void addNewFacebookId(string facebookId)
    {
        if (m_facebookIds.Contains(facebookId))
        {
            return;
        }
        m_facebookIds.Add(facebookId);
        JSONObject idsObj = new JSONObject(JSONObject.Type.ARRAY);
        foreach (string id in m_facebookIds)
        {
            idsObj.Add(id);
        }

        PlayerPrefs.SetString(KEY_LS_FACEBOOK_IDS, idsObj.ToString());
    }

    /// <summary>
    /// Returns the count after incrementing it, and saves it at once so the next session continues
    /// from there.
    /// </summary>
    private int getShowBeginnerTimes()
    {
        m_showBeginnerTimes++;
        PlayerPrefs.SetInt(KEY_LS_BEGINNER_TIMES, m_showBeginnerTimes);
        return m_showBeginnerTimes;
    }

    /// <summary>
    /// Decides which levels get funnel events. Negative ids are never recorded. Levels 0 to 50 are
    /// all recorded, then multiples of 5 up to 100, plus 99, 199, 299, 499 and 999; for example,
    /// 37, 65 and 199 pass, while 67 and 105 do not.
    /// </summary>
    private bool shouldLevelBeRecorded(int levelId)
    {
        if (levelId < 0)
        {
            return false;
        }

        // Level 0 passes here too, because only negative ids are rejected above.
        if (levelId <= 50)
        {
            return true;
        }

        else if (levelId % 5 == 0 && levelId <= 100)
        {
            // This branch covers 55, 60 and so on up to 100; multiples of 5 at or below 50 were
            // already accepted above.
            return true;
        }

        else if (levelId == 99 || levelId == 199 || levelId == 299 || levelId == 499 || levelId == 999)
        {
            // Only these exact ids pass above 100; 99 also needs this branch because it is not a
            // multiple of 5.
            return true;
        }

        return false;
    }

	/// <summary>
	/// Replaces the level field with the current level minus one, stored as a number rather than
	/// the string basicBiInfo uses. It adds the field if it is missing. userData must be non-null.
	/// </summary>
	[Obsolete("Please use fixedLevel")]
    private void adjustLevelAfterLevelCompleted(Dictionary<string, object> biInfo)
    {
        if (biInfo.ContainsKey(KEY_LEVEL))
        {
            biInfo[KEY_LEVEL] = userData.GetLevel() - 1;
        }
        else
        {
            biInfo.Add(KEY_LEVEL, userData.GetLevel() - 1);
        }
    }

    /// <summary>
    /// Same adjustment for fixedLevel: it replaces or adds the field with the current level minus
    /// one; for example, userData at level 8 gives 7.
    /// </summary>
    private void adjustFixedLevelAfterLevelCompleted(Dictionary<string, object> biInfo)
    {
        if (biInfo.ContainsKey(KEY_FIXED_LEVEL))
        {
            biInfo[KEY_FIXED_LEVEL] = userData.GetLevel() - 1;
        }
        else
        {
            biInfo.Add(KEY_FIXED_LEVEL, userData.GetLevel() - 1);
        }
    }
}
