/// <summary>
/// Persisted state of the seven-day login reward. _lastUnlockDays counts the days unlocked and
/// _lastGotDays the days claimed, so a reward is pending while claimed is below unlocked. Fields
/// marked ZUserDataField are read and written through the serializer. Each change calls
/// NotifyDataChange on the owning user data. Reset starts a cycle with day 1 unlocked and nothing
/// claimed.
/// </summary>
public class ZSevenDaysRewardData : IJsonUserData
{
    /// <summary>
    /// Upper bound for _lastUnlockDays, checked in UpdateReward and HasNewRewardInFuture.
    /// </summary>
    public static int MAX_DAYS = 7;

    ZUserData _userData;
    ZUserDataSerializer<ZSevenDaysRewardData> _serializer;

    [ZUserDataField]
    int _lastGotDays; // last day got reward

    [ZUserDataField]
    int _lastUnlockDays; // last day unlock reward

    [ZUserDataField]
    bool _expanded;

    public ZSevenDaysRewardData(ZUserData userData)
    {
        _userData = userData;
        _serializer = new ZUserDataSerializer<ZSevenDaysRewardData>();
    }

    public int lastGotDays
    {
        get { return _lastGotDays; }
        set 
        {
            _lastGotDays = value;
            _userData.NotifyDataChange();
        }
    }

    public int lastUnlockDays
    {
        get { return _lastUnlockDays; }
        set
        {
            _lastUnlockDays = value;
            _userData.NotifyDataChange();
        }
    }

    public bool expanded
    {
        get { return _expanded; }
        set
        {
            _expanded = value;
            _userData.NotifyDataChange();
        }
    }

    public void FromJson(JSONObject json)
    {
        // A null json keeps the current values.
        if (json == null) { return; }

        _serializer.FromJson(this, json);
    }

    public JSONObject ToJson()
    {
        return _serializer.ToJson(this);
    }

    public bool HasNewReward()
    {
        return _lastGotDays < _lastUnlockDays;
    }

    // calculate if cross the normal refresh time in future time point
    // used to check whether to display new reward icon before actually pass
    public bool HasNewRewardInFuture(int timeDeltaInSeconds)
    {
        if (HasNewReward())
        {
            return true;
        }

        // Compares only the day-of-month of the refresh time before and after the shift. If the
        // shifted time falls on another day and fewer than 7 days are unlocked, a reward is
        // predicted.
        System.DateTime refreshDate = ZTimeUtils.GetNormalRefreshTime();
        if (refreshDate.AddSeconds(timeDeltaInSeconds).Day != refreshDate.Day 
            && _lastUnlockDays < MAX_DAYS)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false and changes nothing at the cap; otherwise it unlocks one more day, collapses
    /// the panel and sends a single notification.
    /// </summary>
    public bool UpdateReward()
    {
        if (_lastUnlockDays >= MAX_DAYS)
        {
            return false;
        }

        _lastUnlockDays++;
        _expanded = false;
        _userData.NotifyDataChange();

        return true;
    }

    public bool ExpandReward()
    {
        if (_expanded)
        {
            return false;
        }

        _expanded = true;
        _userData.NotifyDataChange();

        return true;
    }

    /// <summary>
    /// Claims all unlocked days at once: got 2 and unlocked 4 becomes got 4.
    /// </summary>
    public void ClaimReward()
    {
        if (_lastGotDays >= _lastUnlockDays)
        {
            return;
        }

        _lastGotDays = _lastUnlockDays;
        _userData.NotifyDataChange();
    }

    /// <summary>
    /// With unlocked 1 and got 0, HasNewReward is true right after a reset.
    /// </summary>
    public void Reset()
    {
        _expanded = false;
        _lastGotDays = 0;
        _lastUnlockDays = 1;
        _userData.NotifyDataChange();
    }
}
