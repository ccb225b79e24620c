using System;
using System.Collections.Generic;

namespace TaldaVel
{
    /// <summary>
    /// Goals of the page in play and their progress. A removed piece counts towards the goal of
    /// its kind (ZTargetHelper); jam counts when it is laid, since covering the board is its goal.
    /// </summary>
    public class ZEraseGoal
    {
        private ZLevelTargetData[] _targets = new ZLevelTargetData[0];

        public ZLevelTargetData[] targets
        {
            get { return _targets; }
        }

        public bool IsCoinGoal
        {
            get { return HasTarget(ZLvTarget.COIN); }
        }

        /// <summary>
        /// Replaces the goals with the page's targets, all at zero; target names must be ZLvTarget
        /// names.
        /// </summary>
        public void Load(ZEraseMapData mapData)
        {
            List<ZLevelTargetData> list = new List<ZLevelTargetData>();
            foreach (ZEraseMapData.Target t in mapData.targets)
            {
                ZLevelTargetData data = new ZLevelTargetData();
                data.target = (ZLvTarget)Enum.Parse(typeof(ZLvTarget), t.name);
                data.need = t.count;
                data.current = 0;
                list.Add(data);
            }
            _targets = list.ToArray();
        }

        /// <summary>
        /// True when every goal is met; a coin goal never is, so a coin level ends on its limit.
        /// </summary>
        public bool IsTargetFinished()
        {
            for (int i = 0; i < _targets.Length; ++i)
            {
                if (!_targets[i].isFinished())
                {
                    return false;
                }
            }
            return true;
        }

        public bool HasTarget(ZLvTarget target)
        {
            return Find(target) != null;
        }

        public void CollectElement(ZElementName name)
        {
            ZLvTarget target = ZTargetHelper.GetTarget(name);
            if (target != ZLvTarget.JAM)
            {
                Increase(target);
            }
        }

        public void GenerateElement(ZElementName name)
        {
            ZLvTarget target = ZTargetHelper.GetTarget(name);
            if (target == ZLvTarget.JAM)
            {
                Increase(target);
            }
        }

        private void Increase(ZLvTarget target)
        {
            if (target == ZLvTarget.NULL)
            {
                return;
            }
            ZLevelTargetData data = Find(target);
            if (data != null)
            {
                data.current++;
            }
        }

        private ZLevelTargetData Find(ZLvTarget target)
        {
            for (int i = 0; i < _targets.Length; ++i)
            {
                if (_targets[i].target == target)
                {
                    return _targets[i];
                }
            }
            return null;
        }
    }
}
