/*
 * Tracks the player's energy: a count capped by the game config's MaxEnergy, the second at which
 * the recovery countdown started, and a timestamp until which energy is unlimited. Spending and
 * refilling keep _cdStart in step with the count. The query properties project when the next point
 * or a full bar arrives by adding PerEnergyRecoverCd per missing point. Every mutating call except
 * FixEnergyCd and FromJson reports the change to the owning ZUserData.
 */
using System;
using GameEvents;

public class EnergyData : IJsonUserData
{
    private const string KEY_CUR_VALUE = "curValue";
    private const string KEY_CD_START = "cdStart";
    private const string KEY_UNLIMITED_TIME_STAMP = "unlimitedTimeStamp";

    /// <summary>
    /// Row id of the game config that supplies both MaxEnergy and PerEnergyRecoverCd.
    /// </summary>
    private const int MAX_ENERGY_ID = 1;

    private int _curValue;
    /// <summary>
    /// StuffUp writes -1 when the bar is filled; DecreaseEnergy sets this to the current time when
    /// spending starts from a full bar.
    /// </summary>
    private long _cdStart = -1;
    private long _unlimitedTimeStamp; //unlimited energy valid time.
    private ZUserData _userData;

    public EnergyData(ZUserData userData)
    {
        _userData = userData;
        // Starts full, so a FromJson call with null json leaves a full bar with no countdown.
        StuffUp();
    }

    public bool hasUnlimitedEnergy
    {
        get
        {
            return _unlimitedTimeStamp > ZTimeUtils.GetLocalStableTime();
        }
    }

    public TimeSpan unlimitedEnergyRemainingTime
    {
        get
        {
            return TimeSpan.FromSeconds(_unlimitedTimeStamp - ZTimeUtils.GetLocalStableTime());
        }
    }

    public bool hasFullEnergy
    {
        get
        {
            return _curValue >= ZTableManager.Instance.GetGameConfigByID(MAX_ENERGY_ID).MaxEnergy;
        }
    }

    public bool hasEmptyEnergy
    {
        get
        {
            return _curValue <= 0;
        }
    }

    public long curValue
    {
        get
        {
            return _curValue;
        }
    }
    public long cdStart
    {
        get
        {
            return _cdStart;
        }
    }

    public DateTime? energyFullDateTime
    {
        get
        {
            if(hasFullEnergy)
            {
                return null;
            }

            // Each missing point adds one cooldown to the countdown start; for example 3 of 5 with
            // a 300 s cooldown gives _cdStart + 600.
            long fTime = _cdStart;
            for(int i = _curValue; i < ZTableManager.Instance.GetGameConfigByID(MAX_ENERGY_ID).MaxEnergy; i++)
            {
                fTime += ZTableManager.Instance.GetGameConfigByID(MAX_ENERGY_ID).PerEnergyRecoverCd;
            }

            return ZTimeUtils.GetLocalStableDateTime((int)fTime);
        }
    }

    public bool hasFullEnergyInFuture(int timeDeltaInSeconds)
    {
        if(timeDeltaInSeconds < 0)
        {
            return hasFullEnergy;
        }

        if(hasFullEnergy)
        {
            return true;
        }

        DateTime futureDateTime = ZTimeUtils.GetLocalStableDateTime().AddSeconds(timeDeltaInSeconds);

        // Value is present here because the full-energy case already returned.
        return futureDateTime >= energyFullDateTime.Value;
    }

    public bool hasNonEmptyEnergyInFuture(int timeDeltaInSeconds)
    {
        if(timeDeltaInSeconds < 0)
        {
            return !hasEmptyEnergy;
        }

        if(!hasEmptyEnergy)
        {
            return true;
        }

        DateTime futureDateTime = ZTimeUtils.GetLocalStableDateTime().AddSeconds(timeDeltaInSeconds);
        // Only the first pending point matters: it arrives one cooldown after the countdown start.
        DateTime nextEnergyDateTime = ZTimeUtils.GetLocalStableDateTime((int)(_cdStart + ZTableManager.Instance.GetGameConfigByID(MAX_ENERGY_ID).PerEnergyRecoverCd));

        return futureDateTime >= nextEnergyDateTime;
    }

    public void StuffUpEnergy()
    {
        if(_curValue < ZTableManager.Instance.GetGameConfigByID(MAX_ENERGY_ID).MaxEnergy)
        {
            StuffUp();
            notifyDataChange();
        }
    }

    public void IncreaseEnergy(int delta, bool fromCd)
    {
        int maxEnergy = ZTableManager.Instance.GetGameConfigByID(MAX_ENERGY_ID).MaxEnergy;
        if(_curValue < maxEnergy)
        {
            int oldValue = _curValue;

            _curValue += delta;
            if(_curValue > maxEnergy)
            {
                _curValue = maxEnergy;
            }

            if(fromCd)
            {
                // Shifts the countdown start by the points actually added after clamping; for
                // example 3 of 5 plus 4 caps at 5 and moves it by two cooldowns.
                _cdStart += (_curValue - oldValue) * ZTableManager.Instance.GetGameConfigByID(MAX_ENERGY_ID).PerEnergyRecoverCd;
            }

            notifyDataChange();
        }
    }

    public void DecreaseEnergy(int delta)
    {
        if(_curValue >= delta)
        {
            _curValue -= delta;

            // True only when the count was exactly full before spending; for example max 5 and
            // delta 1 turn 5 into 4, so the countdown starts now.
            if(_curValue == ZTableManager.Instance.GetGameConfigByID(MAX_ENERGY_ID).MaxEnergy - delta)
            {
                _cdStart = ZTimeUtils.GetLocalStableTime();
            }

            notifyDataChange();
        }
    }

    private void StuffUp()
    {
        _curValue = ZTableManager.Instance.GetGameConfigByID(MAX_ENERGY_ID).MaxEnergy;
        _cdStart = -1;
    }

    public void IncreaseUnlimitedTimeStamp(int seconds)
    {
        if(seconds <= 0)
        {
            return;
        }

        long curTimeStamp = ZTimeUtils.GetLocalStableTime();
        // An expired stamp restarts from now, so added time counts from the present; an active one
        // stacks, so 100 s left plus 60 gives 160 s.
        if(_unlimitedTimeStamp < curTimeStamp)
        {
            _unlimitedTimeStamp = curTimeStamp;
        }

        _unlimitedTimeStamp += seconds;

        notifyDataChange();
    }

    public JSONObject ToJson()
    {
        JSONObject result = new JSONObject(JSONObject.Type.OBJECT);
        result.SetField(KEY_CUR_VALUE, _curValue);
        result.SetField(KEY_CD_START, _cdStart);
        result.SetField(KEY_UNLIMITED_TIME_STAMP, _unlimitedTimeStamp);
        return result;
    }

    public void FixEnergyCd()
    {
        long curTime = ZTimeUtils.GetLocalStableTime();
        // Pulls a countdown start that lies after the current time back to now; no change
        // notification is sent.
        if(_cdStart > curTime)
        {
            _cdStart = curTime;
        }
    }

    public void FromJson(JSONObject json)
    {
        if(null == json)
        {
            return;
        }
        json.GetField(ref _curValue, KEY_CUR_VALUE);
        json.GetField(ref _cdStart, KEY_CD_START);
        json.GetField(ref _unlimitedTimeStamp, KEY_UNLIMITED_TIME_STAMP);
    }

    private void notifyDataChange()
    {
        // Raises both the general save notification and the energy-specific one.
        _userData.NotifyDataChange();
        _userData.NotifyEnergyDataChanged();
    }
}
