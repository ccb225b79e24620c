/*
 * Serializable description of one level: board size, limit mode and amount, per-layer grids of
 * element names, spawn weights, generator positions, targets, collection goals, wormhole pairs and
 * weighted booster settings. The constructor supplies the defaults for a fresh level. For loaded
 * data, VersionFix upgrades old versions and, for levels with a JAM target, recounts that target
 * from the OBJECT and SAND grids. Element, layer and target names are stored as strings and parsed
 * into enums when read.
 */
using System.Collections.Generic;
using System;

namespace TaldaVel{
    [Serializable]
    public class ZEraseMapData
    {
        [Serializable]
        public class KeyValue
        {
            /// <summary>
            /// Pairs an element name with an integer; OpenProtect in the extra data reads the
            /// integer as a spawn weight.
            /// </summary>
            public string k;
            public int v;
            public KeyValue(string k, int v)
            {
                this.k = k;
                this.v = v;
            }
        }
        [Serializable]
        public class CreatorData
        {
            public List<KeyValue>       elements;
            public CreatorData()
            {
                elements = new List<KeyValue>();
            }
        }
        [Serializable]
        public class Target
        {
            public string               name;
            public int                  count;
        }

        [Serializable]
        public class CollectionTarget
        {
            public bool isTarget;
            public int total;
            public int min;
            public string[] elements;
            public List<ZCoordinate> genPos;
            public List<ZCoordinate> collectPos;
        }

        [Serializable]
        public class GenPos
        {
            public int x;
            public int y;
            public int creator;
            public GenPos(int x, int y, int creator)
            {
                this.x = x;
                this.y = y;
                this.creator = creator;
            }
        }

        [Serializable]
        public class LayerData
        {
            public string layer;
            public string[] elements;
            public string[] eleParams;
            /// <summary>
            /// Parses each stored name into ZElementName, keeping the same order; elements must not
            /// be null.
            /// </summary>
            public ZElementName[] GetElements()
            {
                ZElementName[] result = new ZElementName[elements.Length];
                for(int i=0;i<elements.Length;++i)
                {
                    result[i] = GameUtils.ParseEnum<ZElementName>(elements[i], false);
                }
                return result;
            }
        }
        
        [Serializable]
        public class PrePlaceList
        {
            public string[] elements;
            public PrePlaceList(string[] elements)
            {
                this.elements = elements;
            }

            public ZElementName[] GetElements()
            {
                ZElementName[] result = new ZElementName[elements.Length];
                for(int i=0;i<elements.Length;++i)
                {
                    result[i] = GameUtils.ParseEnum<ZElementName>(elements[i], false);
                }
                return result;
            }
        }
        [Serializable]
        public struct CoordinatePair
        {
            public ZCoordinate from;
            public ZCoordinate to;
        }
        [Serializable]
        public struct ItemBoosterConfig
        {
            public int                  normal;
            public int                  special1;
            public int                  special2;
            public List<ZCoordinate>    special1Cells;
            public List<ZCoordinate>    special2Cells;
        }

        /// <summary>
        /// The version written into newly built map data and into data upgraded by VersionFix.
        /// </summary>
        public static int               MAP_VERSION = 3;
        public int                      version;
        public int                      width;
        public int                      height;
        public ZMapMode                 mode;
        public int                      limit;
        public List<LayerData>          layers;
        public List<PrePlaceList>       prePlacedElement;
        public List<CreatorData>        creators;
        public CreatorData              magicBoxCreator;
        public int                      jamBagCountLimit;
        public List<GenPos>             genPositions;
        public List<Target>             targets;
        public CollectionTarget         collectionTarget;

        public List<CoordinatePair>     wormHole;
        public ItemBoosterConfig        itemBoosterConfig;
        public ItemBoosterConfig        cellWeightConfig;
        public ItemBoosterConfig        collectionWeightConfig;
        
        public ZEraseMapData()
        {
            version = MAP_VERSION;
            // A new level defaults to an 11 by 9 board, move mode and a limit of 25.
            width = 11;
            height = 9;
            mode = ZMapMode.MOVE;
            limit = 25;
            layers = new List<LayerData>();
            prePlacedElement = new List<PrePlaceList>();
            creators = new List<CreatorData>();
            genPositions = new List<GenPos>();
            targets = new List<Target>();
            collectionTarget = new CollectionTarget();
            collectionTarget.elements = new string[0];
            collectionTarget.genPos = new List<ZCoordinate>();
            collectionTarget.collectPos = new List<ZCoordinate>();
            wormHole = new List<CoordinatePair>();
            itemBoosterConfig = new ItemBoosterConfig();
            itemBoosterConfig.special1Cells = new List<ZCoordinate>();
            itemBoosterConfig.special2Cells = new List<ZCoordinate>();
            cellWeightConfig = new ItemBoosterConfig();
            // The two weight configs start at normal 10, special1 1 and special2 0, while
            // itemBoosterConfig keeps all of its weights at zero.
            cellWeightConfig.normal = 10;
            cellWeightConfig.special1 = 1;
            cellWeightConfig.special2 = 0;
            cellWeightConfig.special1Cells = new List<ZCoordinate>();
            cellWeightConfig.special2Cells = new List<ZCoordinate>();
            collectionWeightConfig = new ItemBoosterConfig();
            collectionWeightConfig.normal = 10;
            collectionWeightConfig.special1 = 1;
            collectionWeightConfig.special2 = 0;
            collectionWeightConfig.special1Cells = new List<ZCoordinate>();
            collectionWeightConfig.special2Cells = new List<ZCoordinate>();

            jamBagCountLimit = -1;
        }

        public void VersionFix()
        {
            // Only data at version 2 or lower is upgraded; the version is raised first and then
            // the jam target is recounted.
            if (version <= 2)
            {
                //关卡升版
                version = MAP_VERSION;
                if (IsJamLevel())
                {
                    FixJamTarget();
                }
            }
        }

        /// <summary>
        /// Matches the enum's name against the stored layer string and returns the first match, or
        /// null if the layer is not stored.
        /// </summary>
        public string[] GetLayer(ZElementLayer layer)
        {
            for(int i=0;i<layers.Count;++i)
            {
                if (layers[i].layer.Equals(layer.ToString()))
                {
                    return layers[i].elements;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the OBJECT grid in row-major order. For example, with width 11, cell (3, 2) maps
        /// to index 2*11+3 = 25. A coordinate outside the board gives NULL. The OBJECT layer must
        /// be present.
        /// </summary>
        public ZElementName GetElement(ZCoordinate co)
        {
            if (!co.IsInBox(width, height))
            {
                return ZElementName.NULL;
            }
            string[] ele = GetLayer(ZElementLayer.OBJECT);
            int idx = co.y*width+co.x;
            ZElementName result = GameUtils.ParseEnum<ZElementName>(ele[idx], false);
            return result;
        }

        public List<ZElementLayer> GetAllLayers()
        {
            List<ZElementLayer> result = new List<ZElementLayer>();
            foreach(var data in layers)
            {
                result.Add(GameUtils.ParseEnum<ZElementLayer>(data.layer, false));
            }
            return result;
        }

        public bool IsCoinLevel()
        {
            for(int i=0;i<targets.Count;++i)
            {
                var target = targets[i];
                // Enum.Parse throws on a target name that is not a ZLvTarget member.
                if ((ZLvTarget)Enum.Parse(typeof(ZLvTarget), target.name)==ZLvTarget.COIN)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts the cells whose OBJECT entry is neither AIR nor NULL and whose SAND entry is not
        /// JAM, and writes that count into every JAM target. For example, four playable cells of
        /// which one already has jam give 3. The OBJECT and SAND grids must exist and be the same
        /// length.
        /// </summary>
        private void FixJamTarget()
        {
            string[] objects = GetLayer(ZElementLayer.OBJECT);
            string[] sands = GetLayer(ZElementLayer.SAND);
            int count=0;
            for (int i = 0; i < objects.Length; ++i)
            {
                ZElementName object_element = GameUtils.ParseEnum<ZElementName>(objects[i], false);
                ZElementName sand_element = GameUtils.ParseEnum<ZElementName>(sands[i], false);
                if (!(object_element == ZElementName.AIR || object_element == ZElementName.NULL) && sand_element != ZElementName.JAM)
                {
                    count++;
                }
            }

            for(int i=0;i<targets.Count;++i)
            {
                var target = targets[i];
                if ((ZLvTarget)Enum.Parse(typeof(ZLvTarget), target.name)==ZLvTarget.JAM)
                {
                    targets[i].count = count;
                }
            }
        }

        private bool IsJamLevel()
        {
            for (int i = 0; i < targets.Count; ++i)
            {
                var target = targets[i];
                if ((ZLvTarget)Enum.Parse(typeof(ZLvTarget), target.name) == ZLvTarget.JAM)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
