/*
 * Finds groups of same-coloured board elements that form erasable shapes, and tests whether
 * explore-block cells lie between two coordinates. FindErasePatterns and FindOneErasePattern first
 * call FindLinkedElements to gather connected same-colour groups. They then try each shape in
 * _patterns against every element of a group through MatchPattern, which can grow a match along
 * runs of three and picks a center. A static turn counter, stored on each element under
 * PARTTEN_CHECK_TURN, marks elements already visited or claimed. A new turn begins before grouping
 * and again before each group is matched, so shapes listed earlier claim elements before later
 * ones can. FindEasyPattern and isExploreBlocked are separate lookups over the map.
 */
using System.Collections.Generic;

namespace TaldaVel
{

    /// <summary>
    /// The shape tables are built once in the static constructor, and the methods below only read
    /// them.
    /// </summary>
    public static class ZPatternUtil
    {
        /// <summary>
        /// True when the element was visited or claimed during the current turn; MatchPattern and
        /// CanElementBeLinked use this to refuse elements already taken by an earlier match in the
        /// same turn.
        /// </summary>
        public static bool IsCheckTurnMatch(this ZEraseElement e)
        {
            return e.GetCommonValue(ZEraseElement.CommonIntKey.PARTTEN_CHECK_TURN) == _checkTurn;
        }

        /// <summary>
        /// Claims the element for the current turn by storing the counter's present value on it.
        /// </summary>
        public static void ApplyCheckTurnMatch(this ZEraseElement e)
        {
            e.SetCommonValue(ZEraseElement.CommonIntKey.PARTTEN_CHECK_TURN, _checkTurn);
        }

        /// <summary>
        /// Resets the mark to 0, which is also the value _checkTurn holds before IncreateTurn is
        /// first called.
        /// </summary>
        public static void ClearCheckTurnMatch(this ZEraseElement e)
        {
            e.SetCommonValue(ZEraseElement.CommonIntKey.PARTTEN_CHECK_TURN, 0);
        }

        /// <summary>
        /// Shared turn counter; any element whose PARTTEN_CHECK_TURN equals it counts as already
        /// handled in this pass.
        /// </summary>
        static int _checkTurn = 0;

        /// <summary>
        /// Every template lists offsets from an anchor element, excluding the anchor itself, so a
        /// shape covers template.Length + 1 cells. For example, the first entry needs the anchor
        /// plus (0,1)..(0,4): five cells in one column.
        /// </summary>
        static ZPatternUtil()
        {
            // The order of _patterns sets matching priority. FindErasePatterns tries them top to
            // bottom, and each match claims its elements for the turn, so a five-in-line takes
            // cells before an L, T, cross, four, square or three can.
            _patterns = new List<PatternSet>();
            _patterns.Add(new PatternSet(PatternName.FIVE_ONE_LINE, new ZCoordinate[] { new ZCoordinate(0, 1), new ZCoordinate(0, 2), new ZCoordinate(0, 3), new ZCoordinate(0, 4) }, false, true));
            _patterns.Add(new PatternSet(PatternName.FIVE_ONE_LINE, new ZCoordinate[] { new ZCoordinate(1, 0), new ZCoordinate(2, 0), new ZCoordinate(3, 0), new ZCoordinate(4, 0) }, false, true));
            _patterns.Add(new PatternSet(PatternName.L_STYLE, new ZCoordinate[] { new ZCoordinate(-2, 0), new ZCoordinate(-1, 0), new ZCoordinate(0, -1), new ZCoordinate(0, -2) }, true, true));
            _patterns.Add(new PatternSet(PatternName.L_STYLE, new ZCoordinate[] { new ZCoordinate(1, 0), new ZCoordinate(2, 0), new ZCoordinate(0, 1), new ZCoordinate(0, 2) }, true, true));
            _patterns.Add(new PatternSet(PatternName.L_STYLE, new ZCoordinate[] { new ZCoordinate(1, 0), new ZCoordinate(2, 0), new ZCoordinate(0, -1), new ZCoordinate(0, -2) }, true, true));
            _patterns.Add(new PatternSet(PatternName.L_STYLE, new ZCoordinate[] { new ZCoordinate(-2, 0), new ZCoordinate(-1, 0), new ZCoordinate(0, 1), new ZCoordinate(0, 2) }, true, true));
            _patterns.Add(new PatternSet(PatternName.T_STYLE, new ZCoordinate[] { new ZCoordinate(-1, 0), new ZCoordinate(1, 0), new ZCoordinate(0, -1), new ZCoordinate(0, -2) }, true, true));
            _patterns.Add(new PatternSet(PatternName.T_STYLE, new ZCoordinate[] { new ZCoordinate(1, 0), new ZCoordinate(2, 0), new ZCoordinate(0, 1), new ZCoordinate(0, -1) }, true, true));
            _patterns.Add(new PatternSet(PatternName.T_STYLE, new ZCoordinate[] { new ZCoordinate(0, 1), new ZCoordinate(0, 2), new ZCoordinate(-1, 0), new ZCoordinate(1, 0) }, true, true));
            _patterns.Add(new PatternSet(PatternName.T_STYLE, new ZCoordinate[] { new ZCoordinate(-2, 0), new ZCoordinate(-1, 0), new ZCoordinate(0, 1), new ZCoordinate(0, -1) }, true, true));
            _patterns.Add(new PatternSet(PatternName.CROSS_STYLE, new ZCoordinate[] { new ZCoordinate(-1, 0), new ZCoordinate(1, 0), new ZCoordinate(0, 1), new ZCoordinate(0, -1) }, true, true));
            _patterns.Add(new PatternSet(PatternName.FOUR_ONE_LINE_V, new ZCoordinate[] { new ZCoordinate(0, 1), new ZCoordinate(0, 2), new ZCoordinate(0, 3) }, false, true));
            _patterns.Add(new PatternSet(PatternName.FOUR_ONE_LINE_H, new ZCoordinate[] { new ZCoordinate(1, 0), new ZCoordinate(2, 0), new ZCoordinate(3, 0) }, false, true));
            _patterns.Add(new PatternSet(PatternName.SQUARE, new ZCoordinate[] { new ZCoordinate(1, 0), new ZCoordinate(0, 1), new ZCoordinate(1, 1) }, false, true));

            // Both THREE entries pass checkExtension false, so a plain three-in-a-line match is
            // not grown by MatchPattern.
            _patterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(1, 0), new ZCoordinate(2, 0) }, false, false));
            _patterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(0, 1), new ZCoordinate(0, 2) }, false, false));

            // Easy patterns cover every way the queried cell can sit in a vertical or horizontal
            // line of three (at either end or in the middle), plus the four 2×2 squares that
            // contain it.
            _easyPatterns = new List<PatternSet>();
            _easyPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(0, 1), new ZCoordinate(0, 2) }, false, false));
            _easyPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(0, -1), new ZCoordinate(0, 1) }, false, false));
            _easyPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(0, -1), new ZCoordinate(0, -2) }, false, false));
            _easyPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(1, 0), new ZCoordinate(2, 0) }, false, false));
            _easyPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(-1, 0), new ZCoordinate(1, 0) }, false, false));
            _easyPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(-1, 0), new ZCoordinate(-2, 0) }, false, false));
            _easyPatterns.Add(new PatternSet(PatternName.SQUARE, new ZCoordinate[] { new ZCoordinate(1, 0), new ZCoordinate(0, 1), new ZCoordinate(1, 1) }, false, false));
            _easyPatterns.Add(new PatternSet(PatternName.SQUARE, new ZCoordinate[] { new ZCoordinate(-1, 0), new ZCoordinate(0, 1), new ZCoordinate(-1, 1) }, false, false));
            _easyPatterns.Add(new PatternSet(PatternName.SQUARE, new ZCoordinate[] { new ZCoordinate(0, -1), new ZCoordinate(1, -1), new ZCoordinate(1, 0) }, false, false));
            _easyPatterns.Add(new PatternSet(PatternName.SQUARE, new ZCoordinate[] { new ZCoordinate(-1, 0), new ZCoordinate(-1, -1), new ZCoordinate(0, -1) }, false, false));

            // These six templates cover each position a cell can take inside a vertical or
            // horizontal line of three. MatchPattern uses them to decide whether a matched cell
            // extends into a further run.
            _extensionPatterns = new List<PatternSet>();
            _extensionPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(0, 1), new ZCoordinate(0, 2) }, false, false));
            _extensionPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(0, -1), new ZCoordinate(0, 1) }, false, false));
            _extensionPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(0, -1), new ZCoordinate(0, -2) }, false, false));
            _extensionPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(1, 0), new ZCoordinate(2, 0) }, false, false));
            _extensionPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(-1, 0), new ZCoordinate(1, 0) }, false, false));
            _extensionPatterns.Add(new PatternSet(PatternName.THREE, new ZCoordinate[] { new ZCoordinate(-1, 0), new ZCoordinate(-2, 0) }, false, false));

            // Keyed by bounding-box size (x, y) = (|dx|+1, |dy|+1) between two cells, measured in
            // the positive quadrant. Each row of the 2D template is one set of cells that blocks
            // the path when all of them are blocked. ZCoordinate.zero entries only pad short rows
            // and are skipped.
            _exporePatterns = new List<ExploreBlockSet>();
            _exporePatterns.Add(new ExploreBlockSet(2, 2, new ZCoordinate[,] {
            { new ZCoordinate(0,1), new ZCoordinate(1,0) }
            }));
            _exporePatterns.Add(new ExploreBlockSet(2, 3, new ZCoordinate[,] {
            { new ZCoordinate(0,1) },
            { new ZCoordinate(1,1) },
            }));
            _exporePatterns.Add(new ExploreBlockSet(3, 2, new ZCoordinate[,] {
            { new ZCoordinate(1,0) },
            { new ZCoordinate(1,1) },
            }));
            _exporePatterns.Add(new ExploreBlockSet(3, 3, new ZCoordinate[,] {
            { new ZCoordinate(1,0) , new ZCoordinate(0,1)},
            { new ZCoordinate(1,1), ZCoordinate.zero},
            { new ZCoordinate(2,1), new ZCoordinate(1,2)},
            }));
            _exporePatterns.Add(new ExploreBlockSet(2, 4, new ZCoordinate[,] {
            { new ZCoordinate(0,1), ZCoordinate.zero},
            { new ZCoordinate(1,2), ZCoordinate.zero},
            { new ZCoordinate(1,1), new ZCoordinate(0,2)},
            }));
            _exporePatterns.Add(new ExploreBlockSet(4, 2, new ZCoordinate[,] {
            { new ZCoordinate(1,0), ZCoordinate.zero},
            { new ZCoordinate(2,1), ZCoordinate.zero},
            { new ZCoordinate(1,1), new ZCoordinate(2,0)},
            }));
        }


        /// <summary>
        /// One shape to test: a name, the anchor-relative offsets, and flags read by the matcher.
        /// </summary>
        public class PatternSet
        {
            public PatternName name;
            public ZCoordinate[] template;
            public bool fixCenter;
            /// <summary>
            /// When true, MatchPattern keeps adding same-colour cells reachable through lines of
            /// three after the base shape matches.
            /// </summary>
            public bool checkExtension;

            public PatternSet(PatternName name, ZCoordinate[] template, bool fixCenter, bool checkExtension = false)
            {
                this.name = name;
                this.template = template;
                this.fixCenter = fixCenter;
                this.checkExtension = checkExtension;
            }
        }

        /// <summary>
        /// Row-based blocker table for one bounding-box size, consumed by isExploreBlocked.
        /// </summary>
        public class ExploreBlockSet
        {
            public int x;
            public int y;
            /// <summary>
            /// Indexed [row, slot]. A row is blocking when every non-zero slot, mirrored into the
            /// real quadrant, is an explore-block cell.
            /// </summary>
            public ZCoordinate[,] template;

            public ExploreBlockSet(int x, int y, ZCoordinate[,] template)
            {
                this.x = x;
                this.y = y;
                this.template = template;
            }
        }

        static List<PatternSet> _patterns;
        static List<PatternSet> _easyPatterns;
        static List<PatternSet> _extensionPatterns;
        /// <summary>
        /// Explore-block tables, looked up by bounding-box size in isExploreBlocked.
        /// </summary>
        static List<ExploreBlockSet> _exporePatterns;
        /// <summary>
        /// A cell can join a match only if the map allows linking there, holds an OBJECT-layer
        /// element, that element is unclaimed this turn, and it is a NORMAL element of the
        /// requested colour that is neither falling nor matching.
        /// </summary>
        private static bool CanElementBeLinked(ZEraseMap map, ZCoordinate coordinate, int color)
        {
            if (map.IsObjectCanLink(coordinate) == false)
            {
                return false;
            }

            var e = map.GetElement(coordinate, ZElementLayer.OBJECT, ZCellShape.CENTER);

            if (e == null)
            {
                return false;
            }

            // Elements already claimed by an earlier match in this turn cannot be shared by a
            // second match.
            if (e.IsCheckTurnMatch() == true)
            {
                return false;
            }

            if (e.group == ZElementGroup.NORMAL && e.color == color && e.GetCommonValue(ZEraseElement.CommonIntKey.FALLING) == 0 && e.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) == 0) { return true; }
            return false;
        }

        /// <summary>
        /// Returns null when the anchor is already claimed or any template cell fails
        /// CanElementBeLinked. On success, every element in the match is claimed for the current
        /// turn, so later calls in the same turn skip them.
        /// </summary>
        private static ZErasePattern MatchPattern(ZEraseMap map, ZEraseElement e, PatternSet p)
        {
            if (e.IsCheckTurnMatch() == true)
            {
                return null;
            }

            int color = e.color;
            ZCoordinate origin = e.coordinate;
            // Uses ZEraseElement.EqualityComparer so the same element reached twice counts once.
            HashSet<ZEraseElement> hashset = new HashSet<ZEraseElement>(ZEraseElement.EqualityComparer);
            hashset.Add(e);

            // Every offset must link; a single failure rejects the whole shape for this anchor.
            foreach (var co in p.template)
            {
                ZCoordinate cco = origin + co;
                ZEraseElement ce = map.GetElement(cco, ZElementLayer.OBJECT, ZCellShape.CENTER);
                if (CanElementBeLinked(map, cco, color))
                {
                    hashset.Add(ce);
                    continue;
                }

                return null;
            }

            // Growth is two-phase. First, every base cell is checked against each line-of-three
            // template, and the new cells of any full line are pushed. Then the stack is drained,
            // each popped cell is added, and its own lines are checked, until no new same-colour
            // cell is found.
            if (p.checkExtension == true)
            {
                Stack<ZEraseElement> ExtensionElement = new Stack<ZEraseElement>();
                // Cells in the set are not yet claimed, so CanElementBeLinked still accepts them;
                // cells claimed by earlier matches this turn are refused.
                foreach (var cej in hashset)
                {
                    foreach (var pat in _extensionPatterns)
                    {
                        bool match = true;
                        foreach (var co in pat.template)
                        {
                            ZCoordinate cco = cej.coordinate + co;
                            ZEraseElement ce = map.GetElement(cco, ZElementLayer.OBJECT, ZCellShape.CENTER);
                            if (CanElementBeLinked(map, cco, color))
                            {
                                continue;
                            }

                            match = false;
                        }

                        // For example, with a vertical five on column 0 and the same colour at
                        // (1,2) and (2,2), the template (1,0),(2,0) matches from (0,2), so (1,2)
                        // and (2,2) are pushed.
                        if (match == true)
                        {
                            foreach (var co in pat.template)
                            {
                                ZEraseElement ece = map.GetElement(cej.coordinate + co, ZElementLayer.OBJECT, ZCellShape.CENTER);
                                if (ExtensionElement.Contains(ece) == false && hashset.Contains(ece) == false)
                                {
                                    ExtensionElement.Push(ece);
                                }
                            }
                        }
                    }
                }
                // A popped cell joins the set before its neighbours are checked. Because the
                // Contains tests exclude anything already stacked or in the set, each cell is
                // pushed at most once and the loop ends.
                while (ExtensionElement.Count > 0)
                {
                    ZEraseElement cej = ExtensionElement.Pop();
                    hashset.Add(cej);

                    foreach (var pat in _extensionPatterns)
                    {
                        bool match = true;
                        foreach (var co in pat.template)
                        {
                            ZCoordinate cco = cej.coordinate + co;
                            ZEraseElement ce = map.GetElement(cco, ZElementLayer.OBJECT, ZCellShape.CENTER);
                            if (CanElementBeLinked(map, cco, color))
                            {
                                continue;
                            }
                            match = false;
                        }

                        if (match == true)
                        {
                            foreach (var co in pat.template)
                            {
                                ZEraseElement ece = map.GetElement(cej.coordinate + co, ZElementLayer.OBJECT, ZCellShape.CENTER);
                                if (ExtensionElement.Contains(ece) == false && hashset.Contains(ece) == false)
                                {
                                    ExtensionElement.Push(ece);
                                }
                            }
                        }
                    }
                }
            }

            // The result records the shape name that triggered the match, even if extension grew
            // it into a larger area.
            ZErasePattern ze = new ZErasePattern();
            ze.name = p.name;

            ze.elements = new ZCoordinate[hashset.Count];
            ZEraseElement[] elements = new ZEraseElement[hashset.Count];
            ZEraseElement center = null;

            {
                int i = 0;
                // The element order comes from the set's iteration order.
                foreach (var cej in hashset)
                {
                    cej.ApplyCheckTurnMatch();
                    elements[i] = cej;
                    ze.elements[i++] = cej.coordinate;

                    // A cell with OPERATED set becomes the center and overrides any earlier
                    // choice. Otherwise, the first cell with FALL_ENDED set is used.
                    if (cej.GetCommonValue(ZEraseElement.CommonIntKey.OPERATED) == 1)
                    {
                        center = cej;
                    }
                    else if (center == null && cej.GetCommonValue(ZEraseElement.CommonIntKey.FALL_ENDED) == 1)
                    {
                        center = cej;
                    }
                }

                // If no center was chosen, or the chosen one is not the top SAND-layer element of
                // its cell, the elements are shuffled and the last one in shuffled order that is
                // its cell's top SAND element is taken.
                if (center == null || map.GetCell(center.coordinate).GetTopElement(ZElementLayer.SAND) != center)
                {
                    ZEraseRandom.ArrayShuffle(elements);
                    foreach (var cej in elements)
                    {
                        if (map.GetCell(cej.coordinate).GetTopElement(ZElementLayer.SAND) == cej)
                        {
                            center = cej;
                        }
                    }
                }

                // Falls back to the anchor's coordinate only when no candidate was found at all.
                ze.center = center == null ? e.coordinate : center.coordinate;
            }

            return ze;
        }

        /// <summary>
        /// Returns every match found. It scans the whole map when eleBase is null, or otherwise
        /// only the groups grown from the given elements.
        /// </summary>
        public static List<ZErasePattern> FindErasePatterns(ZEraseMap map, ZEraseElement[] eleBase = null)
        {
            var candidate = FindLinkedElements(map, eleBase);

            List<ZErasePattern> patterns = new List<ZErasePattern>();
            foreach (var can in candidate)
            {
                // A fresh turn clears the visited marks left by grouping, so that MatchPattern can
                // claim cells again; claims then hold only within this group.
                IncreateTurn();
                foreach (var pat in _patterns)
                {
                    // Skips shapes with more cells than the group has. For example, a group of 4
                    // cannot hold a five-in-line, which needs 4 offsets + 1.
                    if (can.Count < pat.template.Length + 1)
                    {
                        continue;
                    }

                    // Every element of the group is tried as the anchor. Those claimed by an
                    // earlier match in this group return null straight away.
                    for (int i = 0; i < can.Count; i++)
                    {
                        ZEraseElement e = can[i];
                        ZErasePattern match = MatchPattern(map, e, pat);
                        if (match != null)
                        {
                            patterns.Add(match);
                        }
                    }
                }
            }

            return patterns;
        }
        /// <summary>
        /// Collects matches exactly as FindErasePatterns does, then keeps only one.
        /// </summary>
        public static ZErasePattern FindOneErasePattern(ZEraseMap map, ZEraseElement[] eleBase = null)
        {
            var candidate = FindLinkedElements(map, eleBase);

            List<ZErasePattern> patterns = new List<ZErasePattern>();
            foreach (var can in candidate)
            {
                IncreateTurn();
                foreach (var pat in _patterns)
                {
                    if (can.Count < pat.template.Length + 1)
                    {
                        continue;
                    }

                    for (int i = 0; i < can.Count; i++)
                    {
                        ZEraseElement e = can[i];
                        ZErasePattern match = MatchPattern(map, e, pat);
                        if (match != null)
                        {
                            patterns.Add(match);
                        }
                    }
                }
            }

            // Orders by the numeric value of PatternName, so the enum's smallest-valued shape
            // wins. List.Sort is not stable, so ties between equal names come out in no fixed
            // order.
            patterns.Sort((ZErasePattern A, ZErasePattern B) => {
                return (int)A.name - (int)B.name;
            });

            if (patterns.Count > 0)
            {
                return patterns[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the first easy pattern, in table order, that fits around the given cell, or
        /// null. Unlike MatchPattern, it ignores turn marks, falling and matching state, and link
        /// rules, and it sets no center.
        /// </summary>
        public static ZErasePattern FindEasyPattern(ZEraseMap map, ZCoordinate co)
        {
            ZEraseCell cell = map.GetCell(co);
            if (cell == null || cell.isFrozen == true)
            {
                return null;
            }

            ZEraseElement e = cell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);

            // Colours of 0 or below, and non-NORMAL elements, can never start an easy match.
            if (e == null || e.color <= 0 || e.group != ZElementGroup.NORMAL)
            {
                return null;
            }

            int ecolor = e.color;

            List<ZCoordinate> matched = new List<ZCoordinate>();
            // The matched list is reset for each template and always starts with the queried cell.
            // For example, with e at (3,3) and template (0,-1),(0,1), it holds (3,3),(3,2),(3,4).
            foreach (var pat in _easyPatterns)
            {
                bool match = true;
                matched.Clear();
                matched.Add(e.coordinate);
                foreach (var co2 in pat.template)
                {
                    ZCoordinate nco = e.coordinate + co2;
                    ZEraseCell necell = map.GetCell(nco);
                    // A missing or frozen neighbour fails the template. The loop continues through
                    // the remaining offsets, but match stays false.
                    if (necell == null || necell.isFrozen == true)
                    {
                        match = false;
                        continue;
                    }

                    ZEraseElement ne = necell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);

                    if (ne == null || ne.color != ecolor || ne.group != ZElementGroup.NORMAL)
                    {
                        match = false;
                        continue;
                    }

                    matched.Add(nco);
                }

                if (match == true)
                {
                    ZErasePattern ep = new ZErasePattern();
                    ep.name = pat.name;
                    ep.elements = matched.ToArray();
                    return ep;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts a new turn. If incrementing overflows to a negative value, the counter is reset
        /// to 0.
        /// </summary>
        private static void IncreateTurn()
        {
            _checkTurn = ++_checkTurn;
            if (_checkTurn < 0) { _checkTurn = 0; }
        }
        /// <summary>
        /// Starts one turn for the whole grouping pass, so each element joins at most one group.
        /// Groups of two or fewer are dropped.
        /// </summary>
        private static List<ZEraseElement>[] FindLinkedElements(ZEraseMap map, ZEraseElement[] eleBase = null)
        {
            IncreateTurn();

            List<List<ZEraseElement>> linked = new List<List<ZEraseElement>>();
            List<ZEraseElement> fl = null;
            if (eleBase != null)
            {
                foreach (var ele in eleBase)
                {
                    fl = FindLinkedElements(map, ele);
                    if (fl != null) { linked.Add(fl); }
                }
            }
            else
            {
                // Without eleBase, every cell in the width × height box is used as a possible
                // seed. Seeds already pulled into an earlier group are rejected by the turn check
                // in the single-seed overload.
                for (int i = 0; i < map.width; i++)
                {
                    for (int j = 0; j < map.height; j++)
                    {
                        fl = FindLinkedElements(map, map.GetElement(new ZCoordinate(i, j), ZElementLayer.OBJECT, ZCellShape.CENTER));
                        if (fl != null) { linked.Add(fl); }
                    }
                }
            }

            return linked.ToArray();
        }


        /// <summary>
        /// Grows a same-colour group from one seed. From each reached position, it walks outward in
        /// every direction of ZEraseDefine.ALL_DIRS for as long as consecutive cells qualify, and
        /// queues each new one to be explored too.
        /// </summary>
        private static List<ZEraseElement> FindLinkedElements(ZEraseMap map, ZEraseElement eleBase)
        {
            // The seed is not marked or added here. It joins the list only when a neighbour walks
            // back onto it, and only then are its link and NORMAL checks applied.
            if (eleBase == null
                || eleBase.GetCommonValue(ZEraseElement.CommonIntKey.PARTTEN_CHECK_TURN) == _checkTurn
                || eleBase.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0
                || eleBase.GetCommonValue(ZEraseElement.CommonIntKey.FALLING) != 0)
            {
                return null;
            }

            int troopType = eleBase.color;
            if (troopType <= 0) { return null; }

            List<ZEraseElement> linkedElement = new List<ZEraseElement>();
            Stack<ZCoordinate> LinkedStack = new Stack<ZCoordinate>();
            LinkedStack.Push(eleBase.coordinate);

            // At most 200 positions are popped per seed, which bounds the work on large boards.
            for (int N = 0; LinkedStack.Count > 0 && N < 200; N++)
            {
                ZCoordinate curLocation = LinkedStack.Pop();

                foreach (var dir in ZEraseDefine.ALL_DIRS)
                {
                    ZCoordinate nextPos = curLocation + dir;
                    ZEraseElement nextElement = null;
                    // The walk stops at the first cell that fails any test or leaves the map box,
                    // so only unbroken straight runs extend the group.
                    while (nextPos.IsInBox(map.width, map.height))
                    {
                        nextElement = map.GetElement(nextPos, ZElementLayer.OBJECT, ZCellShape.CENTER);

                        if (map.IsObjectCanLink(nextPos)
                           && nextElement != null
                           && nextElement.color == troopType
                            && nextElement.group == ZElementGroup.NORMAL
                            && nextElement.GetCommonValue(ZEraseElement.CommonIntKey.PARTTEN_CHECK_TURN) != _checkTurn
                            && nextElement.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) == 0
                            && nextElement.GetCommonValue(ZEraseElement.CommonIntKey.FALLING) == 0
                            )
                        {
                            // Marking before pushing stops the same element from being added
                            // twice, whether in this walk or from another direction.
                            nextElement.SetCommonValue(ZEraseElement.CommonIntKey.PARTTEN_CHECK_TURN, _checkTurn);
                            linkedElement.Add(nextElement);

                            LinkedStack.Push(nextPos);

                            nextPos += dir;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            // A group needs at least three members; smaller ones return null, and their elements
            // stay marked for this turn.
            if (linkedElement.Count <= 2)
            {
                return null;
            }

            return linkedElement;
        }

        /// <summary>
        /// Reports whether explore-block cells stand between center and checkPoint. A blocked
        /// checkPoint does not count as blocking itself on a straight line, and identical points
        /// are never blocked.
        /// </summary>
        public static bool isExploreBlocked(ZCoordinate center, ZCoordinate checkPoint, ZEraseMap map)
        {
            if (center == checkPoint)
            {
                return false;
            }

            int totdx = checkPoint.x - center.x;
            int totdy = checkPoint.y - center.y;

            // Straight-line case: it steps from center toward checkPoint one cell at a time, for
            // |dx|+|dy| steps, and ends on checkPoint.
            if (totdx == 0 || totdy == 0)
            {
                int dcount = System.Math.Abs(totdx) + System.Math.Abs(totdy);

                ZDirection d = ZDirection.NONE;
                if (totdx > 0)
                {
                    d = ZDirection.RIGHT;
                }
                else if (totdx < 0)
                {
                    d = ZDirection.LEFT;
                }
                else if (totdy > 0)
                {
                    d = ZDirection.TOP;
                }
                else
                {
                    d = ZDirection.BOTTOM;
                }

                for (int i = 0; i < dcount; i++)
                {
                    // ZCoordinate.zero + d gives the unit step, which is scaled by the step count.
                    ZCoordinate dst = (ZCoordinate.zero + d) * (i + 1);
                    ZCoordinate final = center + dst;

                    ZEraseCell cell = map.GetCell(final);
                    if (cell != null && cell.exploreBlock == true)
                    {
                        // For example, with center (2,2) and checkPoint (2,5), the cells visited
                        // are (2,3),(2,4),(2,5). A block at (2,4) returns true, while a block only
                        // at (2,5) returns false.
                        return checkPoint != final;
                    }
                }
                return false;
            }

            // Diagonal case: offsets are reduced to absolute values so that one table serves all
            // four quadrants. The template cells are mirrored back with the saved signs.
            bool forceMinusX = totdx < 0;
            if (forceMinusX) { totdx *= -1; }
            bool forceMinusY = totdy < 0;
            if (forceMinusY) { totdy *= -1; }

            ExploreBlockSet pattern = null;

            // Finds the table entry for this bounding box. For distances with no entry, such as
            // |dx| = |dy| = 3, pattern stays null and the result is false.
            foreach (var pat in _exporePatterns)
            {
                if (pat.x == totdx + 1 && pat.y == totdy + 1)
                {
                    pattern = pat;
                }
            }

            if (pattern != null)
            {
                // Returns true as soon as any row has all its non-zero cells blocked. For example,
                // from (0,0) to (1,1), the single row needs both (0,1) and (1,0) blocked. From
                // (0,0) to (-1,2), either (0,1) or the mirrored (-1,1) blocks alone.
                for (int i = 0; i < pattern.template.GetLength(0); i++)
                {
                    bool blocked = true;
                    for (int j = 0; j < pattern.template.GetLength(1); j++)
                    {
                        ZCoordinate dst = pattern.template[i, j];
                        if (dst != ZCoordinate.zero)
                        {
                            if (forceMinusX)
                            {
                                dst.x = dst.x * -1;
                            }
                            if (forceMinusY)
                            {
                                dst.y = dst.y * -1;
                            }
                            ZCoordinate final = center + dst;
                            ZEraseCell cell = map.GetCell(final);
                            // A cell outside the map counts as open and clears the row.
                            if (cell == null || cell.exploreBlock == false)
                            {
                                blocked = false; break;
                            }
                        }
                    }
                    if (blocked == true)
                    {
                        return blocked;
                    }
                }
            }

            return false;
        }
    }
}
