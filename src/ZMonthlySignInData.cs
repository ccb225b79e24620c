/*
 * Stores one month of sign-in state: the month number, a bonus-claimed flag and 31 per-day flags,
 * with the attributed fields serialized through ZUserDataSerializer. IsDayClaimed and
 * SetClaimedFlag first compare the stored month with the refresh time's month. When it has
 * changed, they clear the flags and the bonus and notify the user data. The bonus becomes
 * claimable once the number of set day flags reaches the month config's MinSignInTimes.
 */
using System;

public class ZMonthlySignInData : IJsonUserData
{
    private ZUserData _userData;
    private ZUserDataSerializer<ZMonthlySignInData> _serializer;

    [ZUserDataField]
    private int _currentMonth;

    [ZUserDataField]
    private bool _monthlyBonusClaimed;

    /// <summary>
    /// Indexed by day - 1, so the 31 entries cover every possible day of the month.
    /// </summary>
    [ZUserDataField]
    private bool[] _claimedFlags = new bool[31];

    public ZMonthlySignInData(ZUserData userData)
    {
        _userData = userData;
        _serializer = new ZUserDataSerializer<ZMonthlySignInData>();
    }

    /// <summary>
    /// A null json leaves the current field values unchanged.
    /// </summary>
    public void FromJson(JSONObject json)
	{
        if (json == null)
        {
            return;
        }
        _serializer.FromJson(this, json);
    }

    public JSONObject ToJson()
    {
        return _serializer.ToJson(this, null);
    }

    /// <summary>
    /// Rolls over to the new month before marking today, so flags from a previous month are cleared
    /// first.
    /// </summary>
    public void SetClaimedFlag()
    {
        DateTime refreshTimeUTC = ZTimeUtils.GetNormalRefreshTime();
        if (refreshTimeUTC.Month != this._currentMonth)
        {
            this.RefreshMonth();
        }
        
        _claimedFlags[refreshTimeUTC.Day - 1] = true;
        Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();
    }

    /// <summary>
    /// Resets unconditionally, unlike RefreshMonth, which resets only when the month number
    /// differs.
    /// </summary>
    public void ForceRefreshMonth()
    {
        DateTime refreshTimeUTC = ZTimeUtils.GetNormalRefreshTime();
        this._currentMonth = refreshTimeUTC.Month;
        _claimedFlags = new bool[31];
        _monthlyBonusClaimed = false;
        Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();
    }

    public void RefreshMonth()
    {
        DateTime refreshTimeUTC = ZTimeUtils.GetNormalRefreshTime();
        if (refreshTimeUTC.Month != this._currentMonth)
        {
            this._currentMonth = refreshTimeUTC.Month;
            _claimedFlags = new bool[31];
            _monthlyBonusClaimed = false;
            Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();
        }
    }

    public bool IsDayClaimed(int day)
    {
        this.RefreshMonth();
        return _claimedFlags[day - 1];
       
    }

    public int ClaimedCount()
    {
        int count = 0;
        foreach(var flag in _claimedFlags)
        {
            if (flag)
            {
                count++;
            }
        }
        return count;
    }

    public void ClaimMonthlyBonus()
    {
        this._monthlyBonusClaimed = true;
    }

    public bool MonthlyBonusClaimed()
    {
        return this._monthlyBonusClaimed;
    }

    public bool MonthlyBonusClaimable()
    {
        DateTime refreshTimeUTC = ZTimeUtils.GetNormalRefreshTime();
        int claimedCount = this.ClaimedCount();
        var cfg = FennoDorTableTools.GetMonthlySignInCfg(refreshTimeUTC.Year, refreshTimeUTC.Month);
        return claimedCount >= cfg.MinSignInTimes;
    }

    /// <summary>
    /// Reaches zero, and then goes negative, once the claimed count reaches or passes
    /// MinSignInTimes: a minimum of 20 with 22 claimed gives -2.
    /// </summary>
    public int BonusClaimLeftDays()
    {
        DateTime refreshTimeUTC = ZTimeUtils.GetNormalRefreshTime();
        int claimedCount = this.ClaimedCount();
        var cfg = FennoDorTableTools.GetMonthlySignInCfg(refreshTimeUTC.Year, refreshTimeUTC.Month);
        return cfg.MinSignInTimes - claimedCount;
    }

    /// <summary>
    /// True while today is unclaimed, or while the bonus is claimable but not yet taken.
    /// </summary>
    public bool HasUnclaimed()
    {
        DateTime refreshTimeUTC = ZTimeUtils.GetNormalRefreshTime();
        if (!IsDayClaimed(refreshTimeUTC.Day))
        {
            return true;
        }
        if (MonthlyBonusClaimable() && !MonthlyBonusClaimed())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Also checks the day that falls timeDeltaInSeconds after the refresh time: 23:00 on the 15th
    /// plus 7200 seconds lands on the 16th, so day 16's flag is checked.
    /// </summary>
    public bool HasUnclaimedInFuture(int timeDeltaInSeconds)
    {
        if (HasUnclaimed())
        {
            return true;
        }
        DateTime refreshTimeUTC = ZTimeUtils.GetNormalRefreshTime();
        DateTime timeLater = refreshTimeUTC.AddSeconds(timeDeltaInSeconds);
        if (!this.IsDayClaimed(timeLater.Day))
        {
            return true;
        }
        return false;
    }
}
