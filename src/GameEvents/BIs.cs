/*
 * Defines event payload classes for gem, ticket and coin changes, level settlement, booster use
 * and story records. Each derives from FennoDorEventBase of itself and has a static Create that
 * takes an instance from the base factory and copies its arguments into public fields.
 * ZGB_SendBeginnerBi carries no fields, so only its type means anything to listeners.
 */
using System.Collections.Generic;

namespace GameEvents
{
    public class ZGB_SendClaimGemBi : FennoDorEventBase<ZGB_SendClaimGemBi>
    {
        /// <summary>
        /// The gem and ticket events store a before-value, while the coin events store an
        /// after-value, so readers must not mix the two.
        /// </summary>
        public long gemBefore;
        public int gemAward;
        public string gainType;

        public static ZGB_SendClaimGemBi Create(long gemBefore, int gemAward, string gainType)
        {
            // Gets the instance from the generic base factory, then fills fields; every Create in
            // this file follows the same pattern.
            var bi = FennoDorEventBase<ZGB_SendClaimGemBi>.Create();
            bi.gemBefore = gemBefore;
            bi.gemAward = gemAward;
            bi.gainType = gainType;
            return bi;
        }
    }

    public class ZGB_SendConsumeGemBi : FennoDorEventBase<ZGB_SendConsumeGemBi>
    {
        public long gemBefore;
        public int cost;
        public string costType;

        public static ZGB_SendConsumeGemBi Create(long gemBefore, int cost, string costType)
        {
            // Arguments are stored exactly as passed; nothing here checks that cost fits within
            // gemBefore.
            var bi = FennoDorEventBase<ZGB_SendConsumeGemBi>.Create();
            bi.gemBefore = gemBefore;
            bi.cost = cost;
            bi.costType = costType;
            return bi;
        }
    }

    public class ZGB_SendConsumeTicketBi : FennoDorEventBase<ZGB_SendConsumeTicketBi>
    {
        public long ticketBefore;
        public int cost;
        public string costType;

        public static ZGB_SendConsumeTicketBi Create(long ticketBefore, int cost, string costType)
        {
            var bi = FennoDorEventBase<ZGB_SendConsumeTicketBi>.Create();
            bi.ticketBefore = ticketBefore;
            bi.cost = cost;
            bi.costType = costType;
            return bi;
        }
    }

    public class ZGB_SendClaimCoinBi : FennoDorEventBase<ZGB_SendClaimCoinBi>
    {
        /// <summary>
        /// An after-value, unlike gemBefore and ticketBefore in the gem and ticket events.
        /// </summary>
        public long coinAfter;
        public int coinAward;

        public static ZGB_SendClaimCoinBi Create(long coinAfter, int coinAward)
        {
            var bi = FennoDorEventBase<ZGB_SendClaimCoinBi>.Create();
            bi.coinAfter = coinAfter;
            bi.coinAward = coinAward;
            return bi;
        }
    }

    public class ZGB_SendConsumeCoinBi : FennoDorEventBase<ZGB_SendConsumeCoinBi>
    {
        public long coinAfter;
        public int cost;
        public string costType;

        public static ZGB_SendConsumeCoinBi Create(long coinAfter, int cost, string costType)
        {
            var bi = FennoDorEventBase<ZGB_SendConsumeCoinBi>.Create();
            bi.coinAfter = coinAfter;
            bi.cost = cost;
            bi.costType = costType;
            return bi;
        }
    }

    public class ZGB_SendSettleLevelBi : FennoDorEventBase<ZGB_SendSettleLevelBi>
    {
        public bool success;
        public int playTime;
        public int coinAward;
        public int moveLeft;
        public int moveLeftAward;
        public long energyAfter;
        public long coinAfter;
        /// <summary>
        /// An int, while the energy and coin balances in this event are long.
        /// </summary>
        public int levelStartTime;
        public string flag;
        public bool easyMode;

        public static ZGB_SendSettleLevelBi Create(
            bool success,
            int playTime,
            int coinAward,
            int moveLeft,
            int moveLeftAward,
            long energyAfter,
            long coinAfter,
            int levelStartTime,
            string flag,
            bool easyMode)
        {
            // Assignment order differs from the parameter order, but all ten fields are set from
            // their matching arguments.
            var bi = FennoDorEventBase<ZGB_SendSettleLevelBi>.Create();
            bi.success = success;
            bi.playTime = playTime;
            bi.coinAward = coinAward;
            bi.moveLeftAward = moveLeftAward;
            bi.moveLeft = moveLeft;
            bi.energyAfter = energyAfter;
            bi.coinAfter = coinAfter;
            bi.levelStartTime = levelStartTime;
            bi.easyMode = easyMode;
            bi.flag = flag;
            return bi;
        }
    }

    public class ZGB_SendBoosterUseBi : FennoDorEventBase<ZGB_SendBoosterUseBi>
    {
        public string flag;
        public string itemType;
        public int beforeNum;
        public int afterNum;

        public static ZGB_SendBoosterUseBi Create(
            string flag,
            string itemType,
            int beforeNum,
            int afterNum
        )
        {
            var bi = FennoDorEventBase<ZGB_SendBoosterUseBi>.Create();
            // beforeNum and afterNum are stored as given; no relation between them is enforced.
            bi.flag = flag;
            bi.itemType = itemType;
            bi.beforeNum = beforeNum;
            bi.afterNum = afterNum;

            return bi;
        }
    }

    public class ZGB_SendStoryBi : FennoDorEventBase<ZGB_SendStoryBi>
    {
        public string storyId;
        public int beauty;
        public Dictionary<int, int> items;

        public static ZGB_SendStoryBi Create(
            string storyId,
            int beauty,
            Dictionary<int, int> items)
        {
            var bi = FennoDorEventBase<ZGB_SendStoryBi>.Create();
            bi.storyId = storyId;
            // The dictionary reference is stored, not copied, so later edits by the caller show up
            // in the event.
            bi.items = items;
            bi.beauty = beauty;

            return bi;
        }
    }

    /// <summary>
    /// No fields: listeners react to the type alone.
    /// </summary>
    public class ZGB_SendBeginnerBi : FennoDorEventBase<ZGB_SendBeginnerBi>
    {
    }

}
