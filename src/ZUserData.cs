/*
 * Holds one player's saved profile in memory: currencies, level, story and FTE progress, account
 * and A/B test state, plus sub-objects that each get a reference back to this instance. Setters
 * and Modify methods change a field and then raise DataChangedEvent, with a narrower event such as
 * CoinChangedEvent for listeners that care about one value. The fields marked ZUserDataField are
 * what ZUserDataSerializer reads and writes in ToJson and FromJson. Load fills the object from
 * JSON and then raises LoadedEvent, and IsCompleteJson checks the marker fields before a JSON
 * object is trusted as a full save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZUserData : IJsonUserData
{
    public enum ItemType
    {
        INVALID                     = 0,
        COIN                            = 1,
        GEM                         = 2,
        ENERGY = 3,
        BEAUTY = 4,
        UNLIMITED_ENERGY = 5,
        BOOSTER                         = 6,
        FURNITURE = 7,
        FURNITURE_GROUP = 8,
        TICKET = 9,
        CHALLENGE_STEP = 10,
    };

    public enum LoginState
    {
        LOGOUT = 0,
        LOGIN = 1,
        LOCAL_LOGIN = 2,
    }

    /// <summary>
    /// Each event starts with an empty handler, so it can be raised directly, and the null checks
    /// further down never skip a call.
    /// </summary>
    public event Action DataChangedEvent = delegate { };
    public event Action LoadedEvent = delegate { };
    public event Action NameChangedEvent = delegate { };
    public event Action AvatarUrlChangedEvent = delegate { };
    public event Action<long> CoinChangedEvent = delegate { };
    public event Action<long> GemChangedEvent = delegate { };
    public event Action<long> TicketChangedEvent = delegate { };
    public event Action LevelChangedEvent = delegate { };
    public event Action EnergyChangedEvent = delegate { };
    public event Action<ZFurnitureGroupData> UnlockAFurnitureGroupEvent = delegate { };
    public event Action CurRoomBeautyChangedEvent = delegate { };
    public event Action<ZRoomData, ZRoomData> NewRoomUnlockedEvent = delegate { };
    public event Action<ZHouseData, ZHouseData> NewHouseUnlockedEvent = delegate { };
    public event Action<int, bool> ObtainFurnitureGroupEvent = delegate { };
    public event Action<int, bool> ObtainFurnitureEvent = delegate { };
    public event Action<ZRoomData> RoomDecoratedMarkEvent = delegate { };

    private JSONObject jsonObject = JSONObject.obj;
    private ZUserDataSerializer<ZUserData> _serializer;

    // for save
    [ZUserDataField] private string _completeBegin = "1";
    [ZUserDataField] private string _userId = string.Empty;
    [ZUserDataField] private string _userName = string.Empty;
    [ZUserDataField] private int _lastRefreshNormalTime = 0;
    [ZUserDataField] private int _abTestGroup = 0;
    [ZUserDataField] private int _serverAbTestGroup = 0;
    [ZUserDataField] private bool _serverAbTestGroupUsed = false;
    [ZUserDataField] private long _progressId;
    [ZUserDataField] private long _syncId;
    [ZUserDataField] private int _rencentLocalStableTime = 0;
    [ZUserDataField] private ZUserVersionMap _versionMap;
    [ZUserDataField] private long _coins;
    [ZUserDataField] private long _gems;
    [ZUserDataField] private long _gemsDelay;
    [ZUserDataField] private long _tickets;
    [ZUserDataField] private long _ticketsInChallenge;
    [ZUserDataField] private int _level = 1;
    [ZUserDataField] private int _finishedLevel;
    [ZUserDataField] private EnergyData _energy;
    [ZUserDataField] private string _userAvatarUrl;
    [ZUserDataField] private int _todayShowVideoAdCount;
    [ZUserDataField] private List<int> _passedFTEs;
    [ZUserDataField] private Dictionary<string, int> _passedStories;
    [ZUserDataField] private Dictionary<string, JSONObject> _passedStoriesExtraRecords;
    [ZUserDataField] private bool _removeAds;
    [ZUserDataField] private TaldaVel.ZM3UserData _m3UserData;
    [ZUserDataField] private ZUserIAPData _iapData;
    [ZUserDataField] private ZDailyTaskData _dailyTaskData;
    [ZUserDataField] private ZMonthlySignInData _monthlySignInData;
    [ZUserDataField] private ZOwnedHousesData _ownedHouses;
    [ZUserDataField] private ZSevenDaysRewardData _sevenDaysData;
    [ZUserDataField] private int _currentLevelChestId = -1;
    [ZUserDataField] private int _nameChangedTimes;
    [ZUserDataField] private string _currentRunningStory;
    [ZUserDataField] private ZUserMailData _userMailData;
    [ZUserDataField] private ZShareData _shareData;
    [ZUserDataField] private ZUserChallengeData _challengeData;
    /// <summary>
    /// The login state has no ZUserDataField attribute, so it is not part of the saved data. The
    /// constructor resets it to LOGOUT, overriding this initial value.
    /// </summary>
    private LoginState _loginState = LoginState.LOCAL_LOGIN;
    [ZUserDataField] private string _facebookId;
    [ZUserDataField] private string _facebookName;
    [ZUserDataField] private bool _hasBoundFb;
    [ZUserDataField] private List<string> _consumedTransactions;
    [ZUserDataField] private int _shownFeatureLevel = 0;
    [ZUserDataField] private string _completeEnd = "1";

    private Account account = new Account();
    public static string AB_TEST_PREF_KEY = "ABTestPrefKey";

    private bool _isInLoading = false;

    /// <summary>
    /// Sub-objects are created before InitUserData, so they exist even if no save is ever loaded.
    /// Each receives this instance.
    /// </summary>
    public ZUserData()
    {
        _serializer = new ZUserDataSerializer<ZUserData>();

        _loginState = LoginState.LOGOUT;

        _versionMap = new ZUserVersionMap(this);
        _m3UserData = new TaldaVel.ZM3UserData(this);
        _energy = new EnergyData(this);

        _iapData = new ZUserIAPData(this);
        _ownedHouses = new ZOwnedHousesData(this);
        _dailyTaskData = new ZDailyTaskData(this);
        _monthlySignInData = new ZMonthlySignInData(this);
        _sevenDaysData = new ZSevenDaysRewardData(this);
        _userMailData = new ZUserMailData(this);

        _passedFTEs = new List<int>();
        _passedStories = new Dictionary<string, int>();
        _passedStoriesExtraRecords = new Dictionary<string, JSONObject>();

        _shareData = new ZShareData(this);

        _challengeData = new ZUserChallengeData(this);

        _consumedTransactions = new List<string>();

        // Runs last so a new profile starts with the configured coins and gems; a later Load
        // overwrites them.
        InitUserData();
    }

    public int lastRefreshNormalTime
    {
        get { return _lastRefreshNormalTime; }
        set
        {
            _lastRefreshNormalTime = value;
            DataChangedEvent();
        }
    }

    public int abTestGroup
    {
        get {return _abTestGroup; }
        set
        {
            // The PlayerPrefs write and the change event happen only when the value actually
            // differs.
            if (_abTestGroup != value)
            {
                _abTestGroup = value;
                PlayerPrefs.SetInt(AB_TEST_PREF_KEY, _abTestGroup);
                NotifyDataChange();
            }
        }
    }

    public int serverAbTestGroup
    {
        get { return _serverAbTestGroup; }
        set
        {
            if (_serverAbTestGroup != value)
            {
                _serverAbTestGroup = value;
                // This writes under the same PlayerPrefs key as abTestGroup, so the key holds
                // whichever of the two groups was set most recently.
                PlayerPrefs.SetInt(AB_TEST_PREF_KEY, _serverAbTestGroup);
                NotifyDataChange();
            }
        }
    }

    public bool serverAbTestGroupUsed
    {
        get { return _serverAbTestGroupUsed; }
        set
        {
            if (_serverAbTestGroupUsed != value)
            {
                _serverAbTestGroupUsed = value;
                NotifyDataChange();
            }
        }
    }

    public ZUserVersionMap versionMap
    {
        get { return _versionMap; }
    }

    public EnergyData energyData
    {
        get { return _energy; }
    }

    public TaldaVel.ZM3UserData m3UserData
    {
        get { return _m3UserData; }
    }

    public ZUserIAPData iapData
    {
        get { return _iapData; }
    }

    public ZDailyTaskData dailyTaskData
    {
        get { return _dailyTaskData; }
    }

    public ZMonthlySignInData monthlySignInData
    {
        get { return _monthlySignInData; }
    }

    public ZOwnedHousesData ownedHouses
    {
        get { return _ownedHouses; }
    }

    public ZSevenDaysRewardData sevenDaysData
    {
        get { return _sevenDaysData; }
    }

    public int currentLevelChestId
    {
        get { return _currentLevelChestId; }
        set
        {
            _currentLevelChestId = value;
            DataChangedEvent();
        }
    }

    public int nameChangedTimes
    {
        get { return _nameChangedTimes; }
        set
        {
            _nameChangedTimes = value;
            DataChangedEvent();
        }
    }

    public string currentRunningStory
    {
        get { return _currentRunningStory; }
        set
        {
            _currentRunningStory = value;
            DataChangedEvent();
        }
    }

    public ZUserMailData userMailData
    {
        get { return _userMailData; }
    }

    public ZShareData shareData
    {
        get { return _shareData; }
    }

    public ZUserChallengeData challengeData
    {
        get { return _challengeData; }
    }

    public bool isLocalLogin
    {
        get { return _loginState == LoginState.LOCAL_LOGIN; }
    }

    public LoginState GetLoginState()
    {
        return _loginState;
    }

    public string FacebookId
    {
        get { return _facebookId; }
        set
        {
            // Null or empty values are ignored, so this setter can replace the id but cannot clear
            // it.
            if (_facebookId != value && !String.IsNullOrEmpty(value))
            {
                _facebookId = value;
                DataChangedEvent();
            }
        }
    }

    public string FacebookName
    {
        get { return _facebookName; }
        set
        {
            if (_facebookName != value)
            {
                _facebookName = value;
                DataChangedEvent();
            }
        }
    }

    public bool HasBoundFb
    {
        get { return _hasBoundFb; }
        set
        {
            _hasBoundFb = value;
            DataChangedEvent();
        }
    }

    public List<string> ConsumedTransactions
    {
        get { return _consumedTransactions; }
    }

    public int shownFeatureLevel
    {
        get { return _shownFeatureLevel; }
        set
        {
            _shownFeatureLevel = value;
            DataChangedEvent();
        }
    }
    public Account Account
    {
        get { return account; }
        set { account = value; }
    }

    public bool IsInLoading()
    {
        return _isInLoading;
    }

    public void InitUserData()
    {
        // Reads only the first game-config entry. It assigns the fields directly, so no coin or
        // gem events fire here.
        _coins = ZTableManager.Instance.GetGameConfig().entries[0].InitCoin;
        _gems = ZTableManager.Instance.GetGameConfig().entries[0].InitGem;
    }

    /// <summary>
    /// The id is appended without a duplicate check, and the list is saved with the rest of the
    /// profile.
    /// </summary>
    public void AddTransaction(string transId)
    {
        _consumedTransactions.Add(transId);
        NotifyDataChange();
    }

    //-- 获取用户数据
    public string GetUserId()
    {
        return _userId;
    }

    /// <summary>
    /// Comes from the device platform layer, not from saved data, so it is unrelated to _userId.
    /// </summary>
    public string GetClientId()
    {
        return ZPlatformUtils.Instance.GetUUID();
    }

    public void SetUserId(string userId)
    {
        // No change event is raised, so a new id is not flagged for saving by this call alone.
        if (_userId != userId)
        {
            _userId = userId;
        }
    }

    //记录版本号自增
    public void IncreaseRecordVersion()
    {
        _versionMap.IncreaseVersion();
    }

    //记录任意用户可见状态被改变(需要和账号绑定)
    public void AssignProgressID()
    {
        // The counter only grows; AssignSyncID later copies its current value into _syncId.
        _progressId += 1;
    }

    //记录任意用户可见状态被改变(不需要和账号绑定)
    public void AssignSyncID()
    {
        // After this call, syncId equals processId until the next AssignProgressID. For example,
        // progress 7 gives sync 7, then progress 8 with sync still 7.
        _syncId = _progressId;
    }

    public long processId
    {
        get { return _progressId; }
    }

    public long syncId
    {
        get { return _syncId; }
    }

    public void SetRencentLocalStableTime(int value)
    {
        // Stored without raising DataChangedEvent.
        _rencentLocalStableTime = value;
    }

    public int GetRecentLocalStableTime()
    {
        return _rencentLocalStableTime;
    }

    public string GetUserName()
    {
        return _userName;
    }

    public void SetUserName(string name)
    {
        if (_userName != name)
        {
            _userName = name;
            if (NameChangedEvent != null)
                NameChangedEvent();
            DataChangedEvent();
        }
    }

    /// <summary>
    /// Unlike SetUserName, this always counts a rename, even when the name is unchanged.
    /// </summary>
    public void UserChangedName(string name)
    {
        _userName = name;
        _nameChangedTimes += 1;

        if (NameChangedEvent != null)
            NameChangedEvent();
        DataChangedEvent();
    }

    public string GetAvatarUrl()
    {
        return _userAvatarUrl;
    }

    public void SetAvatarUrl(string url)
    {
        // Only AvatarUrlChangedEvent fires here; DataChangedEvent does not.
        _userAvatarUrl = url;
        if (AvatarUrlChangedEvent != null)
            AvatarUrlChangedEvent();
    }

    public long GetCoins()
    {
        return _coins;
    }

    public void ModifyCoins(long delta)
    {
        // The balance is clamped at 0, but listeners receive the requested delta, not the applied
        // one. With 30 coins, a delta of -50 leaves 0 coins and reports -50.
        _coins = Math.Max(0, _coins + delta);
        if (CoinChangedEvent != null)
            CoinChangedEvent(delta);
        if (DataChangedEvent != null)
            DataChangedEvent();
    }

    public void SetCoins(long val)
    {
        // The delta is derived from the old balance so listeners see the same kind of value as
        // from ModifyCoins: going from 100 to 40 reports -60. No clamping is done here.
        long delta = val - _coins;
        _coins = val;
        if (CoinChangedEvent != null)
            CoinChangedEvent(delta);
        if (DataChangedEvent != null)
            DataChangedEvent();
    }

    public long GetGems()
    {
            return _gems;
    }

    public long GetGemsDelay()
    {
        return _gemsDelay;
    }

    public void ModifyGems(long delta)
    {
        // This uses the same clamping as coins. With 10 gems, a delta of -15 leaves 0 and reports
        // -15.
        _gems = Math.Max(0, _gems + delta);
        if (GemChangedEvent != null)
            GemChangedEvent(delta);
        if (DataChangedEvent != null)
            DataChangedEvent();
    }

    public void ModifyGemsDelay(long delta)
    {
        // Pending gems accumulate here without touching _gems or GemChangedEvent until
        // MergeGemsFromDelay runs.
        _gemsDelay += delta;
        if (DataChangedEvent != null)
            DataChangedEvent();
    }

    public void MergeGemsFromDelay()
    {
        // Folds pending gems into the balance through ModifyGems, so clamping and GemChangedEvent
        // apply, then zeroes the pending amount. With 5 gems and 8 pending, the result is 13 gems
        // and 0 pending.
        if (_gemsDelay != 0)
        {
            ModifyGems(_gemsDelay);
            _gemsDelay = 0;
            if (DataChangedEvent != null)
                DataChangedEvent();
        }
    }

    public long GetTickets()
    {
        return _tickets;
    }

    public long GetTicketsInChallenge()
    {
        return _ticketsInChallenge;
    }

    public void SetTicketsInChallenge(int value)
    {
        // Stored without raising any event.
        _ticketsInChallenge = value;
    }

    private void ModifyTicketsInChallenge(long delta)
    {
        // Only gains are added to the challenge count, so spending tickets never lowers it.
        if (delta > 0)
        {
            _ticketsInChallenge += delta;
            if (DataChangedEvent != null)
                DataChangedEvent();
        }
    }

    public void ModifyTickets(long delta)
    {
        // No clamping is applied to tickets. A delta of +3 raises both _tickets and
        // _ticketsInChallenge by 3, while -2 lowers only _tickets.
        _tickets += delta;
        ModifyTicketsInChallenge(delta);   
        if (TicketChangedEvent != null)
            TicketChangedEvent(delta);
        if (DataChangedEvent != null)
            DataChangedEvent();
    }

    public int GetLevel()
    {
        return _level;
    }

    public int GetFinishedLevel()
    {
        return _finishedLevel;
    }

    public void SetFinishedLevel(int level)
    {
        _finishedLevel = level;
        DataChangedEvent();
    }

    public void ModifyLevel(int delta)
    {
        // The level never drops below 1. At level 2, a delta of -5 gives 1.
        _level = Math.Max(1, _level + delta);
        LevelChangedEvent();
        DataChangedEvent();
    }

    public void SetLevel(int level)
    {
        // Unlike ModifyLevel, there is no lower bound here.
        _level = level;
        LevelChangedEvent();
        DataChangedEvent();
    }

    public void SetTodayShowVideoAdCount(int count)
    {
        _todayShowVideoAdCount = count;
        DataChangedEvent();
    }

    public int GetTodayShowVideoAdCount()
    {
        return _todayShowVideoAdCount;
    }


    public void SwapStoryAndFTEData()
    {
        // Clears passed FTEs and story choices, but leaves _passedStoriesExtraRecords as they are.
        _passedFTEs.Clear();
        _passedStories.Clear();

        DataChangedEvent();
    }

    public void SwapFTEData()
    {
        _passedFTEs.Clear();

        DataChangedEvent();
    }

    public void DebugSetAllFTEData()
    {
        // Trigger groups are skipped inside SetFTEPassed, but they are still marked through the
        // normal groups that contain them.
        foreach (var entry in Enum.GetValues(typeof(ZIntroManager.Group)))
        {
            SetFTEPassed((ZIntroManager.Group) entry);
        }
    }

    public bool IsStoryPassed(string storyId)
    {
        return _passedStories.ContainsKey(storyId);
    }

    public int GetPassedStoryOptionId(string storyId)
    {
        // Returns the stored choice for a passed story, or -1 when the story has no entry.
        if (_passedStories.ContainsKey(storyId))
        {
            return _passedStories[storyId];
        }

        return -1;
    }

    public void SetStoryPassed(string storyId, int para)
    {
        // Repeating this call for the same story replaces the stored choice instead of throwing.
        if (!_passedStories.ContainsKey(storyId))
        {
            _passedStories.Add(storyId, para);
        }
        else
        {
            _passedStories[storyId] = para;
        }

        DataChangedEvent();
    }

    public void SetStoryExtraRecords(string storyId, JSONObject extra)
    {
        if(!_passedStoriesExtraRecords.ContainsKey(storyId))
        {
            _passedStoriesExtraRecords.Add(storyId, extra);
        }
        else
        {
            _passedStoriesExtraRecords[storyId] = extra;
        }
        DataChangedEvent();
    }

    public JSONObject GetStoryExtraRecords(string storyId)
    {
        // When there is no record, a new empty JSONObject is returned that is not stored. Changes
        // to it are kept only if it is passed back to SetStoryExtraRecords.
        if (_passedStoriesExtraRecords.ContainsKey(storyId))
        {
            return _passedStoriesExtraRecords[storyId];
        }

        return new JSONObject();
    }

    public void DebugSetAllStoryPassed()
    {
        foreach (var entry in ZTableManager.Instance.GetStory().entries)
        {
            SetStoryPassed(entry.Id, 0);
        }
    }

    public bool IsFTEPassed(ZIntroManager.Group fteId)
    {
        return _passedFTEs.Contains((int) fteId);
    }

    public void SetFTEPassed(ZIntroManager.Group fteId)
    {
        // A trigger group passed on its own is not recorded; it is only marked through its normal
        // group.
        if (ZIntroManager.Instance.IsGroupTriggerGroup(fteId))
        {
            return;
        }

        if (ZIntroManager.Instance.IsGroupNormalGroup(fteId))
        {
            // 用户完成整个大号FTE,那么也认为用户已经完成其包含的小号FTE
            List<ZIntroManager.Group> triggerGroupIds = ZIntroManager.Instance.GetTriggerGroups(fteId);
            foreach (var groupId in triggerGroupIds)
            {
                // Ids are appended without a duplicate check, so repeated calls store an id again.
                // IsFTEPassed uses Contains, so its answer does not change.
                _passedFTEs.Add((int) groupId);
            }
        }
        _passedFTEs.Add((int)fteId);

        DataChangedEvent();
    }

    #region event notify related
    
    public void NotifyDataChange()
    {
        DataChangedEvent();
    }

    public void NotifyUnlockAFurnitureGroup(ZFurnitureGroupData furnitureGroupData)
    {
        UnlockAFurnitureGroupEvent(furnitureGroupData);
    }

    public void NotifyEnergyDataChanged()
    {
        EnergyChangedEvent();        
    }

    public void NotifyCurRoomBeautyChanged()
    {
        CurRoomBeautyChangedEvent();
    }

    public void NotifyNewRoomUnlocked(ZRoomData roomData, ZRoomData previousRoomData)
    {
        NewRoomUnlockedEvent(roomData, previousRoomData);
    }

    public void NotifyNewHouseUnlocked(ZHouseData houseData, ZHouseData previousHouseData)
    {
        NewHouseUnlockedEvent(houseData, previousHouseData);
    }

    public void NotifyObtainFurnitureGroup(int furnitureGroupId, bool isSpecial)
    {
        ObtainFurnitureGroupEvent(furnitureGroupId, isSpecial);
    }

    public void NotifyObtainFurniture(int furnitureId, bool isSpecial)
    {
        ObtainFurnitureEvent(furnitureId, isSpecial);
    }

    public void NotifyRoomDecoratedMark(ZRoomData data)
    {
        RoomDecoratedMarkEvent(data);
    }

    #endregion
    public void Load(JSONObject json)
    {
        // LoadedEvent fires only after every field has been filled in.
        FromJson(json);
        if (LoadedEvent != null)
            LoadedEvent();
    }

    public JSONObject ToJson()
    {
        // Only fields marked ZUserDataField go into the output through the serializer.
        return _serializer.ToJson(this, jsonObject);
    }

    public void FromJson(JSONObject json)
    {
        // While the serializer runs, IsInLoading reports true so other code can tell a load from a
        // normal change. If FromJson throws, the flag stays true.
        _isInLoading = true;
        _serializer.FromJson(this, json);
        // Writes the loaded group to PlayerPrefs after deserialization, so the pref matches the
        // save that was just loaded.
        PlayerPrefs.SetInt(AB_TEST_PREF_KEY, abTestGroup);
      
        _isInLoading = false;
    }

    public static bool IsCompleteJson(JSONObject json)
    {
        // A null or non-object value is never treated as a complete save.
        if (json == null || !json.IsObject)
            return false;

        string beginMark = String.Empty;
        json.GetField(ref beginMark, "_completeBegin");

        string endMark = String.Empty;
        json.GetField(ref endMark, "_completeEnd");

        // Only one case fails: the begin mark reads "1" but the end mark does not. For example,
        // data with _completeBegin "1" and no _completeEnd returns false, while data with neither
        // mark set to "1" returns true.
        if (beginMark == "1" && endMark != "1")
        {
            return false;
        }

        return true;
    }

}
