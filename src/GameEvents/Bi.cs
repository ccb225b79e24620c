/*
 * Defines event payload classes and a tracking front end. Each class derives from
 * FennoDorEventBase of itself and has a static Create that takes an instance from the base's
 * parameterless Create() and copies its arguments into public fields. No Create checks or converts
 * its input. ZTrackingManager forwards purchase and event logging to ElsaDex.ZTracking.Instance.
 * It also builds providers, calls Init on each, and only then adds it to that instance. Its
 * LogFreshEvent keeps a PlayerPrefs flag per event name, so that event is logged once per install.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameEvents
{
    /// <summary>
    /// Carries one level chest opening: flags for a free pick, gem spend and a watched RV, the gem
    /// amount spent and the balance after it, and two int-to-int reward dictionaries.
    /// </summary>
    public class ZGB_SendLevelChestOpenBi : FennoDorEventBase<ZGB_SendLevelChestOpenBi>
    {
        public string chestType;
        public int chestId; //레벨번호
        public bool pickedFree;
        public bool usedGem; //젬소비
        public bool watchedRV; //rv
        public int gemCost; //소비한 젬
        public long gemAfter; //소비 후 젬
        public Dictionary<int, int> totalRewards; //보상풀
        public Dictionary<int, int> freeRewards; //무료보상

        /// <summary>
        /// The parameter order puts freeRewards before totalRewards, the reverse of the field
        /// order, so positional callers must pass the free pool first.
        /// </summary>
        public static ZGB_SendLevelChestOpenBi Create(string chestType, int chestId,
            bool pickedFree, bool usedGem, bool watchedRV, int gemCost, long gemAfter,
            Dictionary<int, int> freeRewards, Dictionary<int, int> totalRewards)
        {
            // Create() with no arguments comes from FennoDorEventBase; every factory here fills that
            // instance rather than calling a constructor.
            var e = Create();
            e.chestId = chestId;
            e.chestType = chestType;
            e.pickedFree = pickedFree;
            e.usedGem = usedGem;
            e.watchedRV = watchedRV;
            e.gemCost = gemCost;
            e.gemAfter = gemAfter;
            // The dictionaries are stored by reference, so later changes the caller makes to them
            // also show in this event.
            e.freeRewards = freeRewards;
            e.totalRewards = totalRewards;

            return e;
        }
    }

    /// <summary>
    /// Unlike the level chest event, the way the chest was opened is a single openType string and
    /// the rewards are a single dictionary.
    /// </summary>
    public class ZGB_SendChestOpenBi : FennoDorEventBase<ZGB_SendChestOpenBi>
    {
        public string chestType;
        public int chestId;
        public string openType;
        public int gemCost;
        public long gemAfter;
        public Dictionary<int, int> rewards;

        public static ZGB_SendChestOpenBi Create(string chestType, int chestId,
            string openType, int gemCost, long gemAfter, Dictionary<int, int> rewards)
        {
            var e = Create();
            e.chestId = chestId;
            e.chestType = chestType;
            e.openType = openType;
            e.gemCost = gemCost;
            e.gemAfter = gemAfter;
            e.rewards = rewards;

            return e;
        }
    }

    /// <summary>
    /// All seven values are copied as given; Create enforces no relation between beforeActivity,
    /// afterActivity, dailyActivity and weeklyActivity.
    /// </summary>
    public class ZGB_SendDailyQuestBi : FennoDorEventBase<ZGB_SendDailyQuestBi>
    {
        public int questId;
        public int questType;
        public int beforeActivity;
        public int afterActivity;
        public int rewardGem;
        public int dailyActivity;
        public int weeklyActivity;

        public static ZGB_SendDailyQuestBi Create(int questId, int questType, int beforeActivity,
            int afterActivity, int rewardGem, int dailyActivity, int weeklyActivity)
        {
            var e = Create();
            e.questId = questId;
            e.questType = questType;
            e.beforeActivity = beforeActivity;
            e.afterActivity = afterActivity;
            e.rewardGem = rewardGem;
            e.dailyActivity = dailyActivity;
            e.weeklyActivity = weeklyActivity;

            return e;
        }
    }

    public class ZGB_SendMonthlyBi : FennoDorEventBase<ZGB_SendMonthlyBi>
    {
        public System.DateTime date;
        /// <summary>
        /// The items and counts arrive as one preformatted string, and this class never parses it.
        /// </summary>
        public string itemAndCount;
        public int monthSignInCount;

        public static ZGB_SendMonthlyBi Create(System.DateTime date, string itemAndCount, int monthSignInCount)
        {
            var e = Create();
            e.date = date;
            e.itemAndCount = itemAndCount;
            e.monthSignInCount = monthSignInCount;

            return e;
        }
    }

    public class ZGB_SendM3DifficultyBi : FennoDorEventBase<ZGB_SendM3DifficultyBi>
    {
        public int difficulty;
        public int challengeTimes;
        /// <summary>
        /// Both ability values are floats taken as passed, so the change and the resulting value
        /// are not checked against each other.
        /// </summary>
        public float changeAbility;
        public float afterAbility;


        public static ZGB_SendM3DifficultyBi Create(int difficulty, int challengeTimes,
            float changeAbility, float afterAbility)
        {
            var e = Create();
            e.difficulty = difficulty;
            e.challengeTimes = challengeTimes;
            e.changeAbility = changeAbility;
            e.afterAbility = afterAbility;

            return e;
        }
    }

    public class ZGB_SendMonthlyRewardBi : FennoDorEventBase<ZGB_SendMonthlyRewardBi>
    {
        public string itemAndCount;

        public static ZGB_SendMonthlyRewardBi Create(string itemAndCount)
        {
            var e = Create();
            e.itemAndCount = itemAndCount;

            return e;
        }
    }

    /// <summary>
    /// Records one login request: its url, the bool result in res, the time taken in seconds as a
    /// double, and how many retries it used.
    /// </summary>
    public class ZGB_SendLoginNetwork : FennoDorEventBase<ZGB_SendLoginNetwork>
    {
        public string url;
        public bool res;
        public double elapsedSecs;
        public int retryCount;

        public static ZGB_SendLoginNetwork Create(string url, bool res,
            double elapsedSecs, int retryCount)
        {
            var e = Create();
            e.url = url;
            e.res = res;
            e.elapsedSecs = elapsedSecs;
            e.retryCount = retryCount;

            return e;
        }
    }

    /// <summary>
    /// This event and the two below each carry a single string identifier and nothing else.
    /// </summary>
    public class ZGB_SendShareSendBi : FennoDorEventBase<ZGB_SendShareSendBi>
    {
        public string shareEntryId;

        public static ZGB_SendShareSendBi Create(string shareEntryId)
        {
            var e = Create();
            e.shareEntryId = shareEntryId;

            return e;
        }
    }

    public class ZGB_SendSystemTapBi : FennoDorEventBase<ZGB_SendSystemTapBi>
    {
        public string systemType;

        public static ZGB_SendSystemTapBi Create(string systemType)
        {
            var e = Create();
            e.systemType = systemType;

            return e;
        }
    }

    public class ZGB_SendNotificationVisitBi : FennoDorEventBase<ZGB_SendNotificationVisitBi>
    {
        public string pushId;

        public static ZGB_SendNotificationVisitBi Create(string pushId)
        {
            var e = Create();
            e.pushId = pushId;

            return e;
        }
    }
}

/// <summary>
/// Thin wrapper over ElsaDex.ZTracking; every call goes straight to the SDK singleton.
/// </summary>
public class ZTrackingManager : Singleton<ZTrackingManager>
{
    public ZTrackingManager()
    {
    }

    /// <summary>
    /// The amount, currency and parameter dictionary are passed on unchanged to the SDK's
    /// LogPurchase.
    /// </summary>
    public void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
    {
        ElsaDex.ZTracking.Instance.LogPurchase(logPurchase, currency, parameters);
    }

    /// <summary>
    /// valueToSum goes to the SDK as given; LogFreshEvent below always passes 0 here.
    /// </summary>
    public void LogEvent(string name, float valueToSum, Dictionary<string, object> dict)
    {
        ElsaDex.ZTracking.Instance.LogEvent(name, valueToSum, dict);
    }

    /// <summary>
    /// Maps the game's event names to token values from FennoDorConfig; an event name missing from
    /// this table has no token in the provider.
    /// </summary>
    public void RegisterAdjustProvider()
    {
        // Keys are the event names the game logs, and values are token strings read from
        // FennoDorConfig at the moment this method runs.
        var eventTokenDict = new Dictionary<string, string>
        {
            {"purchase", FennoDorConfig.AdjustPurchase},
            {"level5_achieved", FennoDorConfig.AdjustLevel5},
            {"level10_achieved", FennoDorConfig.AdjustLevel10},
            {"level20_achieved", FennoDorConfig.AdjustLevel20},
            {"level30_achieved", FennoDorConfig.AdjustLevel30},
            {"level50_achieved", FennoDorConfig.AdjustLevel50},
            {"level100_achieved", FennoDorConfig.AdjustLevel100},
            {"level200_achieved", FennoDorConfig.AdjustLevel200},
            {"level300_achieved", FennoDorConfig.AdjustLevel300},
            {"level500_achieved", FennoDorConfig.AdjustLevel500},
            {"level1000_achieved", FennoDorConfig.AdjustLevel1000},
            {"use_item", FennoDorConfig.AdjustUseItem}
        };

        var provider = new ElsaDex.ZTrackingProviderAdjust(FennoDorConfig.AdjustToken, eventTokenDict);
        // Init runs before AddProvider, so the provider is already set up when the SDK first holds
        // it.
        provider.Init();
        this.AddProvider(provider);
    }

    /// <summary>
    /// The new() constraint lets this build any provider type with a parameterless constructor. It
    /// returns the instance after Init and AddProvider, so the caller can keep a typed reference.
    /// </summary>
    public T RegisterProvider<T>() where T : ElsaDex.ZTrackingProvider, new()
    {
        T provider = new T();
        provider.Init();
        this.AddProvider(provider);

        return provider;
    }

    //게임 최초 시작시점 이벤트. 설치 후 최초 1회만 기록
    public void LogFreshEvent(string name, Dictionary<string, object> dict = null)
    {
        // For name "tutorial_start" the flag key becomes "tracking.fresh.tutorial_start", so each
        // event name has its own once-only flag.
        var key = "tracking.fresh." + name;

        if (PlayerPrefs.GetInt(key, 0) == 1)
        {
            return;
        }

        // The flag is written before LogEvent is called, so the name counts as logged even if that
        // call then throws.
        PlayerPrefs.SetInt(key, 1);

        this.LogEvent(name, 0f, dict);
    }

    void AddProvider(ElsaDex.ZTrackingProvider provider)
    {
        ElsaDex.ZTracking.Instance.AddProvider(provider);
    }
}
