/*
 * Keeps two clocks in whole seconds, each built from the platform uptime counter (milliseconds
 * divided by 1000) plus an offset: local stable time uses _localTimeOffset and server time uses
 * _serverLocalTimeOffset. The local offset is stored in PlayerPrefs, restored by the static
 * constructor and moved forward by the two Check methods. SyncServerTime sets the server offset
 * and then lets server time correct the local one. The remaining methods convert between Unix
 * second stamps and DateTime values, or map weekdays to numbers.
 */
using System ;
using UnityEngine ;

public static class ZTimeUtils
{
    /// <summary>
    /// GetNormalRefreshTime shifts server UTC back by this many hours, so the day rolls over at
    /// 05:00 UTC and 04:30 UTC counts as 23:30 of the day before.
    /// </summary>
    public static int REFRESH_HOUR_UTC = 5 ;
    
    public static readonly DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    public static readonly DateTime localStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

    private const int One_Hour_Second = 3600;
    private const int One_Day_Second = 86400;
    private const string Key_SystemUpTime = "tu.suptime2";
    private const string Key_LocalTimeOffset = "tu.ltoffset2";
    private const string Key_LastServerLocalOffset = "tu.lastsloffset";
    
    private static int m_ServerTime ;
    private static int _localTimeOffset;
    private static int _serverLocalTimeOffset;

    public static string KEY_NORMAL_TIME_OFFSET_DAY = "normalTimeOffsetday";

    static ZTimeUtils()
    {
        ReadLocalTimeOffset();
    }
    
    public static void SyncServerTime(int time)
    {
        Debug.Log("ZPlatformUtils.Instance.GetSystemUpTime:" + ZPlatformUtils.Instance.GetSystemUpTime());
        ServerTime = time ;
        // Example: server time 10,000 at uptime 500 gives an offset of 9,500, and at uptime 560
        // StableServerTime reads 10,060.
        _serverLocalTimeOffset = ServerTime - GetSystemUpTime();
        CheckLocalStableTimeByServerTime(time);
    }

    public static int ServerTime
    {
        get
        {
            return m_ServerTime ;
        }
		
        set
        {
            m_ServerTime = value ;
        }
    }

    public static int StableServerTime
    {
        get
        {
            // Before any sync, m_ServerTime is 0 and the local stable clock is used instead.
            if (m_ServerTime == 0)
            {
                return GetLocalStableTime();
            }
            return (GetSystemUpTime() + _serverLocalTimeOffset);
        }
    }
    
    public static int GetSystemUpTime()
    {
        return (int) (ZPlatformUtils.Instance.GetSystemUpTime() / 1000);
    }

    public static int GetDayOfWeek(DayOfWeek dayOfWeek)
    {
        // Follows the numbering of DayOfWeek itself, from Sunday 0 through Saturday 6.
        if (dayOfWeek == DayOfWeek.Monday)
            return 1;
        if (dayOfWeek == DayOfWeek.Tuesday)
            return 2;
        if (dayOfWeek == DayOfWeek.Wednesday)
            return 3;
        if (dayOfWeek == DayOfWeek.Thursday)
            return 4;
        if (dayOfWeek == DayOfWeek.Friday)
            return 5;
        if (dayOfWeek == DayOfWeek.Saturday)
            return 6;
        if (dayOfWeek == DayOfWeek.Sunday)
            return 0;
        return 0;
    }

    public static int GetDayFromMonday(DayOfWeek dayOfWeek)
    {
        if (dayOfWeek == DayOfWeek.Monday)
            return 0;
        if (dayOfWeek == DayOfWeek.Tuesday)
            return 1;
        if (dayOfWeek == DayOfWeek.Wednesday)
            return 2;
        if (dayOfWeek == DayOfWeek.Thursday)
            return 3;
        if (dayOfWeek == DayOfWeek.Friday)
            return 4;
        if (dayOfWeek == DayOfWeek.Saturday)
            return 5;
        if (dayOfWeek == DayOfWeek.Sunday)
            return 6;
        return 0;
    }
    public static DateTime GetNormalRefreshTime()
    {
        DateTime time = ZTimeUtils.GetServerUTCTime();
        time= time.AddHours(- REFRESH_HOUR_UTC) ;

        // The stored day offset is added only when it is positive; a stored zero or negative value
        // is ignored.
        int normalTimeOffsetday = PlayerPrefs.GetInt(KEY_NORMAL_TIME_OFFSET_DAY, 0);
        if (normalTimeOffsetday > 0)
        {
            time = time.AddDays(normalTimeOffsetday);
        }
        return time ;
    }

    public static DateTime GetServerUTCTime()
    {
        return ZTimeUtils.TimeStampToUtcDateTime(ZTimeUtils.StableServerTime);
    }

    public static int GetLocalNowTime()
    {
        return (int)(DateTime.Now - localStart).TotalSeconds;
    }

    public static int GetLocalStableTime()
    {
        // A negative result is clamped to 0.
        return Math.Max(0, (int)(ZPlatformUtils.Instance.GetSystemUpTime() / 1000 + _localTimeOffset));
    }

    public static void CheckLocalStableTimeByStorage(int time)
    {
        // 如果大于本地稳定时间，则校正
        // 仅校正大于1小时的偏移。
		if (time <= 0)
		{
			return;
		}
		
        int beforeTime = GetLocalStableTime();
        // Example: a stored time of 10,000 against a stable time of 6,000 gives a diff of 4,000,
        // which is above 3,600, so the offset is reset and stable time now reads 10,000.
        int diff = time - beforeTime;
        if (diff > One_Hour_Second)
        {
            int systemUpTime = (int)(ZPlatformUtils.Instance.GetSystemUpTime() / 1000);
            // Uptime and offset are saved together so that ReadLocalTimeOffset can restore the
            // offset at the next launch.
            _localTimeOffset = time - systemUpTime;
			
			PlayerPrefs.SetInt(Key_SystemUpTime, systemUpTime);
            PlayerPrefs.SetInt(Key_LocalTimeOffset, _localTimeOffset);

            Debug.LogWarningFormat("[TIME] correct local time by storage {0} --> {1}", beforeTime, GetLocalStableTime());
        }
    }

    public static void CheckLocalStableTimeByServerTime(int time)
    {
		// 对比服务器与本地的时间偏移
		// 当偏移更小的时候校正到与服务器更接近
		if (time <= 0)
		{
			return;
		}
		
		if (PlayerPrefs.HasKey(Key_LastServerLocalOffset))
		{
			var lastServerLocalOffset = PlayerPrefs.GetInt(Key_LastServerLocalOffset, 0);
			var beforeTime = GetLocalStableTime();
			// Each gap is local time minus server time. Example: a last gap of 100 with server
			// 10,000 and local 9,950 gives a current gap of -50 and deltaDiff 150, so local time
			// moves to 10,100 and the recorded gap is restored. A gap at or above the last one is
			// left alone.
			var curServerLocalOffset = beforeTime - time;
			var deltaDiff = lastServerLocalOffset - curServerLocalOffset;
			if (deltaDiff > 0)
			{
				var systemUpTime = (int)(ZPlatformUtils.Instance.GetSystemUpTime() / 1000);
				_localTimeOffset = time + lastServerLocalOffset - systemUpTime;

				PlayerPrefs.SetInt(Key_SystemUpTime, systemUpTime);
				PlayerPrefs.SetInt(Key_LocalTimeOffset, _localTimeOffset);

				Debug.LogWarningFormat("[TIME] correct local time by server {0} --> {1}", beforeTime, GetLocalStableTime());
			}
		}
		// The current gap is recorded after every call with a positive time, including the first,
		// when no earlier gap exists.
		PlayerPrefs.SetInt(Key_LastServerLocalOffset, GetLocalStableTime() - time);
    }

    /// <summary>
    /// 从本地缓存(游戏启动到上次退出运行的时间-上次退出游戏时候的本地时间) 中获取_localTimeOffset 
    /// </summary>
    private static void ReadLocalTimeOffset()
    {
        int newSystemUpTime = (int)(ZPlatformUtils.Instance.GetSystemUpTime() / 1000);
        int systemUpTime = PlayerPrefs.GetInt(Key_SystemUpTime, 0);
        int localTimeOffset = PlayerPrefs.GetInt(Key_LocalTimeOffset, 0);

        // The saved offset is reused only when both saved values are positive and uptime has grown
        // past the saved uptime. Otherwise the offset is rebuilt from the wall clock as local now
        // minus uptime.
        if (systemUpTime > 0 && localTimeOffset > 0 && newSystemUpTime > systemUpTime)
        {
            _localTimeOffset = localTimeOffset;
            PlayerPrefs.SetInt(Key_SystemUpTime, newSystemUpTime);
        }
        else 
        {
            _localTimeOffset = GetLocalNowTime() - newSystemUpTime;

            PlayerPrefs.SetInt(Key_SystemUpTime, newSystemUpTime);
            PlayerPrefs.SetInt(Key_LocalTimeOffset, _localTimeOffset);
        }
    }

    public static DateTime GetLocalStableDateTime()
    {
        // Works in milliseconds to keep sub-second precision. 1000L makes the product a long,
        // because an int product overflows once the offset passes about 2,147,483 seconds.
        DateTime localStableDateTime = localStart.AddMilliseconds(ZPlatformUtils.Instance.GetSystemUpTime() + _localTimeOffset * 1000L);
        return localStableDateTime.ToLocalTime();
    }

    public static DateTime GetLocalStableDateTime(int localStableTime)
    {
        DateTime localStableDateTime = localStart.AddSeconds(localStableTime);
        return localStableDateTime.ToLocalTime();
    }

    public static void ClearLocalTimeOffsetCache()
    {
        // The in-memory offset is not changed here; at the next launch the static constructor
        // finds no saved values and rebuilds the offset from the wall clock.
        PlayerPrefs.DeleteKey(Key_SystemUpTime);
        PlayerPrefs.DeleteKey(Key_LocalTimeOffset);
    }

    public static DateTime TimeStampToLocalTime(int timeStamp)
    {
        DateTime origin = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        DateTime time = origin.AddSeconds(timeStamp);
        return time;
    }

    public static int LocalTimeToTimeStamp(DateTime time)
    {
        return (int)(time - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;
    }

    public static DateTime TimeStampToUtcDateTime(int timeStamp)
    {
        DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime time = origin.AddSeconds(timeStamp);
        return time;
    }

    public static int UtcDateTimeToTimeStamp(DateTime time)
    {
        return (int)(time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public static int GetLocalHour(int hour){
        TimeZone tz = TimeZone.CurrentTimeZone;  
        TimeSpan ts = tz.GetUtcOffset(DateTime.Now); 

        // Subtracts the whole hours of the current UTC offset: with an offset of +8, hour 2 gives
        // (2 - 8 + 24) % 24 = 18. Any minutes in the offset are ignored.
        return (hour - ts.Hours + 24) % 24;
    }

    public static int TimeToDateInt(DateTime time)
    {
        // Packs the date as decimal digits in YYYYMMDD form, so a later day gives a larger number.
        return time.Year * 10000 + time.Month * 100 + time.Day;
    }

    public static int GetMonthDaysCount(DateTime dt){
        return DateTime.DaysInMonth(dt.Year, dt.Month);
    }

    public static void SetDebugServerLocalTimeOffset(int offset)
    {
        _serverLocalTimeOffset = offset;
    }

    public static void SaveDateTime(string key, DateTime dateTime)
    {
        // ToBinary stores the DateTime kind along with the ticks. LoadDateTime returns the default
        // when the key is missing or its text does not parse.
        PlayerPrefs.SetString(key, dateTime.ToBinary().ToString());
    }

    public static DateTime LoadDateTime(string key, DateTime defaultVal)
    {
        var valueStr = PlayerPrefs.GetString(key, string.Empty);
        if (Int64.TryParse(valueStr, out var valueLong))
        {
            return DateTime.FromBinary(valueLong);
        }

        return defaultVal;
    }
}
