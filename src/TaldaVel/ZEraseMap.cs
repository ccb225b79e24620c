/*
 * Holds a match-board grid and carries out its rules: building cells from level data, checking and
 * performing swaps, finding hint moves, reshuffling when no move exists, picking cells for item
 * boosters, and refilling the board by dropping elements. The constructor builds every non-object
 * layer, then the object layer, then weight maps and wormhole links, and finally reshuffles if the
 * start position has no move. Dropping runs in segments: DropOneSeg first recomputes the shared
 * drop-state grid with UpdateDropState, then DropOneTurn moves elements one step using that grid,
 * and CheckCollection may turn freshly generated elements into collection items. CanSwap also
 * reads the drop-state grid, so its answer depends on the most recent UpdateDropState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseMap : ZEraseMapBase
    {
        public class ZEraseMove
        {
            public ZCoordinate coFrom;
            public ZCoordinate coTo;
            public ZCoordinate[] patternElements;
        }

        /// <summary>
        /// Kind of source GetTopCoordinate found: REAL is the next cell upward, TRANS is a wormhole
        /// inlet reached from its outlet, AIR is a cell reached after skipping one or more air
        /// cells.
        /// </summary>
        public enum ZEraseTopType
        {
            REAL,
            TRANS,
            AIR,
        }

        /// <summary>
        /// Per-cell refill state built by UpdateDropState: FREE means a chain of droppable cells
        /// leads from a generator to this cell, BLOCK means no such chain exists, UNKNOW means not
        /// yet resolved.
        /// </summary>
        private enum ZCellDropState
        {
            UNKNOW,
            BLOCK,
            FREE,
        }

        /// <summary>
        /// Counts DropOneTurn calls; its parity, added to the row index, decides whether a cell
        /// tries the left or the right diagonal first.
        /// </summary>
        uint _dropTurn;

        ZEraseElementCreator _creator = null;
        ZMapUtil<ZCellDropState> _mapDropState = null;

        // for cell select weight
        ZMapUtil<int> _itemGenWeight = null;
        /// <summary>
        /// Per-cell weights built in InitAdditionalInfo; the first is read by FindItemReplace and
        /// the other two are handed out through the getters at the end of the class.
        /// </summary>
        ZMapUtil<int> _autoSelectWeight = null;
        ZMapUtil<int> _collectionGenWeight = null;

        List<ZElementLayer> _mapLayers = null;

        // for collection
        private List<ZCoordinate> _collectPoints = null;

        // for worm hole
        Dictionary<ZCoordinate, ZCoordinate> _wormHoleConnect = null; // <to, from>
        /// <summary>
        /// Set in InitAdditionalInfo to whether any wormhole pair was loaded, so lookups in
        /// _wormHoleConnect can be skipped otherwise.
        /// </summary>
        bool _hasWormHole;

        // for check is deadlock when drop    
        private int continueDropTimes = 0;

        /// <summary>
        /// Build order matters: the grid must exist before layers are filled, the object layer is
        /// filled after all other layers, and collection counting and the final shuffle need every
        /// element already in place.
        /// </summary>
        public ZEraseMap(ZEraseMapData mapData, ZEraseMapExtraData extraData) :
            base()
        {
            InitMap(mapData.width, mapData.height);
            _dropTurn = 0;

            // Keeps the list object from the map data itself, so collectPoints returns that same
            // list.
            _collectPoints = mapData.collectionTarget.collectPos;

            _creator = new ZEraseElementCreator(mapData, extraData);
            _mapDropState = new ZMapUtil<ZCellDropState>(mapData.width, mapData.height, ZCellDropState.UNKNOW);

            _mapLayers = new List<ZElementLayer>();

            // The map data is expected to contain an OBJECT layer; layerObject stays null
            // otherwise and reading its elements below would fail.
            ZEraseMapData.LayerData layerObject = null;
            foreach (var layerData in mapData.layers)
            {
                ZElementLayer newLayer = GameUtils.ParseEnum<ZElementLayer>(layerData.layer);

                _mapLayers.Add(newLayer);

                if (newLayer == ZElementLayer.OBJECT)
                {
                    layerObject = layerData;
                }
                else
                {
                    // Every non-object layer is built as soon as it is met, while the object layer
                    // waits until the loop has finished.
                    CreateOneLayer(newLayer, layerData.GetElements(), layerData.eleParams);
                }
            }

            // When the creator can produce jelly but the level lists no jelly layer, JELLY is
            // appended so callers iterating mapLayers still visit jelly elements rolled later.
            if (_creator.HasJelly() && !_mapLayers.Contains(ZElementLayer.JELLY))
            {
                _mapLayers.Add(ZElementLayer.JELLY);
            }

            CreateObjectLayer(layerObject.GetElements(), layerObject.eleParams);

            InitAdditionalInfo(mapData);

            // Only reshuffles when HasPossibleMove finds no move on the freshly generated board.
            CheckAndShuffle();
        }

        public ZEraseElementCreator creator
        {
            get { return _creator; }
        }

        public List<ZElementLayer> mapLayers
        {
            get { return _mapLayers; }
        }

        public List<ZCoordinate> collectPoints
        {
            get { return _collectPoints; }
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by a caller alter how GetTopCoordinate
        /// routes drops.
        /// </summary>
        public Dictionary<ZCoordinate, ZCoordinate> wormHoleConnect
        {
            get { return _wormHoleConnect; }
        }

        public bool hasWormHole
        {
            get { return _hasWormHole; }
        }

        // can call after create all elements
        void InitAdditionalInfo(ZEraseMapData mapData)
        {
            if (_creator.collectionCreator.isEnable)
            {
                // Collection items placed by the level count toward the creator's drops, so later
                // generation in CheckCollection respects the total.
                int amount = CountElementOfGroup(ZElementGroup.COLLECTION, ZElementLayer.OBJECT);

                if (amount > 0)
                {
                    _creator.collectionCreator.AddDrops(amount);
                }
            }

            List<ZEraseMapData.CoordinatePair> wormHole = mapData.wormHole;
            _wormHoleConnect = new Dictionary<ZCoordinate, ZCoordinate>();

            if (wormHole.Count > 0)
            {
                foreach (var pair in wormHole)
                {
                    // Keyed by outlet so a falling lookup from the receiving cell finds its inlet;
                    // Dictionary.Add throws if two pairs share the same outlet.
                    _wormHoleConnect.Add(pair.to, pair.from);
                }

                _hasWormHole = true;
            }
            else
            {
                _hasWormHole = false;
            }

            // init cell's select weight
            _itemGenWeight = new ZMapUtil<int>(mapData.width, mapData.height, mapData.itemBoosterConfig.normal);
            foreach (var pair in mapData.itemBoosterConfig.special1Cells)
            {
                _itemGenWeight.Set(pair.x, pair.y, mapData.itemBoosterConfig.special1);
            }
            foreach (var pair in mapData.itemBoosterConfig.special2Cells)
            {
                _itemGenWeight.Set(pair.x, pair.y, mapData.itemBoosterConfig.special2);
            }

            _autoSelectWeight = new ZMapUtil<int>(mapData.width, mapData.height, mapData.cellWeightConfig.normal);
            foreach (var pair in mapData.cellWeightConfig.special1Cells)
            {
                _autoSelectWeight.Set(pair.x, pair.y, mapData.cellWeightConfig.special1);
            }
            foreach (var pair in mapData.cellWeightConfig.special2Cells)
            {
                _autoSelectWeight.Set(pair.x, pair.y, mapData.cellWeightConfig.special2);
            }

            // init collection's generate weight
            _collectionGenWeight = new ZMapUtil<int>(mapData.width, mapData.height, mapData.collectionWeightConfig.normal);
            foreach (var pair in mapData.collectionWeightConfig.special1Cells)
            {
                _collectionGenWeight.Set(pair.x, pair.y, mapData.collectionWeightConfig.special1);
            }
            foreach (var pair in mapData.collectionWeightConfig.special2Cells)
            {
                _collectionGenWeight.Set(pair.x, pair.y, mapData.collectionWeightConfig.special2);
            }
        }

        /// <summary>
        /// Answers whether the two coordinates may be swapped by the player. Both cells must exist,
        /// allow swapping and be unblocked; at least one must hold an object; an empty side whose
        /// drop state is FREE is refused; and neither object may be mid-drop or flagged as
        /// matching. Coordinates outside the grid give a null cell and so return false.
        /// </summary>
        public bool CanSwap(ZCoordinate cf, ZCoordinate ct)
        {
            ZEraseCell a = GetCell(cf);
            ZEraseCell b = GetCell(ct);
            if (a == null || b == null)
            {
                return false;
            }

            if (!a.canSwap || !b.canSwap)
            {
                return false;
            }

            if (a.IsBlocked || b.IsBlocked)
            {
                return false;
            }

            ZEraseElement oa = GetElementOrEmpty(cf);
            ZEraseElement ob = GetElementOrEmpty(ct);

            if (oa.name == ZElementName.EMPTY && ob.name == ZElementName.EMPTY)
            {
                return false;
            }

            // An empty cell marked FREE is about to be refilled from above, so swapping into it is
            // refused; an empty cell with no refill path can still receive a swapped element.
            ZCellDropState cs = _mapDropState.Get(cf.x, cf.y);
            if (oa.name == ZElementName.EMPTY && cs == ZCellDropState.FREE)
            {
                return false;
            }

            cs = _mapDropState.Get(ct.x, ct.y);
            if (ob.name == ZElementName.EMPTY && cs == ZCellDropState.FREE)
            {
                return false;
            }

            // An element whose dropInfo records a move, or that has a non-zero MATCHING value, is
            // refused on either side.
            if ((oa.dropInfo != null && oa.dropInfo.hasMove) || oa.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0)
            {
                return false;
            }

            if ((ob.dropInfo != null && ob.dropInfo.hasMove) || ob.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exchanges the contents of two cells on every layer from CIRRUS up to, but not including,
        /// GUIDE. Both elements are removed before either is set, so neither SetElement overwrites
        /// the other. It performs no checks and returns true in every case, so calling it twice on
        /// the same pair restores the board.
        /// </summary>
        public bool SwapElement(ZCoordinate cf, ZCoordinate ct)
        {
            for (ZElementLayer l = ZElementLayer.CIRRUS; l < ZElementLayer.GUIDE; ++l)
            {
                ZEraseElement a = RemoveElement(cf, l);
                ZEraseElement b = RemoveElement(ct, l);

                if (b != null)
                {
                    SetElement(cf, b);
                }

                if (a != null)
                {
                    SetElement(ct, a);
                }
            }

            return true;
        }

        /// <summary>
        /// Scans every cell and neighbour pair for any playable action. A cell answering
        /// "double_tap" counts at once; a pair whose groups map to a non-default swap action counts
        /// without a trial; otherwise the pair is swapped, checked with FindEasyPattern at both
        /// ends, and swapped back on both outcomes so the board is left as found.
        /// </summary>
        public bool HasPossibleMove()
        {
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    ZCoordinate co = new ZCoordinate(x, y);
                    ZEraseCell cell = GetCell(co);

                    if (cell == null)
                    {
                        continue;
                    }

                    if (cell.MsgResponseTarget("double_tap") != null)
                    {
                        return true;
                    }

                    foreach (var dir in ZEraseDefine.ALL_DIRS)
                    {
                        ZCoordinate ct = co + dir;

                        if (!CanSwap(co, ct))
                        {
                            continue;
                        }

                        // has double booster
                        ZEraseElement oa = GetElementOrEmpty(co);
                        ZEraseElement ob = GetElementOrEmpty(ct);
                        string action = ZSwapOverUtil.GetActionName(oa.GetGroupString(), ob.GetGroupString());
                        if (action == ZSwapOverUtil.DEFAULT_ACTION)
                        {
                            SwapElement(co, ct);
                            // The pattern is searched around both moved positions because either
                            // swapped element may complete a line.
                            if (ZPatternUtil.FindEasyPattern(this, co) != null || ZPatternUtil.FindEasyPattern(this, ct) != null)
                            {
                                SwapElement(co, ct);

                                return true;
                            }
                            else
                            {
                                SwapElement(co, ct);
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the first playable move in scan order and returns its coordinates, or null when
        /// none exists. For a plain swap it returns every coordinate of the pattern the swap would
        /// form; for a special combination it returns just the two swapped coordinates. The board
        /// is swapped back before returning on every path.
        /// </summary>
        public ZCoordinate[] GetHintMove()
        {
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    ZCoordinate co = new ZCoordinate(x, y);

                    foreach (var dir in ZEraseDefine.ALL_DIRS)
                    {
                        ZCoordinate ct = co + dir;

                        if (!CanSwap(co, ct))
                        {
                            continue;
                        }

                        // has double booster
                        ZEraseElement oa = GetElementOrEmpty(co);
                        ZEraseElement ob = GetElementOrEmpty(ct);
                        string action = ZSwapOverUtil.GetActionName(oa.GetGroupString(), ob.GetGroupString());
                        if (action == ZSwapOverUtil.DEFAULT_ACTION)
                        {
                            SwapElement(co, ct);
                            // The two swapped elements are passed so the search looks for a
                            // pattern involving them.
                            ZErasePattern pattern = ZPatternUtil.FindOneErasePattern(this, new ZEraseElement[] { oa, ob });
                            if (pattern != null)
                            {
                                int ecount = pattern.elements.Length;
                                var pe = new ZEraseElement[ecount];
                                for (int i = 0; i < ecount; i++)
                                {
                                    // Pattern elements are captured while the board is swapped,
                                    // then their coordinates are read only after the swap back,
                                    // giving the coordinates they hold on the restored board.
                                    pe[i] = GetElement(pattern.elements[i]);
                                }

                                SwapElement(co, ct);

                                var coarr = new ZCoordinate[ecount];
                                for (int i = 0; i < ecount; i++)
                                {
                                    coarr[i] = pe[i].coordinate;
                                }

                                return coarr;
                            }
                            else
                            {
                                SwapElement(co, ct);
                            }
                        }
                        else
                        {
                            return new ZCoordinate[] { co, ct };
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Rearranges object elements of shufflable cells until the board has a move but no
        /// ready-made match. Returns false without changes when force is false and a move already
        /// exists; returns true after a successful shuffle; returns false after the limit of
        /// rounds, with every element put back where it started. Elements are taken off their cells
        /// first, with eList and cList filled in step so index j pairs an element with its original
        /// coordinate.
        /// </summary>
        public bool CheckAndShuffle(bool force = false)
        {
            if (!force && HasPossibleMove())
            {
                return false;
            }

            int shuffleRound = 0;

            List<ZEraseElement> eList = new List<ZEraseElement>();
            List<ZCoordinate> cList = new List<ZCoordinate>();
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    ZEraseCell cell = GetCell(new ZCoordinate(x, y));

                    if (cell == null || !cell.canShuffle)
                    {
                        continue;
                    }

                    ZEraseElement e = cell.Get(ZElementLayer.OBJECT);

                    if (e == null)
                    {
                        continue;
                    }

                    eList.Add(e);
                    cList.Add(e.coordinate);
                    cell.Remove(ZElementLayer.OBJECT);
                }
            }

            ZEraseElement[] eArr = eList.ToArray();

            while (true)
            {
                shuffleRound++;

                // Each round begins from a fresh random order of the same elements; cells stay
                // empty until placed below.
                ZEraseRandom.ArrayShuffle(eArr);

                // check new map is useful
                bool tooEasy = true;

                // Cells are filled in cList order, so a pattern check at cell i only sees elements
                // already placed at lower indices plus cells that were not shuffled.
                for (int i = 0; i < cList.Count; i++)
                {
                    int tryTurn = 0;

                    SetElement(cList[i], eArr[i], true);
                    ZErasePattern p = ZPatternUtil.FindEasyPattern(this, cList[i]);

                    // On a match at cell i, it trades the element there with a random later
                    // element and re-checks, up to 30 times; the last cell has no later element to
                    // trade with.
                    while (p != null && tryTurn < 30 && i < eArr.Length - 1)
                    {
                        int newIndex = ZEraseRandom.Range(i + 1, eArr.Length - 1);
                        var etmp = eArr[newIndex];
                        eArr[newIndex] = eArr[i];
                        eArr[i] = etmp;

                        SetElement(cList[i], etmp, true);
                        p = ZPatternUtil.FindEasyPattern(this, cList[i]);
                        tryTurn++;
                    }

                    // A cell that still forms a match after the retries ends this round; the
                    // remaining cells stay empty until the clear-all below.
                    if (p != null)
                    {
                        tooEasy = false;
                        break;
                    }
                }

                // tooEasy stays true only if every placement avoided an easy pattern; the round is
                // accepted only if, in addition, some move exists.
                if (tooEasy && HasPossibleMove())
                {
                    return true;
                }

                // shuffleRound is incremented before this test, so the attempt stops after the
                // 51st round.
                if (shuffleRound > 50)
                {
                    Debug.LogError("shuffleRound = " + shuffleRound);
                    for (int j = 0; j < cList.Count; j++)
                    {
                        SetElement(cList[j], eList[j], true);
                    }

                    return false;
                }

                // clear all
                for (int i = 0; i < cList.Count; i++)
                {
                    RemoveElement(cList[i], ZElementLayer.OBJECT);
                }
            }
        }

        /// <summary>
        /// Picks up to count coordinates for items. Candidates are non-frozen cells with a positive
        /// item weight: cells whose object layer is empty, and cells whose top object is NORMAL.
        /// NORMAL cells are drawn first at random by weight without replacement; empty cells fill
        /// any remainder. Returns null when there are no candidates and may return fewer than
        /// count. Example: count 3, two NORMAL candidates and one empty cell gives both NORMAL
        /// cells in weighted order, then the empty one.
        /// </summary>
        public List<ZCoordinate> FindItemReplace(int count, bool boosterBeside = false)
        {
            var elements = new List<ZCoordinate>();
            var weights = new List<int>();

            var emptys = new List<ZCoordinate>();

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    ZCoordinate co = new ZCoordinate(x, y);

                    var cell = GetCell(co);
                    if (cell == null || cell.isFrozen)
                    {
                        continue;
                    }

                    ZEraseElement e = cell.GetTopElement(ZElementLayer.OBJECT);
                    int weight = _itemGenWeight.Get(co.x, co.y);

                    // Cells with weight 0 or less are never chosen, empty or not.
                    if (weight > 0)
                    {
                        if (e == null)
                        {
                            emptys.Add(co);

                            continue;
                        }

                        if (e.group == ZElementGroup.NORMAL)
                        {
                            elements.Add(co);
                            weights.Add(weight);
                        }
                    }

                }
            }

            if (elements.Count + emptys.Count == 0)
            {
                return null;
            }

            var ret = new List<ZCoordinate>();

            while (count > 0 && weights.Count > 0)
            {
                // Drawn with the weights still left, so each pick removes the chosen cell from
                // both lists in step.
                int index = GameUtils.RandomIndexByWeight(weights.ToArray());

                var co = elements[index];
                ret.Add(co);
                elements.RemoveAt(index);
                weights.RemoveAt(index);

                count--;

                // get next connected
                if (boosterBeside && count > 0)
                {
                    for (int i = 0; i < elements.Count; i++)
                    {
                        if (elements[i].IsConnect(co))
                        {
                            ret.Add(elements[i]);
                            elements.RemoveAt(i);
                            weights.RemoveAt(i);
                            count--;
                            boosterBeside = false;
                            break;
                        }
                    }
                }
            }

            if (count <= 0)
            {
                return ret;
            }

            // gen in emptys
            emptys.Sort((a, b) =>
            {
                if (a.y < b.y)
                {
                    return -1;
                }

                if (a.y > b.y)
                {
                    return 1;
                }

                return ZEraseRandom.Range(0, 1) != 0 ? -1 : 1;
            });

            for (int e = 0; e < emptys.Count; e++)
            {
                if (count <= 0)
                {
                    break;
                }

                ret.Add(emptys[e]);
                count--;
            }

            return ret;
        }

        /// <summary>
        /// Returns the cell a given cell receives drops from and reports how it was found. A
        /// wormhole outlet receives from its inlet (TRANS). Otherwise it steps upward once, then
        /// keeps stepping while the cell is an air cell, so a source found past air is AIR.
        /// Example: if the cell above is air and the one above that is not, the second cell is
        /// returned with AIR. The result may lie outside the grid.
        /// </summary>
        ZCoordinate GetTopCoordinate(ZCoordinate co, out ZEraseTopType type)
        {
            if (_hasWormHole)
            {
                ZCoordinate c;
                if (_wormHoleConnect.TryGetValue(co, out c))
                {
                    type = ZEraseTopType.TRANS;

                    return c;
                }
            }

            co += ZDirection.TOP;
            type = ZEraseTopType.REAL;

            while (_airCells.Contains(co))
            {
                co += ZDirection.TOP;
                type = ZEraseTopType.AIR;
            }

            return co;
        }

        /// <summary>
        /// Recomputes the drop-state grid from scratch. Rows are visited from y = height-1 down to
        /// 0; a cell outside the map or unable to drop is BLOCK, and a generator cell that is not a
        /// wormhole outlet is FREE. Any other cell becomes FREE if its top source or either upper
        /// diagonal is FREE, BLOCK if none is FREE and none is still UNKNOW, and otherwise stays
        /// UNKNOW and forces another full pass. Passes repeat until one leaves no cell waiting on
        /// an unresolved neighbour.
        /// </summary>
        void UpdateDropState()
        {
            _mapDropState.Clear(ZCellDropState.UNKNOW);

            bool change = true;
            while (change)
            {
                change = false;

                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        ZCoordinate co = new ZCoordinate(x, y);

                        if (_mapDropState.Get(x, y) != ZCellDropState.UNKNOW)
                        {
                            continue;
                        }

                        ZEraseCell cell = null;
                        if (!IsInside(co, out cell) || !cell.canDrop)
                        {
                            _mapDropState.Set(x, y, ZCellDropState.BLOCK);

                            continue;
                        }

                        // A generator that is also a wormhole outlet falls through, so its state
                        // comes from the inlet like any other cell.
                        if (_creator.IsGenPosition(co))
                        {
                            // if has worm hole and in outlet
                            if (!_hasWormHole || !_wormHoleConnect.ContainsKey(co))
                            {
                                _mapDropState.Set(x, y, ZCellDropState.FREE);
                                continue;
                            }
                        }

                        ZEraseTopType topType;
                        bool isUnknow = false;
                        ZCellDropState newState = ZCellDropState.UNKNOW;

                        // try drop from top
                        ZCoordinate cot = GetTopCoordinate(co, out topType);

                        // Sources outside the grid contribute neither FREE nor UNKNOW.
                        if (cot.IsInBox(width, height))
                        {
                            var ts = _mapDropState.Get(cot.x, cot.y);

                            if (ts == ZCellDropState.FREE)
                            {
                                newState = ZCellDropState.FREE;
                            }
                            else if (ts == ZCellDropState.UNKNOW)
                            {
                                isUnknow = true;
                            }
                        }

                        // try drop from left top or right top
                        ZDirection[] listType = { ZDirection.LEFT_TOP, ZDirection.RIGHT_TOP };

                        // Diagonals are consulted only while no FREE source has been found; they
                        // are checked against the grid bounds, not against whether a cell exists
                        // there.
                        for (int i = 0; i < listType.Length; i++)
                        {
                            if (newState != ZCellDropState.UNKNOW)
                            {
                                break;
                            }

                            ZCoordinate ct = co + listType[i];
                            if (ct.IsInBox(width, height))
                            {
                                var ts = _mapDropState.Get(ct.x, ct.y);

                                if (ts == ZCellDropState.FREE)
                                {
                                    newState = ZCellDropState.FREE;
                                }
                                else if (ts == ZCellDropState.UNKNOW)
                                {
                                    isUnknow = true;
                                }
                            }
                        }

                        if (newState == ZCellDropState.UNKNOW)
                        {
                            if (isUnknow)
                            {
                                change = true;
                            }
                            else
                            {
                                newState = ZCellDropState.BLOCK;
                            }
                        }

                        _mapDropState.Set(x, y, newState);
                    }
                }
            }
        }

        /// <summary>
        /// Moves or places one element and records the step in its dropInfo. A generated element
        /// appears at to with from equal to it and is tagged GENERATED_THIS_TURN = 1, which
        /// CheckCollection reads; a moved element has the tag cleared and is removed from its
        /// source layer before being set at the target.
        /// </summary>
        private void DoOneDrop(ZEraseElement e, ZCoordinate from, ZCoordinate to, bool isGen = false, bool isTans = false, bool isAir = false)
        {
            if (isGen)
            {
                e.SetCommonValue(ZEraseElement.CommonIntKey.GENERATED_THIS_TURN, 1);
                SetElement(to, e, true);
            }
            else
            {
                e.SetCommonValue(ZEraseElement.CommonIntKey.GENERATED_THIS_TURN, 0);
                RemoveElement(from, e.layer);
                SetElement(to, e, true);
            }

            e.dropInfo.AddDrop(from, to, isGen, isTans, isAir);
        }

        /// <summary>
        /// Advances every refill by one step and returns the elements moved or created. Rows run
        /// from y = 0 upward; each empty, droppable, unblocked, unfrozen cell waits out its
        /// DropDelay, else is filled from a generator, else from its top source, else is queued to
        /// pull from an upper diagonal after the row's straight drops are done. isDropFinished ends
        /// false when any cell had to wait or pulled from above, so the caller keeps calling.
        /// </summary>
        private HashSet<ZEraseElement> DropOneTurn(out bool isDropFinished)
        {
            HashSet<ZEraseElement> d = new HashSet<ZEraseElement>(ZEraseElement.EqualityComparer);

            isDropFinished = true;

            for (int y = 0; y < height; y++)
            {
                List<ZCoordinate> needRetryColumn = new List<ZCoordinate>();

                for (int x = 0; x < width; x++)
                {
                    ZCoordinate co = new ZCoordinate(x, y);

                    ZEraseCell cell = GetCell(co);
                    // Only cells with an empty object layer are refill targets; an occupied cell
                    // is skipped.
                    if (cell == null || !cell.canDrop || cell.IsBlocked || cell.isFrozen)
                    {
                        continue;
                    }

                    ZEraseElement e = cell.GetTopElement(ZElementLayer.OBJECT);

                    if (e != null)
                    {
                        continue;
                    }

                    // check delay
                    if (cell.DropDelay > 0)
                    {
                        cell.DropDelay--;

                        // can't drop now wait for next time
                        isDropFinished = false;

                        continue;
                    }

                    ZEraseTopType topType;

                    // try drop from top
                    ZCoordinate cot = GetTopCoordinate(co, out topType);

                    // A generator cell that receives from a wormhole takes from the inlet instead
                    // of generating.
                    if ((topType != ZEraseTopType.TRANS) && _creator.IsGenPosition(co))
                    {
                        // generate new item
                        ZElementName newE = _creator.DropElement(co);
                        ZEraseElement elm = new ZEraseElement(newE);

                        DoOneDrop(elm, co, co, true);

                        d.Add(elm);

                        if (elm.group == ZElementGroup.NORMAL)
                        {
                            // Only NORMAL elements may receive a rolled jelly, which is created as
                            // a separate generated element at the same cell.
                            ZElementName newJelly = _creator.RollJelly(co);

                            if (newJelly != ZElementName.NULL)
                            {
                                ZEraseElement ele = new ZEraseElement(newJelly);
                                DoOneDrop(ele, co, co, true);

                                d.Add(ele);
                            }
                        }

                        continue;
                    }

                    ZEraseCell topCell = null;
                    if (IsInside(cot, out topCell) && topCell.canDrop)
                    {
                        ZEraseElement te = topCell.GetTopElement(ZElementLayer.OBJECT);

                        if (te == null)
                        {
                            // top is empty or something
                            if (topCell.IsBlocked || _mapDropState.Get(cot.x, cot.y) == ZCellDropState.FREE)
                            {
                                // need wait
                                isDropFinished = false;
                                continue;
                            }
                        }
                        else
                        {
                            // top is element
                            if (!topCell.IsBlocked && te.GetCommonValue(ZEraseElement.CommonIntKey.FALLING) == 0)
                            {
                                // Every layer from NULL up to, but not including, GUIDE moves
                                // together, so attached layers follow the object down.
                                for (ZElementLayer l = ZElementLayer.NULL; l < ZElementLayer.GUIDE; ++l)
                                {
                                    ZEraseElement ce = topCell.Get(l);

                                    if (ce != null)
                                    {
                                        DoOneDrop(ce, cot, co, false, topType == ZEraseTopType.TRANS, topType == ZEraseTopType.AIR);
                                        d.Add(ce);
                                    }
                                }

                                // Stops the emptied source from being refilled again in this same
                                // turn.
                                topCell.DropDelay = 1;
                            }

                            // try next
                            isDropFinished = false;
                            continue;
                        }
                    }

                    // try drop from left top or right top
                    needRetryColumn.Add(co);
                }

                // The diagonal tried first alternates by row and turn; example: with _dropTurn 0,
                // row 0 tries LEFT_TOP first and row 1 tries RIGHT_TOP first, and both swap on the
                // next turn.
                ZDirection[] dirPri = (_dropTurn + y) % 2 == 0 ? new[] { ZDirection.LEFT_TOP, ZDirection.RIGHT_TOP } : new[] { ZDirection.RIGHT_TOP, ZDirection.LEFT_TOP };
                for (int i = 0; i < dirPri.Length && needRetryColumn.Count > 0; i++)
                {
                    // Iterates backwards so RemoveAt does not shift entries that are still to be
                    // visited.
                    for (int r = needRetryColumn.Count - 1; r >= 0; r--)
                    {
                        ZCoordinate ct = needRetryColumn[r] + dirPri[i];

                        ZEraseCell topCell = null;
                        if (IsInside(ct, out topCell) && topCell.canDrop)
                        {
                            ZEraseElement te = topCell.GetTopElement(ZElementLayer.OBJECT);

                            if (te != null && te.GetCommonValue(ZEraseElement.CommonIntKey.FALLING) == 0 && !topCell.IsBlocked)
                            {
                                for (ZElementLayer l = ZElementLayer.NULL; l < ZElementLayer.GUIDE; ++l)
                                {
                                    ZEraseElement ce = topCell.Get(l);

                                    if (ce != null)
                                    {
                                        DoOneDrop(ce, ct, needRetryColumn[r]);
                                        d.Add(ce);
                                    }
                                }

                                needRetryColumn.RemoveAt(r);
                            }
                            else if (te == null && topCell.IsBlocked)
                            {
                                needRetryColumn.RemoveAt(r);
                            }
                        }
                    }
                }
            }

            _dropTurn++;

            return d;
        }

        /// <summary>
        /// Turns some newly generated elements into collection items when the board holds fewer
        /// than the creator's minimum. The number wanted is min - onMap, capped by how many may
        /// still drop and by how many elements were generated this turn at collection generator
        /// cells; example: min 3, onMap 1, total 10, dropped 9 gives min(2, 1) = 1. The first
        /// needGen candidates are tried, but a column that already got one is skipped, so fewer
        /// items may be made.
        /// </summary>
        void CheckCollection(HashSet<ZEraseElement> dropList)
        {
            int onMap = CountElementOfGroup(ZElementGroup.COLLECTION, ZElementLayer.OBJECT);
            var creator = _creator.collectionCreator;

            if (creator.needDrop)
            {
                int needGen = Mathf.Min(creator.min - onMap, creator.total - creator.droped);

                if (needGen > 0)
                {
                    var gens = new List<ZEraseElement>();
                    // find in drop list
                    foreach (var ele in dropList)
                    {
                        var genThisTurn = ele.GetCommonValue(ZEraseElement.CommonIntKey.GENERATED_THIS_TURN);
                        // The generated tag is cleared for every scanned element, so an element is
                        // considered at most once.
                        ele.SetCommonValue(ZEraseElement.CommonIntKey.GENERATED_THIS_TURN, 0);

                        // The check uses where the element was generated, taken from its current
                        // move.
                        if (genThisTurn == 1 && _creator.IsCollectionGenPosition(ele.dropInfo.currentMove.from))
                        {
                            gens.Add(ele);
                        }
                    }

                    needGen = Mathf.Min(gens.Count, needGen);

                    // generate at most one collection each column
                    var columnGened = new bool[_width];
                    if (needGen > 0)
                    {
                        for (int i = 0; i < needGen; i++)
                        {
                            var ele = gens[i];
                            if (!columnGened[ele.coordinate.x])
                            {
                                ele.ReplaceElement(creator.RollName());
                                columnGened[ele.coordinate.x] = true;
                                // Each conversion is counted immediately so creator.droped stays
                                // in step for later checks.
                                creator.AddDrops(1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logs the object layer row by row, with y = height-1 printed first and empty cells shown
        /// as NULL.
        /// </summary>
        public void DebugMap()
        {
            for (int y = height - 1; y >= 0; y--)
            {
                string rowInfo = string.Empty;

                for (int x = 0; x < width; x++)
                {
                    ZCoordinate co = new ZCoordinate(x, y);

                    ZEraseElement e = GetElement(co, ZElementLayer.OBJECT);

                    if (e != null)
                    {
                        rowInfo += e.name.ToString().PadRight(12) + "\t";
                    }
                    else
                    {
                        rowInfo += "NULL".PadRight(12) + "\t";
                    }
                }

                Debug.Log(rowInfo);
            }

            Debug.Log("=============");
        }

        /// <summary>
        /// Logs the drop-state grid in the same row order as DebugMap; it shows the state from the
        /// last UpdateDropState.
        /// </summary>
        public void DebugState()
        {
            for (int y = _mapDropState.height - 1; y >= 0; y--)
            {
                string rowInfo = string.Empty;

                for (int x = 0; x < _mapDropState.width; x++)
                {
                    rowInfo += _mapDropState.Get(x, y).ToString() + "\t";
                }

                Debug.Log(rowInfo);
            }

            Debug.Log("=============");
        }

        /// <summary>
        /// Runs one drop step and returns the elements moved or created; callers repeat it until
        /// the set is empty. Collection generation is checked when a step finishes the drop, and is
        /// also forced after the counter reaches twice the map height so long drops still get
        /// collection items. Example with height 9: after 18 consecutive steps that moved something
        /// without finishing, CheckCollection runs and the counter restarts.
        /// </summary>
        public HashSet<ZEraseElement> DropOneSeg()
        {
            UpdateDropState();

            bool isDropFinished = false;
            HashSet<ZEraseElement> ret = DropOneTurn(out isDropFinished);

            if (ret.Count > 0)
            {
                if (isDropFinished)
                {
                    // A finished step resets the counter before it is incremented below, so it
                    // restarts at 1.
                    continueDropTimes = 0;

                    CheckCollection(ret);
                }
            }

            if (ret.Count > 0)
            {
                continueDropTimes++;

                if (continueDropTimes >= _height * 2)
                {
                    continueDropTimes = 0;

                    CheckCollection(ret);
                }
            }

            return ret;
        }

        /// <summary>
        /// Places the fixed elements of one non-object layer; the flat array is row-major, so index
        /// = y * width + x, e.g. width 9 and (2, 1) give 11. An empty or missing eleParams gives
        /// every element a null param. Names that are not fixed elements are ignored here.
        /// </summary>
        void CreateOneLayer(ZElementLayer layer, ZElementName[] elements, string[] eleParams)
        {
            for (int x = 0; x < width; ++x)
            {
                for (int y = 0; y < height; ++y)
                {
                    int index = y * width + x;

                    ZCoordinate co = new ZCoordinate(x, y);
                    ZElementName e = elements[index];
                    string param = (eleParams != null && eleParams.Length > 0) ? eleParams[index] : null;

                    if (ZEraseDefine.IsFixedElement(e))
                    {
                        CreateFixedElement(co, e, param, layer);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the object layer in two passes. The first removes cells marked EMPTY, removes
        /// cells marked AIR and records them as air for GetTopCoordinate, and places fixed objects.
        /// The second fills RANDOM cells, so their match checks already see every fixed object and
        /// any random cell generated before them.
        /// </summary>
        void CreateObjectLayer(ZElementName[] elements, string[] eleParams)
        {
            for (int x = 0; x < width; ++x)
            {
                for (int y = 0; y < height; ++y)
                {
                    int index = y * width + x;

                    ZCoordinate co = new ZCoordinate(x, y);
                    ZElementName e = elements[index];
                    string param = (eleParams != null && eleParams.Length > 0) ? eleParams[index] : null;

                    if (e == ZElementName.EMPTY)
                    {
                        RemoveCell(co);
                    }
                    else if (e == ZElementName.AIR)
                    {
                        RemoveCell(co);
                        _airCells.Add(co);
                    }
                    else if (ZEraseDefine.IsFixedElement(e))
                    {
                        CreateFixedElement(co, elements[index], param, ZElementLayer.OBJECT);
                    }
                }
            }

            for (int x = 0; x < width; ++x)
            {
                for (int y = 0; y < height; ++y)
                {
                    int index = y * width + x;

                    if (elements[index] == ZElementName.RANDOM)
                    {
                        CreateRandomElement(new ZCoordinate(x, y));
                    }
                }
            }
        }

        /// <summary>
        /// Creates one fixed element unless the name is EMPTY or the target cell already has an
        /// element on that layer and shape. An element covering several cells is set at each
        /// coordinate from GetCoordinates, passing true only for the first one.
        /// </summary>
        void CreateFixedElement(ZCoordinate co, ZElementName e, string param, ZElementLayer layer, ZCellShape shape = ZCellShape.CENTER)
        {
            if (e == ZElementName.EMPTY)
            {
                return;
            }

            var oriEle = GetElement(co, layer, shape);
            if (oriEle == null)
            {
                ZEraseElement ele = new ZEraseElement(e, shape);
                ele.SetCoordinate(co);
                ele.param = param;
                ZCoordinate[] cos = ele.GetCoordinates();

                for (int i = 0; i < cos.Length; ++i)
                {
                    SetElement(cos[i], ele, i == 0);
                }
            }
        }

        /// <summary>
        /// Places a random starting element and, for object-layer elements, rerolls up to 20 times
        /// while it forms an easy pattern; after the limit the last roll is kept. A NORMAL result
        /// may also receive a rolled jelly element at the same coordinate.
        /// </summary>
        void CreateRandomElement(ZCoordinate co)
        {
            ZEraseElement ele = new ZEraseElement(creator.InitElement(co), ZCellShape.CENTER);
            SetElement(co, ele);

            int tryTurn = 0;

            if (ele.layer == ZElementLayer.OBJECT)
            {
                var p = ZPatternUtil.FindEasyPattern(this, co);

                while (p != null && tryTurn < 20)
                {
                    ele = new ZEraseElement(creator.InitElement(co), ZCellShape.CENTER);
                    SetElement(co, ele);

                    tryTurn++;
                    p = ZPatternUtil.FindEasyPattern(this, co);
                }

                if (ele.group == ZElementGroup.NORMAL)
                {
                    ZElementName jelly = _creator.RollJelly(co);

                    if (jelly != ZElementName.NULL)
                    {
                        ele = new ZEraseElement(jelly, ZCellShape.CENTER);
                        SetElement(co, ele);
                    }
                }
            }
        }

        /// <summary>
        /// Counts cells whose element on the given layer belongs to the group, scanning every
        /// coordinate in the grid.
        /// </summary>
        public int CountElementOfGroup(ZElementGroup group, ZElementLayer layer = ZElementLayer.OBJECT)
        {
            int count = 0;

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    ZCoordinate co = new ZCoordinate(x, y);

                    ZEraseElement ele = GetElement(co, layer);
                    if (ele != null && ele.group == group)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Counts cells whose element on the given layer has exactly the given name.
        /// </summary>
        public int CountElementOfName(ZElementName name, ZElementLayer layer = ZElementLayer.OBJECT)
        {
            int count = 0;

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    ZCoordinate co = new ZCoordinate(x, y);

                    ZEraseElement ele = GetElement(co, layer);
                    if (ele != null && ele.name == name)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Reads the auto-select weight built in InitAdditionalInfo.
        /// </summary>
        public int GetAutoSelectWeight(int x, int y)
        {
            return _autoSelectWeight.Get(x, y);
        }

        /// <summary>
        /// Reads the collection generation weight built in InitAdditionalInfo; this class only
        /// builds and exposes it.
        /// </summary>
        public int GetCollectionGenWeight(int x, int y)
        {
            return _collectionGenWeight.Get(x, y);
        }
    }
}
