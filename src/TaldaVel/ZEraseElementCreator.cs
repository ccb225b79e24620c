/*
 * Picks which element appears at each board cell, both when the board is first filled and when new
 * pieces drop in during play. Each board coordinate can be mapped to one of several weighted
 * creators, and a coordinate with no mapping uses creator 0. Drops first consume a per-column
 * queue of pre-placed elements before any random roll. A shared jam bag counter goes down with
 * each jam bag rolled, whether from a normal drop or a gift box. Once it reaches zero, later rolls
 * zero the jam bag weights first. A separate collection creator and a magic-box creator sit
 * outside the indexed creator list.
 */
namespace TaldaVel
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Pairs a level target with a board coordinate; both fields are set only through the
    /// constructor.
    /// </summary>
    public class ItemSpadeTarget
    {
        public ZLvTarget tt;
        public ZCoordinate co;

        public ItemSpadeTarget(ZLvTarget t, ZCoordinate c)
        {
            tt = t;
            co = c;
        }
    }


    public class ZEraseElementCreator
    {
        /// <summary>
        /// Indexed by the creator number stored in _genPositions; index 0 is also the fallback for
        /// any coordinate not listed there.
        /// </summary>
        private List<CreatorItem> _creators;
        private CreatorNormal _magicBoxCreator;
        /// <summary>
        /// Kept out of _creators, so HasJelly and jam bag clearing never touch it.
        /// </summary>
        private CreatorCollection _collectionCreator;

        /// <summary>
        /// Maps a coordinate to its creator index; built with Add, so duplicate coordinates in the
        /// map data throw.
        /// </summary>
        private Dictionary<ZCoordinate, int> _genPositions;

        //the first drop element priority is the pre placed which stored in array
        private List<ZElementName>[] _prePlacedElements;

        //the first jam bag drop is controlled with jamBagCountLimit
        private List<ZCoordinate> _collectionGenPositions;
        /// <summary>
        /// Counts how many jam bags may still drop. It goes down by one per jam bag rolled, and at
        /// zero the jam bag weights are cleared from every creator, the magic box's included.
        /// </summary>
        private int _jamBagCountLimit = 1;
        private ZElementName[] _elementNames;
        public ZEraseElementCreator(ZEraseMapData mapData, ZEraseMapExtraData extraData)
        {
            _creators = new List<CreatorItem>();
            // Only the first creator receives the extra map data, so drop weight overrides apply
            // to creator 0 alone.
            for (int i = 0; i < mapData.creators.Count; i++)
            {
                if (i == 0)
                    _creators.Add(new CreatorNormal(mapData.creators[i], extraData));
                else
                    _creators.Add(new CreatorNormal(mapData.creators[i]));
            }
            _collectionCreator = new CreatorCollection(mapData.collectionTarget);
            if (mapData.magicBoxCreator != null)
            {
                _magicBoxCreator = new CreatorNormal(mapData.magicBoxCreator);
            }
            _genPositions = new Dictionary<ZCoordinate, int>();
            foreach (ZEraseMapData.GenPos pos in mapData.genPositions)
            {
                _genPositions.Add(new ZCoordinate(pos.x, pos.y), pos.creator);
            }
            // One queue per column, sized by map width; columns past the end of prePlacedElement
            // get an empty list, so every index below width is non-null.
            _prePlacedElements = new List<ZElementName>[mapData.width];
            for (int i = 0; i < mapData.width; i++)
            {
                List<ZElementName> colElement = new List<ZElementName>();
                if (mapData.prePlacedElement != null && i < mapData.prePlacedElement.Count)
                {
                    foreach (ZElementName el in mapData.prePlacedElement[i].GetElements())
                    {
                        colElement.Add(el);
                    }
                }
                _prePlacedElements[i] = colElement;
            }
            _collectionGenPositions = new List<ZCoordinate>();
            foreach (ZCoordinate co in mapData.collectionTarget.genPos)
            {
                _collectionGenPositions.Add(co);
            }

            _jamBagCountLimit = mapData.jamBagCountLimit;
            // The three jam bag variants that CheckJamBag counts and ClearJamBagWeights zeroes.
            _elementNames = new ZElementName[] { ZElementName.JAM_BAG1, ZElementName.JAM_BAG2, ZElementName.JAM_BAG3 };
        }

        /// <summary>
        /// True only for coordinates listed in the map's gen positions.
        /// </summary>
        public bool IsGenPosition(ZCoordinate co)
        {
            return _genPositions.ContainsKey(co);
        }

        /// <summary>
        /// Linear search over the collection target's gen positions.
        /// </summary>
        public bool IsCollectionGenPosition(ZCoordinate co)
        {
            return _collectionGenPositions.Contains(co);
        }

        /// <summary>
        /// init时随机
        /// </summary>
        /// <returns></returns>
        public ZElementName InitElement(ZCoordinate co)
        {
            // TryGetValue leaves 0 in the out value when the key is missing, so unmapped cells
            // roll from creator 0.
            int creatorIndex = 0;
            _genPositions.TryGetValue(co, out creatorIndex);
            return _creators[creatorIndex].RollName();
        }

        /// <summary>
        /// 游戏中随机
        /// </summary>
        /// <returns></returns>
        public ZElementName DropElement(ZCoordinate co)
        {
            // The column comes from co.x, so x must be within the map width or the array index
            // throws.
            List<ZElementName> preElement = _prePlacedElements[co.x];
            if (preElement.Count > 0)
            {
                // The queue head is removed even when it is not a fixed element; in that case it
                // is discarded and the cell falls through to a random roll, so each drop consumes
                // at most one queued entry.
                ZElementName rc = preElement[0];
                preElement.RemoveAt(0);
                if (ZEraseDefine.IsFixedElement(rc))
                {
                    return rc;
                }
            }
            int creatorIndex = 0;
            _genPositions.TryGetValue(co, out creatorIndex);

            // Only an exact zero triggers clearing, and it runs again on every later drop; zeroing
            // weights twice changes nothing. Only the indexed creators are cleared here.
            if (_jamBagCountLimit == 0)
            {
                ClearJamBagWeights();
            }

            ZElementName random = _creators[creatorIndex].RollName();
            // Counts the roll after it is made, so the roll that brings the counter to zero still
            // returns a jam bag; the weights are cleared from the next drop on.
            CheckJamBag(random);
            return random;
        }

        private void ClearJamBagWeights()
        {
            foreach (CreatorItem item in _creators)
            {
                item.ClearElementWeight(_elementNames);
            }
        }

        /// <summary>
        /// Decrements the shared counter once when the rolled name is any of the three jam bag
        /// variants. Example: with a limit of 1, the first JAM_BAG2 drop makes it 0.
        /// </summary>
        private void CheckJamBag(ZElementName random)
        {
            foreach (ZElementName rc in _elementNames)
            {
                if (random == rc)
                {
                    _jamBagCountLimit--;
                    break;
                }
            }
        }

        /// <summary>
        /// 游戏中随机
        /// </summary>
        /// <returns></returns>
        public ZElementName RollJelly(ZCoordinate co)
        {
            int creatorIndex = 0;
            _genPositions.TryGetValue(co, out creatorIndex);
            // Returns NULL when the chosen creator has no jelly entries.
            return _creators[creatorIndex].RollJelly();
        }

        public CreatorCollection collectionCreator
        {
            get { return _collectionCreator; }
        }

        public ZElementName GiftBoxDrop()
        {
            // Unlike DropElement, this also clears the magic-box creator, since that creator is
            // not part of _creators.
            if (_jamBagCountLimit == 0)
            {
                ClearJamBagWeights();
                _magicBoxCreator.ClearElementWeight(_elementNames);
            }

            // Uses _magicBoxCreator, which stays null when the map has no magic-box creator data.
            ZElementName random = _magicBoxCreator.RollName();
            CheckJamBag(random);
            return random;
        }

        /// <summary>
        /// Checks only the indexed creators; the collection creator is not in the list.
        /// </summary>
        public bool HasJelly()
        {
            foreach (CreatorItem c in _creators)
            {
                if (c.hasJelly)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Common roll interface shared by the weighted creators and the collection creator.
        /// </summary>
        public abstract class CreatorItem
        {
            public abstract ZElementName RollName();
            public abstract ZElementName RollJelly();
            public abstract bool hasJelly { get; }

            public abstract void ClearElementWeight(ZElementName[] elementName);
        }

        public class CreatorNormal : CreatorItem
        {
            private ZElementName[] _elements;
            private int[] _weights;
            private bool _hasJelly;
            /// <summary>
            /// Jelly entries store their value here instead of in _weights, so a jelly's own
            /// _weights slot stays at the array default of 0.
            /// </summary>
            private int[] _jellyProbability;    //0 is l1, 1 is l2

            public CreatorNormal(ZEraseMapData.CreatorData data, ZEraseMapExtraData extraMapData = null)
            {
                int count = data.elements.Count;
                _elements = new ZElementName[count];
                _weights = new int[count];
                _jellyProbability = new int[2];
                for (int i = 0; i < data.elements.Count; i++)
                {
                    ZEraseMapData.KeyValue kv = data.elements[i];
                    // Element names are parsed from the map's string keys; each index in _elements
                    // lines up with the same index in _weights.
                    _elements[i] = GameUtils.ParseEnum<ZElementName>(kv.k, false);
                    if (_elements[i] == ZElementName.JELLY_L1)
                    {
                        _jellyProbability[0] = kv.v;
                        _hasJelly = true;
                    }
                    else if (_elements[i] == ZElementName.JELLY_L2)
                    {
                        _jellyProbability[1] = kv.v;
                        _hasJelly = true;
                    }
                    else
                    {
                        _weights[i] = kv.v;
                        if (extraMapData != null)
                        {
                            int weight = 0;
                            // An override from the extra map data replaces the map weight outright
                            // rather than adding to it. Example: map weight 10 with an override of
                            // 25 gives 25.
                            if (extraMapData.defaultDropWeightModify.TryGetValue(_elements[i], out weight))
                            {
                                Debug.LogFormat("Modify drop {0} {1}->{2}", _elements[i].ToString(), _weights[i], weight);
                                _weights[i] = weight;
                            }
                        }
                    }
                }
            }

            public override ZElementName RollName()
            {
                // The chosen element depends on ZEraseRandom's weighted pick over the parallel
                // _elements and _weights arrays.
                return ZEraseRandom.RandomElementByWeight(_elements, _weights);
            }

            public override ZElementName RollJelly()
            {
                if (_hasJelly)
                {
                    // Two separate draws: level 1 is tried first, and level 2 is tried only if the
                    // level 1 check fails. A value of 0 skips that level entirely.
                    if (_jellyProbability[0] > 0 && ZEraseRandom.Range(0, 100) <= _jellyProbability[0])
                    {
                        return ZElementName.JELLY_L1;
                    }
                    else if (_jellyProbability[1] > 0 && ZEraseRandom.Range(0, 100) <= _jellyProbability[1])
                    {
                        return ZElementName.JELLY_L2;
                    }
                }
                return ZElementName.NULL;
            }

            public override bool hasJelly
            {
                get { return _hasJelly; }
            }

            /// <summary>
            /// Sets the weight of every entry whose name appears in elementNames to 0, leaving the
            /// entries in place so the indices stay aligned.
            /// </summary>
            public override void ClearElementWeight(ZElementName[] elementNames)
            {
                for (int i = 0; i < _elements.Length; i++)
                {
                    bool match = false;
                    foreach (ZElementName rc in elementNames)
                    {
                        if (rc == _elements[i])
                        {
                            match = true;
                            break;
                        }
                    }

                    if (match)
                    {
                        _weights[i] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Drives collection-target drops. It counts how many have dropped against a total and
        /// picks one of its configured element names. It has no weights, so clearing is a no-op.
        /// </summary>
        public class CreatorCollection : CreatorItem
        {
            private int _min;
            private int _total;
            private int _droped;
            private bool _isEnable;
            private ZElementName[] _elements;

            public CreatorCollection(ZEraseMapData.CollectionTarget data)
            {
                _elements = new ZElementName[data.elements.Length];
                for (int i = 0; i < data.elements.Length; i++)
                {
                    _elements[i] = GameUtils.ParseEnum<ZElementName>(data.elements[i], false);
                }
                _min = data.min;
                _total = data.total;
                _isEnable = data.isTarget;
            }

            public int min
            {
                get { return _min; }
            }

            public int total
            {
                get { return _total; }
            }

            public int droped
            {
                get { return _droped; }
            }

            public bool isEnable
            {
                get { return _isEnable; }
            }

            public bool needDrop
            {
                // Drops are still wanted only while the target is enabled and the running count is
                // below the total. Example: total 5 with 5 already dropped gives false.
                get { return _isEnable && _droped < _total; }
            }

            /// <summary>
            /// Callers report drops here; the count only grows, and nothing resets it inside this
            /// class.
            /// </summary>
            public void AddDrops(int count)
            {
                _droped += count;
            }

            public override ZElementName RollName()
            {
                return ZEraseRandom.RandomElement(_elements);
            }

            public override ZElementName RollJelly()
            {
                return ZElementName.NULL;
            }

            public override bool hasJelly
            {
                get { return false; }
            }

            public override void ClearElementWeight(ZElementName[] elementName)
            {
            }
        }
    }
}
