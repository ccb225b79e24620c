/*
 * Declares event payload types, each deriving from FennoDorEventBase with itself as the type
 * argument. Each static Create gets an instance from the base Create and copies its arguments into
 * public fields, so callers get a filled event from one call. RoomUnlocked lives in the
 * ChallengeProps namespace while the others are in GameEvents, and the file imports that
 * namespace.
 */
using UnityEngine;
using ChallengeProps;

namespace GameEvents
{
    /// <summary>
    /// Carries no fields; the event type alone is the signal.
    /// </summary>
    public class CurrentlyEnterHome : FennoDorEventBase<CurrentlyEnterHome>
    {

    }

    /// <summary>
    /// 发送一次领取转圈令BI
    /// 参考ChallengeProps.RoomUnlocked做复制
    /// </summary>
    public class ZGB_SendClaimTicketBi : FennoDorEventBase<ZGB_SendClaimTicketBi>
    {
        public long ticketBefore;
        public int ticketAward;
        public string gainType;
        public static ZGB_SendClaimTicketBi Create(long ticketBefore, int ticketAward, string gainType)
        {
            // All three fields are set here, so the returned event carries exactly the caller's
            // values.
            var evt = FennoDorEventBase<ZGB_SendClaimTicketBi>.Create();
            evt.ticketBefore = ticketBefore;
            evt.ticketAward = ticketAward;
            evt.gainType = gainType;
            return evt;
        }
    }

    /// <summary>
    /// 下载AB资源Beacon统计
    /// </summary>
    public class ZGB_DownloadAssets : FennoDorEventBase<ZGB_DownloadAssets> {
        public bool   isSuccess;	//下载是否成功
        public float  elapsedSeconds;	//下载过程耗时（使用Time.realTimeSinceStartup）
        public string errorMessage;  //错误原因
        public string assetsName;    //AssetsBundle名称
        public uint   assetsVersion; //AssetsBundle版本
        public int    retryTimes;    //尝试下载相同版本multiband资源次数

        /// <summary>
        /// Copies all six arguments into fields as given, with no checking of the elapsed time,
        /// retry count or strings.
        /// </summary>
        public static ZGB_DownloadAssets Create(bool isSucess, float elapsedSeconds, string errorMessage, string assetsName, uint assetsVersion, int retryTimes) {
            var evt = FennoDorEventBase<ZGB_DownloadAssets>.Create();
            evt.isSuccess      = isSucess;
            evt.elapsedSeconds = elapsedSeconds;
            evt.errorMessage   = errorMessage;
            evt.assetsName     = assetsName; ;
            evt.assetsVersion  = assetsVersion;
            evt.retryTimes     = retryTimes;
            return evt;
        }
    }
}

namespace ChallengeProps {
    public class RoomUnlocked : FennoDorEventBase<RoomUnlocked>
    {
        public bool unlocked;
        /// <summary>
        /// Same factory pattern as the GameEvents types: base Create first, then the flag is set.
        /// </summary>
        public static RoomUnlocked Create(bool unlocked) {
            var evt = FennoDorEventBase<RoomUnlocked>.Create();
            evt.unlocked = unlocked;
            return evt;
        }
    }
}

namespace GameEvents
{
    public class ChallengeShowM3Button : FennoDorEventBase<ChallengeShowM3Button>
    {
        public int stage;

        public static ChallengeShowM3Button Create(int stage)
        {
            var evt = FennoDorEventBase<ChallengeShowM3Button>.Create();
            evt.stage = stage;
            return evt;
        }
    }
}
