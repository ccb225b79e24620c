/*
 * Carries the outcome of a weekly challenge level as a typed event: Create takes an instance from
 * the generic base's Create and copies its ten arguments into the matching public fields before
 * returning it.
 */
using UnityEngine;

namespace GameEvents{
    public class ZGB_SendWeeklyChallenge : FennoDorEventBase<ZGB_SendWeeklyChallenge>
    {
        public string levelResult;
        public int playTime;
        public int levelStartTime;
        public string flag;
        public int level;
        public int useSteps;
        public int afterSteps;
        public int buyTimes;
        public int ticketAward;
        public int ticketAfter;

        /// <summary>
        /// Eight int parameters sit side by side, so callers passing them in the wrong order still
        /// compile; each argument lands in the same-named field.
        /// </summary>
        public static ZGB_SendWeeklyChallenge Create(string levelResult,int playTime,int levelStartTime,string flag,int level,int useSteps,int afterSteps,int buyTimes,int ticketAward,int ticketAfter){
            var commandEvent = FennoDorEventBase<ZGB_SendWeeklyChallenge>.Create();
            commandEvent.levelResult = levelResult;
            commandEvent.playTime = playTime;
            commandEvent.levelStartTime = levelStartTime;
            commandEvent.flag = flag;
            commandEvent.level = level;
            commandEvent.useSteps = useSteps;
            commandEvent.afterSteps = afterSteps;
            commandEvent.buyTimes = buyTimes;
            commandEvent.ticketAward = ticketAward;
            commandEvent.ticketAfter = ticketAfter;
            return commandEvent;
        }
    }
}
