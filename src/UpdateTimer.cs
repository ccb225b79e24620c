/*
 * Keeps countdown timers keyed by WaitType, each stored as a start time and a duration measured in
 * Time.time. SetStartTime starts or restarts a key, and OnUpdateTime polls whether that key has
 * elapsed. TimePause freezes all keys at once by remembering when the pause began; on resume it
 * pushes every stored start forward by the paused span.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitTypeCompare : IEqualityComparer<WaitType>
{
    public bool Equals(WaitType x, WaitType y)
    {
        return x == y;
    }

    public int GetHashCode(WaitType type)
    {
        // Hashes a key by its underlying integer value, and equality is plain enum equality.
        return (int)type;
    }
}

public class UpdateTimer
{
    public bool IsPause { get { return isPause; } }

    private float pauseTimestamp;
    private bool isPause;
    private Dictionary<WaitType, float> waitDurations = new Dictionary<WaitType, float>(new WaitTypeCompare());
    private Dictionary<WaitType, float> startTimestamps = new Dictionary<WaitType, float>(new WaitTypeCompare());
    
    /// <summary>
    /// 清除所有计时器
    /// </summary>
    public void Clear()
    {
        startTimestamps.Clear();
        waitDurations.Clear();
    }

    /// <summary>
    /// 初始化计时器
    /// </summary>
    /// <param name="key">计时器类型</param>
    /// <param name="waitTime">计时长</param>
    /// <param name="isRandom">是否开启随机计时</param>
    /// <param name="randomWaitMin">最低计时长</param>
    /// <param name="randomWaitMax">最大计时长</param>
    public void SetStartTime(WaitType key, float waitTime, bool isRandom = false, float randomWaitMin = 0f, float randomWaitMax = 0f)
    {
        //设置暂停状态
        this.isPause = false;

        //设置或修改计时器起始点
        SetTimeValue(startTimestamps, key, Time.time);

        //设置计时器时长（是否随机）
        if (isRandom)
        {
            // With isRandom set, the waitTime argument is ignored and replaced by a value between
            // randomWaitMin and randomWaitMax.
            waitTime = Random.Range(randomWaitMin, randomWaitMax);
        }

        //设置计时器时长
        SetTimeValue(waitDurations, key, waitTime);
    }

    /// <summary>
    /// 计时器操作 设置值
    /// </summary>
    private void SetTimeValue(Dictionary<WaitType, float> dict, WaitType key, float value)
    {
        float time;
        if (dict.TryGetValue(key, out time))
        {
            dict[key] = value;
        }
        else
        {
            dict.Add(key, value);
        }
    }

    private void AddTimeValue(Dictionary<WaitType, float> dict, WaitType key, float value)
    {
        float time;
        // Only keys already present are shifted; a missing key stays absent.
        if (dict.TryGetValue(key, out time))
        {
            SetTimeValue(dict, key, time + value);
        }
    }

    public void ClearTimeValue(WaitType key)
    {
        waitDurations.Remove(key);
        startTimestamps.Remove(key);
    }

    /// <summary>
    /// 暂停或恢复所有计时器
    /// </summary>
    public void TimePause(bool isPause)
    {
        this.isPause = isPause;

        //控制时间走动
        if (isPause)
        {
            pauseTimestamp = Time.time;
        }
        else
        {
            //计算暂停的时间
            float difference = Time.time - pauseTimestamp;

            //添加到每个计时器起点
            for (WaitType keyCompare = WaitType.Delay; (int)keyCompare < 6; keyCompare++)
            {
                // Walks keys by integer value from WaitType.Delay up to 5, so a key outside that
                // range keeps its start unshifted. Example: paused at 11 and resumed at 14, a
                // start of 10 becomes 13.
                AddTimeValue(startTimestamps, keyCompare, difference);
            }
        }
    }

    /// <summary>
    /// 检查定时器是否完成计时
    /// </summary>
    public bool OnUpdateTime(WaitType key)
    {
        //暂停状态，直接返回
        if (IsPause)
        {
            return false;
        }

        float time_start = 0, time_duration = 0;

        if (startTimestamps.TryGetValue(key, out time_start))    //获取起始点
        {
            if (waitDurations.TryGetValue(key, out time_duration))    //获取时长
            {
                // Requires the time to be strictly past start plus duration: a start of 10 with a
                // duration of 2 reports true only once Time.time exceeds 12. Keys that were never
                // set report false.
                if (time_start + time_duration < Time.time)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
