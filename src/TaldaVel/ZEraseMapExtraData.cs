/*
 * Per-play adjustments layered over a level's map data: difficulty, moves left, a move delta, and
 * an optional level protection that raises the drop weights of some basic colors. OpenProtect
 * reads the first creator's weights and game config entry 1, then fills defaultDropWeightModify.
 * That dictionary stays empty until protection picks at least one color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TaldaVel{
    public class ZEraseMapExtraData
    {
        private Dictionary<ZElementName, int>   _defaultDropWeightModify;
        private int                             _difficulty;
        private int                             _moveLeft;
        private int                             _moveDelta;
        private ZEraseMapData                   _mapData;
        private bool                            _hasLevelProtect;

        public ZEraseMapExtraData(ZEraseMapData mapData)
        {
            _mapData = mapData;
            _defaultDropWeightModify = new Dictionary<ZElementName, int>();
        }

        public Dictionary<ZElementName, int> defaultDropWeightModify
        {
            get
            {
                return _defaultDropWeightModify;
            }
        }

        public int difficulty
        {
            get
            {
                return _difficulty;
            }
            set
            {
                _difficulty = value;
            }
        }

        public int moveLeft
        {
            get
            {
                return _moveLeft;
            }
            set
            {
                _moveLeft = value;
            }
        }

        public int moveDelta
        {
            get
            {
                return _moveDelta;
            }
        }

        public bool hasLevelProtect
        {
            get
            {
                return _hasLevelProtect;
            }
        }

        /// <summary>
        /// The delta replaces the previous one; calls do not add up.
        /// </summary>
        public void AdjustMove(int dt)
        {
            _moveDelta = dt;
        }
        
        //开启关卡保护功能
        public void OpenProtect()
        {
            _hasLevelProtect = true;
            List<ZElementName> eleNames = new List<ZElementName>();
            List<int> eleCounts = new List<int>();
            // Only the first creator is read, so the map data must contain at least one creator.
            List<ZEraseMapData.KeyValue> weights = _mapData.creators[0].elements;
            foreach(var weight in weights)
            {
                ZElementName name = GameUtils.ParseEnum<ZElementName>(weight.k, false);
                //非基本色块
                if (!ZEraseDefine.IsNormalElement(name))
                {
                    continue;
                }
                if (weight.v<=0)
                {
                    continue;
                }
                eleNames.Add(name);
                eleCounts.Add(weight.v);
            }
            int colorCount = eleNames.Count;
            int changeCount = 0;
            ZTableGameConfig.Entry gameConfig = ZTableManager.Instance.GetGameConfigByID(1);
            // The config field is chosen by the number of positively weighted basic colors: 5 and
            // 6 have their own fields, and any other count uses the M34 field.
            if (colorCount == 5)
            {
                changeCount = gameConfig.M35ElementsChange;
            }
            else if (colorCount == 6)
            {
                changeCount = gameConfig.M36ElementsChange;
            }
            else
            {
                changeCount = gameConfig.M34ElementsChange;
            }
            // The change count is clamped to the number of colors. For example, 4 colors with a
            // configured value of 6 change all 4.
            changeCount = Math.Min(changeCount, colorCount);
            if (changeCount <= 0)
            {
                Debug.Log("Can't open level protect!");
                return;
            }
            //筛选目标色块
            List<ZLvTarget> targetTypes = new List<ZLvTarget>();
            foreach(var target in _mapData.targets)
            {
                ZLvTarget type = GameUtils.ParseEnum<ZLvTarget>(target.name, false);
                targetTypes.Add(type);
            }
            List<int> preferIndex = new List<int>();
            List<int> shuffleIndex = new List<int>();
            // Colors whose target type appears among the level's targets are preferred. The other
            // colors become candidates for filling any remaining slots.
            for(int i=0; i<colorCount; ++i)
            {
                ZLvTarget target = ZTargetHelper.GetTarget(eleNames[i]);
                if (targetTypes.Contains(target))
                {
                    preferIndex.Add(i);
                }
                else
                {
                    shuffleIndex.Add(i);
                }
            }
            // Missing slots are filled with randomly shuffled non-target colors. If there are more
            // preferred colors than slots, only the first ones in creator order are used.
            if (preferIndex.Count<changeCount)
            {
                int[] randomIndex = shuffleIndex.ToArray();
                GameUtils.ArrayShuffle(randomIndex);
                int missCount = changeCount - preferIndex.Count;
                for(int i=0;i<missCount;++i)
                {
                    preferIndex.Add(randomIndex[i]);
                }
            }
            int dropRatio = gameConfig.M3DropWeightRatio;
            for(int i=0;i<changeCount;++i)
            {
                ZElementName ele = eleNames[preferIndex[i]];
                int weight = eleCounts[preferIndex[i]];
                // The weight is multiplied by one plus the ratio; for example, weight 10 with
                // ratio 2 becomes 30. Dictionary.Add throws on a key that is already present, so
                // each color may be added only once per instance.
                _defaultDropWeightModify.Add(ele, weight * (1+dropRatio));
            }
        }
    }
}
