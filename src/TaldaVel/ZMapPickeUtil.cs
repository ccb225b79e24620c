/*
 * Static helpers for a grid match-and-erase board that turn a ZEraseMap into lists of coordinates:
 * the cells hit by bomb, line, cross, square and full-screen patterns, the cells jam spreads to,
 * the targets an auto-aimed spade item picks from unfinished level goals, and random spawn spots
 * for collections, gift boxes and ice. Every method reads the map through GetCell, GetElement,
 * IsInside and the weight lookups and returns coordinates or elements; none of them writes to
 * cells. The jam line scans share one rule: a flag that switches on at a jammed cell that can take
 * jam, and off at a cell that cannot. JamThreeLine relies on JamThreeLineH and JamThreeLineV
 * changing the hasJam array in place from one column or row to the next. The random picks go
 * through ZEraseRandom, and GetThreeLineEdges reads its overshoot from ZEraseConfig.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// Holds no instance state; the only shared data are the two public static offset arrays, which
    /// are not readonly, so any change to them alters every later Bomb or GenIce result.
    /// </summary>
    public static class ZMapPickeUtil
    {
        /// <summary>
        /// Thirteen offsets that form a diamond of Manhattan radius 2: the centre, the four
        /// neighbours at distance 1, the four straight cells at distance 2 and the four diagonals.
        /// Bomb adds each offset to the blast centre.
        /// </summary>
        static public ZCoordinate[] BOMB_OFFSETS = new ZCoordinate[13]{
            new ZCoordinate(0,0),

            new ZCoordinate(0,1),
            new ZCoordinate(0,-1),
            new ZCoordinate(1,0),
            new ZCoordinate(-1,0),

            new ZCoordinate(0,2),
            new ZCoordinate(0,-2),
            new ZCoordinate(2,0),
            new ZCoordinate(-2,0),

            new ZCoordinate(1,1),
            new ZCoordinate(1,-1),
            new ZCoordinate(-1,1),
            new ZCoordinate(-1,-1)
        };

        /// <summary>
        /// Twelve offsets that ring the 2x2 block spanning (0,0) to (1,1): every cell with x and y
        /// in -1..2 except the four inner ones. GenIce adds them to an iceberg's element coordinate
        /// to list the cells it may freeze.
        /// </summary>
        static public ZCoordinate[] ICEBREG_OFFSETS = new ZCoordinate[12]{
            new ZCoordinate(-1,-1),new ZCoordinate(-1,0),new ZCoordinate(-1,1),new ZCoordinate(-1,2),
            new ZCoordinate(0,-1),new ZCoordinate(0,2),
            new ZCoordinate(1,-1),new ZCoordinate(1,2),
            new ZCoordinate(2,-1),new ZCoordinate(2,0),new ZCoordinate(2,1),new ZCoordinate(2,2),
        };

        /// <summary>
        /// Returns at most cellNum spade targets. First it gathers goal-driven candidates for each
        /// unfinished level goal and ranks them: non-special before special, then higher
        /// auto-select weight first. If those run short, it fills the rest with obstacles and then
        /// with normal or special objects, each group ranked by weight. Any cell with auto-select
        /// weight of 0 or less is never picked. The result can be shorter than cellNum, or empty,
        /// when the board offers too few cells.
        /// </summary>
        public static  List<ItemSpadeTarget> GetCellsAffectedByItemSpade(ZEraseRuntimeData runtime,ZEraseMap eraseMap,int cellNum,ZEraseFlow bundle=null, HashSet<ZCoordinate> ignore = null,bool hasJam = false)
        {
            List<ItemSpadeTarget> cells = new List<ItemSpadeTarget>();
            // Later steps call Contains on ignore without checking for null, so a missing set is
            // replaced with an empty one.
            if (ignore == null) {
                ignore = new HashSet<ZCoordinate>();
            }
            // Cells already held in bundle.spadeTarget go into ignore, so the candidate filter and
            // the fallback scan both pass over them. When the caller supplied ignore, those
            // entries stay in the caller's set after the call.
            if (bundle != null && bundle.spadeTarget != null && bundle.spadeTarget.Count > 0) {
                ignore.AddRange(bundle.spadeTarget);
            }

            // Only goals that are not finished produce candidates. When every goal is done, the
            // goal phase finds nothing and the fallback fills the whole quota.
            ZLevelTargetData[] goals = runtime.goal.targets;
            List<ZLevelTargetData> targets = new List<ZLevelTargetData>();
            foreach (var item in goals)
            {
                if (!item.isFinished())
                {
                    targets.Add(item);
                }
            }

            // Holds the goal candidates from every goal, so a cell found for one goal is not added
            // again for a later goal.
            List<ItemSpadeTarget> affectedCells = new List<ItemSpadeTarget>();

            // Linear search by coordinate over a target list. It is reused against affectedCells
            // during gathering and against cells during the fallback.
            var included = new Func<ZCoordinate,List<ItemSpadeTarget>, bool>((ZCoordinate c,List<ItemSpadeTarget> ts) =>
            {
                bool ret = false;
                foreach (var item in ts)
                {
                    if (item.co == c)
                    {
                        ret = true;
                        break;
                    }
                }
                return ret;
            });
            // A candidate must exist, must not be blocked, must not be in ignore, and must not
            // already be a candidate. This keeps affectedCells free of duplicates within one goal
            // and across goals.
            var condition = new Func<ZEraseCell, bool>((ZEraseCell c) =>
            {
                return c != null && !c.IsBlocked && !ignore.Contains(c.coordinate) && !included(c.coordinate, affectedCells);
            });

            foreach (var target in targets)
            {
                ZEraseElement markEle=null;
                // For collection goals each column is scanned from its highest y down. A
                // collection element marks the normal or obstacle cells below it, in falling y,
                // down to the first barrier. A collection generator counts as a candidate itself.
                if (target.target == ZLvTarget.COLLECTION)
                {
                    for (int x = 0; x < eraseMap.width;++x)
                    {
                        for (int y = eraseMap.height -1; y > -1; --y)
                        {
                            int weight = eraseMap.GetAutoSelectWeight(x,y);
                            if (weight <= 0)
                            {
                                continue;
                            }
                            ZEraseCell cell = eraseMap.GetCell(x,y);
                            if (cell != null && HasElementOfTarget(eraseMap,new ZCoordinate(x,y),target.target,out markEle))
                            {
                                // Only the first collection found in a column is handled: after
                                // its downward walk, the break at the end of this branch leaves
                                // the y loop for that column.
                                if (markEle.group == ZElementGroup.COLLECTION)
                                {
                                    //找到一个collect后普通要标记被砸下来的格子
                                    for (int cy = y - 1; cy > -1;--cy)
                                    {
                                        // A cell that fails condition but is not a barrier, for
                                        // example one already chosen or ignored, is stepped over,
                                        // and the walk goes on to lower y.
                                        ZEraseCell downC = eraseMap.GetCell(x,cy);
                                        if (condition(downC))
                                        {
                                            ZEraseElement es = downC.GetTopElement();
                                            if (es != null)
                                            {
                                                if (es.group == ZElementGroup.NORMAL || ZEraseDefine.IsObstacleElement(es.group))
                                                {
                                                    affectedCells.Add(new ItemSpadeTarget(target.target, downC.coordinate));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A missing cell ends the walk unless the map reports
                                            // it as an air cell; air gaps are crossed. A blocked
                                            // cell always ends the walk.
                                            if(downC == null)
                                            {
                                                if (!eraseMap.IsAirCell(new ZCoordinate(x, cy)))
                                                {
                                                    break;
                                                }
                                            }
                                            else if (downC.IsBlocked)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                                else if (markEle.group == ZElementGroup.COLLECTION_GEN)
                                {
                                    // The y loop keeps going after a generator, so one column can
                                    // add several generators and still handle a collection below
                                    // them.
                                    if (condition(cell))
                                    {
                                        affectedCells.Add(new ItemSpadeTarget(target.target, cell.coordinate));
                                    }
                                }
                            }
                        }
                    }
                }
                else if(target.target == ZLvTarget.JAM)
                {
                    // For jam goals with hasJam set, any free cell that has no jam yet but can
                    // hold one is a candidate. Otherwise, and also for cells that fail that test,
                    // a cell qualifies when its OBJECT layer holds a jam-goal element, which
                    // includes jam bags.
                    for (int x = 0; x < eraseMap.width; ++x)
                    {
                        for (int y = 0; y < eraseMap.height; ++y)
                        {
                            int weight = eraseMap.GetAutoSelectWeight(x, y);
                            if (weight <= 0)
                            {
                                continue;
                            }
                            ZEraseCell cell = eraseMap.GetCell(x, y);
                            if (cell != null)
                            {
                                if (hasJam && condition(cell) && !cell.hasJam && cell.canGenJam)
                                {
                                    affectedCells.Add(new ItemSpadeTarget(target.target, cell.coordinate));
                                }
                                else if (HasElementOfTarget(eraseMap, new ZCoordinate(x, y), target.target, out markEle))
                                {
                                    if (condition(cell))
                                    {
                                        affectedCells.Add(new ItemSpadeTarget(target.target, cell.coordinate));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For every other goal a cell qualifies when its goal layer holds a matching
                    // element. A WOOD layer element disqualifies it, except for SAND goals.
                    for (int x = 0; x < eraseMap.width; ++x)
                    {
                        for (int y = 0; y < eraseMap.height; ++y)
                        {
                            int weight = eraseMap.GetAutoSelectWeight(x, y);
                            if (weight <= 0)
                            {
                                continue;
                            }
                            ZEraseCell cell = eraseMap.GetCell(x,y);
                            if (cell != null && !cell.IsBlocked && HasElementOfTarget(eraseMap, new ZCoordinate(x, y), target.target, out markEle))
                            {
                                ZEraseElement woodEle = cell.Get(ZElementLayer.WOOD);
                                bool targetCondition = (woodEle == null || target.target == ZLvTarget.SAND);
                                if (targetCondition && condition(cell))
                                {
                                    affectedCells.Add(new ItemSpadeTarget(target.target, cell.coordinate));
                                }
                            }
                        }
                    }
                }
            }
            // Ranking: a special OBJECT element always sorts after a non-special one, and ties go
            // by auto-select weight, highest first. Example: A is normal with weight 5 and B is
            // special with weight 9, so A sorts first.
            affectedCells.Sort(new Comparison<ItemSpadeTarget>((ItemSpadeTarget A, ItemSpadeTarget B) =>
            {
                int aWeight = eraseMap.GetAutoSelectWeight(A.co.x, A.co.y);
                int bWeight = eraseMap.GetAutoSelectWeight(B.co.x, B.co.y);
                var aele = eraseMap.GetElementOrEmpty(A.co, ZElementLayer.OBJECT, ZCellShape.CENTER);
                var bele = eraseMap.GetElementOrEmpty(B.co, ZElementLayer.OBJECT, ZCellShape.CENTER);
                bool aSp = ZEraseDefine.IsSpecialElement(aele.group);
                bool bSp = ZEraseDefine.IsSpecialElement(bele.group);
                if (aSp && !bSp)
                {
                    return 1;
                }
                if (!aSp && bSp)
                {
                    return -1;
                }
                return bWeight - aWeight;
            }));
            // Takes the top affectCount entries. The backward loop adds them in reverse rank, so
            // for sorted [p,q,r,s] and cellNum 3, cells becomes [r,q,p]. Removing from the end
            // keeps the lower indices valid.
            int affectCount = Mathf.Min(affectedCells.Count, cellNum);
            for (int i = affectCount - 1; i >= 0; i--)
            {
                cells.Add(affectedCells[i]);
                affectedCells.RemoveAt(i);
            }
            // The fallback runs only when every goal candidate was already moved into cells. That
            // means affectedCells is empty here, and checking against cells alone is enough to
            // avoid duplicates.
            if (affectCount < cellNum)
            {
                List<ItemSpadeTarget> specials = new List<ItemSpadeTarget>();
                List<ItemSpadeTarget> obstalces = new List<ItemSpadeTarget>();
                for (int x = 0; x < eraseMap.width; ++x)
                {
                    for (int y = 0; y < eraseMap.height; ++y)
                    {
                        int weight = eraseMap.GetAutoSelectWeight(x, y);
                        if (weight <= 0)
                        {
                            continue;
                        }
                        ZCoordinate cell = new ZCoordinate(x, y);
                        if (ignore.Contains(cell))
                        {
                            continue;
                        }
                        if (included(cell, cells))
                        {
                            continue;
                        }
                        ZEraseCell c = eraseMap.GetCell(cell);
                        if (c == null || c.IsBlocked)
                        {
                            continue;
                        }
                        ZEraseElement es = c.GetTopElement(ZElementLayer.OBJECT);
                        // An OBJECT top element with a nonzero MATCHING value excludes the cell,
                        // as does having no OBJECT element at all.
                        if (es == null || es.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0)
                        {
                            continue;
                        }
                        // Normal and special objects share the lower-priority list. Obstacles are
                        // spent first. Fallback targets carry ZLvTarget.NULL because no goal chose
                        // them.
                        if (es.group == ZElementGroup.NORMAL || ZEraseDefine.IsSpecialElement(es.group))
                        {
                            specials.Add(new ItemSpadeTarget(ZLvTarget.NULL, cell));
                        }
                        else if (ZEraseDefine.IsObstacleElement(es.group))
                        {
                            obstalces.Add(new ItemSpadeTarget(ZLvTarget.NULL, cell));
                        }
                    }
                }
                // Obstacles are taken in order of weight, highest first, until the quota is met.
                // Example: cellNum 4 with 1 goal cell and 5 obstacles takes the 3 heaviest
                // obstacles, and the specials list is not touched.
                if (obstalces.Count > 0)
                {
                    obstalces.Sort(new Comparison<ItemSpadeTarget>((ItemSpadeTarget A, ItemSpadeTarget B) =>
                    {
                        int aWeight = eraseMap.GetAutoSelectWeight(A.co.x, A.co.y);
                        int bWeight = eraseMap.GetAutoSelectWeight(B.co.x, B.co.y);
                        return bWeight - aWeight;
                    }));
                    for (int i = 0; i < obstalces.Count; ++i)
                    {
                        if (affectCount >= cellNum)
                        {
                            break;
                        }
                        cells.Add(obstalces[i]);
                        ++affectCount;
                    }
                }
                // Normal and special objects are used only if the obstacles did not fill the
                // quota. They are also ordered by weight, highest first.
                if (affectCount < cellNum && specials.Count > 0)
                {
                    specials.Sort(new Comparison<ItemSpadeTarget>((ItemSpadeTarget A, ItemSpadeTarget B) =>
                    {
                        int aWeight = eraseMap.GetAutoSelectWeight(A.co.x, A.co.y);
                        int bWeight = eraseMap.GetAutoSelectWeight(B.co.x, B.co.y);
                        return bWeight - aWeight;
                    }));
                    for (int i = 0; i < specials.Count; ++i)
                    {
                        if (affectCount >= cellNum)
                        {
                            break;
                        }
                        cells.Add(specials[i]);
                        ++affectCount;
                    }
                }
            }
            // Order is goal candidates in reverse rank, then obstacles, then other objects.
            return cells;
        }

        /// <summary>
        /// Tests whether the element at co on the layer that goal t uses counts toward t, and hands
        /// that element back through e. e can be null, or it can be non-null while the method
        /// returns false, so callers read it only after a true result.
        /// </summary>
        static public bool HasElementOfTarget(ZEraseMap eraseMap, ZCoordinate co, ZLvTarget t, out ZEraseElement e)
        {
            // Jam goals read the OBJECT layer whatever GetTargetLayer returns, because jam bags,
            // which count toward jam, sit there.
            ZElementLayer layer = ZTargetHelper.GetTargetLayer(t);
            if (t == ZLvTarget.JAM)
            {
                layer = ZElementLayer.OBJECT;
            }
            e = eraseMap.GetElement(co, layer);
            if (e != null)
            {
                // An element with a nonzero MATCHING value never counts, even when it matches the
                // goal.
                if (e.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0)
                {
                    return false;
                }
                // Besides a direct name-to-goal match, four group aliases also count: DISH for
                // PLANT, RAINBOW_CAKE for TOWEL, COLLECTION_GEN for COLLECTION and JAM_BAG for
                // JAM.
                if (ZTargetHelper.GetTarget(e.name) == t)
                {
                    return true;
                }
                else if (t == ZLvTarget.PLANT && e.group == ZElementGroup.DISH)
                {
                    return true;
                }
                else if (t == ZLvTarget.TOWEL && e.group == ZElementGroup.RAINBOW_CAKE)
                {
                    return true;
                }
                else if (t == ZLvTarget.COLLECTION && e.group == ZElementGroup.COLLECTION_GEN)
                {
                    return true;
                }
                else if (t == ZLvTarget.JAM && e.group == ZElementGroup.JAM_BAG)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Sorts elements by ascending id. EneryBobm uses it to take the lowest-id full bomb.
        /// </summary>
        static Comparison<ZEraseElement> elementComparison = new Comparison<ZEraseElement>((ZEraseElement A, ZEraseElement B) =>
                                                 {
                                                     return A.id - B.id;
                                                 });

        //方向矢量
        static public List<ZCoordinate> SameLineWithDirection(ZEraseMap map, ZCoordinate c, ZDirection dir)
        {
            // Walks from c, which is excluded, one dir step at a time. Map cells are added, and a
            // cell with exploreBlock is added and then ends the walk. A position inside the
            // width×height box but not on the map adds ZCoordinate.invalid as a placeholder, and
            // the walk goes on. Leaving the box adds one last invalid and stops, so a walk that
            // meets no block always ends with invalid.
            List<ZCoordinate> result = new List<ZCoordinate>();
            while (true)
            {
                c = c + dir;
                if (map.IsInside(c))
                {
                    result.Add(c);
                    ZEraseCell cell = map.GetCell(c);
                    if (cell != null && cell.exploreBlock)
                    {
                        break;
                    }
                }
                else
                {
                    if (c.IsInBox(map.width, map.height))
                    {
                        result.Add(ZCoordinate.invalid);
                    }
                    else
                    {
                        result.Add(ZCoordinate.invalid);
                        break;
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// True when any cell in row c.y, c's own cell included, both has jam and can hold jam.
        /// Missing cells are skipped.
        /// </summary>
        static public bool SameLineHHasJam(ZEraseMap map, ZCoordinate c)
        {
            for (int i = 0; i < map.width; ++i)
            {
                ZEraseCell cell = map.GetCell(new ZCoordinate(i,c.y));
                if (cell != null && cell.hasJam && cell.canGenJam)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Column version of SameLineHHasJam: scans every y in column c.x, including c itself.
        /// </summary>
        static public bool SameLineVHasJam(ZEraseMap map, ZCoordinate c)
        {
            for (int i = 0; i < map.height; ++i)
            {
                ZEraseCell cell = map.GetCell(new ZCoordinate(c.x,i));
                if (cell != null && cell.hasJam && cell.canGenJam)
                {
                    return true;
                }
            }
            return false;
        }

        //bomb
        static public List<ZCoordinate> Bomb(ZEraseMap map, ZCoordinate co,bool ignoreCenter = true)
        {
            // Applies the 13 BOMB_OFFSETS to co and keeps positions on the map that
            // ZPatternUtil.isExploreBlocked does not cut off from co. That gives at most 12
            // coordinates with ignoreCenter, or 13 without.
            List<ZCoordinate> result = new List<ZCoordinate>();
            foreach (ZCoordinate offset in BOMB_OFFSETS)
            {
                ZCoordinate c = co + offset;
                if (map.IsInside(c) && !ZPatternUtil.isExploreBlocked(co, c, map))
                {
                    if (ignoreCenter)
                    {
                        if(c != co)
                        {
                            result.Add(c);
                        }
                    }
                    else
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        static public List<ZCoordinate> SuperBomb(ZEraseMap map, ZCoordinate co)
        {
            // Diamond of Manhattan radius 4 around co, giving 41 positions before filtering. The
            // centre is added first without any check, and every other position must be on the map
            // and not explore-blocked from co.
            List<ZCoordinate> result = new List<ZCoordinate>();
            result.Add(co);
            int range = 4;
            for (int y = -range; y < range + 1; y++)
            {
                // Half-width of row y is 4 − |y|: 4 at y=0 (9 cells), 3 at |y|=1, down to 0 at
                // |y|=4, which gives just the column cell.
                int rangeX = Math.Abs(Math.Abs(y) - range);
                for (int x = -rangeX; x < rangeX + 1; x++)
                {
                    ZCoordinate c = new ZCoordinate(co.x + x, co.y + y);
                    if (c != co && map.IsInside(c) && !ZPatternUtil.isExploreBlocked(co, c, map))
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        static public List<ZCoordinate> JamSuperBomb(List<ZCoordinate> cos, ZEraseMap map, ZCoordinate co)
        {
            // Passes cos back unchanged only when the cell at co has jam and can hold jam, and
            // otherwise returns null. A cell must exist at co.
            var cell = map.GetCell(co);
            bool canJamBoom = cell.canGenJam && cell.hasJam;
            if (canJamBoom)
            {
                return cos;
            }
            else
            {
                return null;
            }
        }

        //same color
        static public List<ZCoordinate> SameColor(ZEraseMap map,int color)
        {
            // Collects visible NORMAL centre objects of the given color whose MATCHING value is 0,
            // in column-major order. The element's own coordinate is the one stored, and cells
            // with hideObject set are left out.
            List<ZCoordinate> colorTargets = new List<ZCoordinate>();
            for (int i = 0; i < map.width; ++i)
            {
                for (int j = 0; j < map.height; ++j)
                {
                    ZCoordinate tar = new ZCoordinate(i, j);
                    ZEraseCell tarCell = map.GetCell(tar);
                    if(tarCell == null)
                    {
                        continue;
                    }
                    ZEraseElement ele = tarCell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);
                    if (ele == null || ele.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0 || ele.group!=ZElementGroup.NORMAL || ele.color != color)
                    {
                        continue;
                    }
                    if (!tarCell.hideObject) 
                    {
                        colorTargets.Add(ele.coordinate);
                    }
                }
            }
            return colorTargets;
        }

        static public List<ZCoordinate> MaxColor(ZEraseMap map)
        {
            // One bucket per color, indexed color−1, so NORMAL element colors must lie in 1..6.
            List<ZCoordinate>[] colorTargets = new List<ZCoordinate>[6];
            for (int i = 0; i < colorTargets.Length; ++i)
            {
                colorTargets[i] = new List<ZCoordinate>();
            }
            for (int i = 0; i < map.width; ++i)
            {
                for (int j = 0; j < map.height; ++j)
                {
                    ZCoordinate tar = new ZCoordinate(i, j);
                    ZEraseCell tarCell = map.GetCell(tar);
                    if (tarCell == null)
                    {
                        continue;
                    }
                    ZEraseElement ele = tarCell.Get(ZElementLayer.OBJECT, ZCellShape.CENTER);
                    if (ele == null || ele.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) != 0 || ele.group != ZElementGroup.NORMAL)
                    {
                        continue;
                    }
                    if (!tarCell.hideObject)
                    {
                        colorTargets[ele.color-1].Add(ele.coordinate);
                    }
                }
            }
            // Strict greater-than keeps the lowest color on ties. With no eligible elements the
            // empty color-1 list is returned.
            int maxIndex =0;
            for (int i = 0; i < colorTargets.Length; ++i)
            {
                if(colorTargets[i].Count > colorTargets[maxIndex].Count)
                {
                    maxIndex = i;
                }
            }
            return colorTargets[maxIndex];
        }

        // special pattern
        static public List<ZCoordinate> LineCross(ZEraseMap map,ZCoordinate c,ZCoordinate ignore)
        {
            // Four arms run outward from c, which is excluded. A position equal to ignore is
            // passed over with no add and no edge or block test. Map cells are added, a cell with
            // exploreBlock ends its arm after being added, off-map positions inside the box are
            // skipped silently, and leaving the box ends the arm.
            List<ZCoordinate> result = new List<ZCoordinate>();
            ZDirection[] dirs = { ZDirection.TOP, ZDirection.BOTTOM, ZDirection.LEFT, ZDirection.RIGHT };
            foreach (var dir in dirs)
            {
                ZCoordinate c1 = c + dir;
                while (true)
                {
                    if(c1 != ignore)
                    {
                        if (map.IsInside(c1))
                        {
                            result.Add(c1);
                            ZEraseCell cell = map.GetCell(c1);
                            if (cell != null && cell.exploreBlock)
                            {
                                break;
                            }
                        }
                        else if (!c1.IsInBox(map.width, map.height))
                        {
                            break;
                        }
                    }
                    c1 = c1 + dir;
                }
            }
            return result;
        }
        // jam pattern 横竖线都消除
        static public List<ZCoordinate> JamLineCross(ZEraseMap map, ZCoordinate co)
        {
            // Horizontal jam spread followed by vertical. Neither part includes co, and JamH's
            // list is extended in place.
            List<ZCoordinate> cos = JamH(map, co);
            cos.AddRange(JamV(map, co));
            return cos;
        }
        // jam pattern 横线
        static public List<ZCoordinate> JamH(ZEraseMap map, ZCoordinate co)
        {
            // Spreads jam along row co.y, first toward higher x and then toward lower x. A flag
            // starts on when co has jam and can hold it. While the flag is on, missing cells and
            // cells that can hold jam are added, and a cell that cannot hold jam turns the flag
            // off. While the flag is off, a jammed cell that can hold jam turns it back on without
            // being added. A cell must exist at co.
            ZEraseCell cell = map.GetCell(co);
            List<ZCoordinate> cos = new List<ZCoordinate>();
            int i = 0;
            bool canJamBoom = cell.canGenJam && cell.hasJam;
            ZCoordinate tmpCo = ZCoordinate.zero;
            for (i = co.x + 1; i < map.width; i++)
            {
                tmpCo = new ZCoordinate(i,co.y);
                cell = map.GetCell(tmpCo);
                // Example: x=2 is co and jammed, x=4 cannot hold jam and x=5 is jammed. The rising
                // pass adds 3, turns off at 4, turns on at 5 and finds nothing beyond. The falling
                // pass adds 1 and 0, giving [3,1,0].
                if (canJamBoom)
                {
                    if (cell == null || cell.canGenJam)
                    {
                        cos.Add(tmpCo);
                    }
                    else
                    {
                        canJamBoom = false;
                    }
                }
                else
                {
                    if (cell != null && cell.canGenJam && cell.hasJam)
                    {
                        canJamBoom = true;
                    }
                }
            }
            // The flag is reset from co so that the first pass's final state does not carry into
            // the opposite direction.
            cell = map.GetCell(co);
            canJamBoom = cell.canGenJam && cell.hasJam;
            for (i = co.x - 1; i >= 0; i--)
            {
                tmpCo = new ZCoordinate(i, co.y);
                cell = map.GetCell(tmpCo);
                if (canJamBoom)
                {
                    if (cell == null || cell.canGenJam)
                    {
                        cos.Add(tmpCo);
                    }
                    else
                    {
                        canJamBoom = false;
                    }
                }
                else
                {
                    if (cell != null && cell.canGenJam && cell.hasJam)
                    {
                        canJamBoom = true;
                    }
                }
            }
            return cos;
        }

        //jam pattern 竖线
        static public List<ZCoordinate> JamV(ZEraseMap map, ZCoordinate co)
        {
            // Column counterpart of JamH: the same flag rules along x = co.x, first toward higher
            // y and then toward lower y.
            ZEraseCell cell = map.GetCell(co);
            List<ZCoordinate> cos = new List<ZCoordinate>();
            int i = 0;
            bool canJamBoom = cell.canGenJam && cell.hasJam;
            ZCoordinate tmpCo = ZCoordinate.zero;
            for (i = co.y + 1; i < map.height; i++)
            {
                tmpCo = new ZCoordinate(co.x, i);
                cell = map.GetCell(tmpCo);
                if (canJamBoom)
                {
                    if (cell == null || cell.canGenJam)
                    {
                        cos.Add(tmpCo);
                    }else
                    {
                        canJamBoom = false;
                    }
                }else
                {
                    if (cell != null && cell.canGenJam && cell.hasJam)
                    {
                        canJamBoom = true;
                    }
                }
            }
            // Reset from co before the downward pass, for the same reason as in JamH.
            cell = map.GetCell(co);
            canJamBoom = cell.canGenJam && cell.hasJam;
            for (i = co.y - 1; i >= 0; i--)
            {
                tmpCo = new ZCoordinate(co.x, i);
                cell = map.GetCell(tmpCo);
                if (canJamBoom)
                {
                    if (cell == null || cell.canGenJam)
                    {
                        cos.Add(tmpCo);
                    }
                    else
                    {
                        canJamBoom = false;
                    }
                }
                else
                {
                    if (cell != null && cell.canGenJam && cell.hasJam)
                    {
                        canJamBoom = true;
                    }
                }
            }
            return cos;
        }

        //jam pattern 炸弹
        static public List<ZCoordinate> JamBomb(ZEraseMap map, ZCoordinate co)
        {
            // Gives the Bomb area around co without its centre, but only when co's cell has jam
            // and can hold it; otherwise returns null.
            ZEraseCell cell = map.GetCell(co);
            bool canJamBoom = cell.canGenJam && cell.hasJam;
            if (canJamBoom)
            {
                return Bomb(map,co);
            }
            else
            {
                return null;
            }
        }

        static public List<ZCoordinate> ThreeLine(ZEraseMap map, ZCoordinate center)
        {
            // Three rows through center.y−1..center.y+1 and three columns through
            // center.x−1..center.x+1. Horizontal arms add only cells more than one column from the
            // centre, so the 3x3 core comes only from the vertical arms and no cell is added
            // twice.
            List<ZCoordinate> result = new List<ZCoordinate>();
            for (int i = 0; i < 3; ++i)
            {
                ZDirection[] dir1 = { ZDirection.LEFT, ZDirection.RIGHT };
                for (int j = 0; j < dir1.Length; ++j)
                {
                    // Each horizontal arm starts one step from the centre column. A blocking cell
                    // at that first step is not added but still ends the arm.
                    ZCoordinate tmp = new ZCoordinate(center.x, center.y - 1 + i);
                    tmp = tmp + dir1[j];
                    while (true)
                    {
                        if (map.IsInside(tmp))
                        {
                            // Past the core, the arm adds map cells, skips off-map gaps inside the
                            // box, stops after a blocking cell and stops on leaving the box.
                            if (Math.Abs(tmp.x - center.x) > 1)
                            {
                                result.Add(tmp);
                            }

                            ZEraseCell cell = map.GetCell(tmp);
                            if (cell != null && cell.exploreBlock)
                            {
                                break;
                            }
                        }
                        else if (!tmp.IsInBox(map.width,map.height))
                        {
                            break;
                        }
                        tmp = tmp + dir1[j];
                    }
                }
                ZDirection[] dir2 = { ZDirection.TOP, ZDirection.BOTTOM };
                for (int j = 0; j < dir2.Length; ++j)
                {
                    // The TOP arm starts on center.y itself and the BOTTOM arm one step away, so
                    // the centre row is covered exactly once.
                    ZCoordinate tmp = new ZCoordinate(center.x - 1 + i, center.y);
                    if (dir2[j] == ZDirection.BOTTOM)
                    {
                        tmp = tmp + dir2[j];
                    }
                    while (true)
                    {
                        if (map.IsInside(tmp))
                        {
                            result.Add(tmp);
                            ZEraseCell cell = map.GetCell(tmp);
                            // Blocking cells on the centre row do not end a vertical arm, so a
                            // block next to the centre cannot shorten a column's run.
                            if (cell != null && cell.exploreBlock && tmp.y != center.y)
                            {
                                break;
                            }
                        }
                        else if (!tmp.IsInBox(map.width, map.height))
                        {
                            break;
                        }
                        tmp = tmp + dir2[j];
                    }
                }
            }
            return result;
        }

        static public List<ZCoordinate> SquareArea(ZEraseMap map,ZCoordinate co,bool checkJam)
        {
            // Collects co plus four neighbours reached by fixed ZDirection values. Each is kept
            // only when IsInside finds it on the map and, if checkJam is set, its cell can hold
            // jam.
            List<ZCoordinate> cos = new List<ZCoordinate>();
            const ZDirection squareDir1 = (ZDirection)1;

            const ZDirection squareDir2 = (ZDirection)2;

            const ZDirection squareDir3 = (ZDirection)16;

            const ZDirection squareDir4 = (ZDirection)32;

            ZCoordinate c = new ZCoordinate(co.x, co.y);
            ZEraseCell cell;
            if (map.IsInside(c,out cell))
            {
                if (!checkJam || cell.canGenJam)
                {
                    cos.Add(c);
                }
            }
            c = co + squareDir1;
            if (map.IsInside(c, out cell))
            {
                if (!checkJam || cell.canGenJam)
                {
                    cos.Add(c);
                }
            }
            c = co + squareDir2;
            if (map.IsInside(c, out cell))
            {
                if (!checkJam || cell.canGenJam)
                {
                    cos.Add(c);
                }
            }
            c = co + squareDir3;
            if (map.IsInside(c, out cell))
            {
                if (!checkJam || cell.canGenJam)
                {
                    cos.Add(c);
                }
            }
            c = co + squareDir4;
            if (map.IsInside(c, out cell))
            {
                if (!checkJam || cell.canGenJam)
                {
                    cos.Add(c);
                }
            }
            return cos;
        }

        static public List<ZCoordinate> SquareSquareArea(ZEraseMap map, ZCoordinate center)
        {
            // Every direction in ZEraseDefine.ALL_DIRS_BOX applied to center, kept when the result
            // is on the map. Center itself is not added here.
            List<ZCoordinate> cos = new List<ZCoordinate>();
            ZEraseCell cell;
            for (int i = 0; i < ZEraseDefine.ALL_DIRS_BOX.Length; ++i)
            {
                ZDirection dir = ZEraseDefine.ALL_DIRS_BOX[i];
                ZCoordinate tmp = center+dir;
                if (map.IsInside(tmp,out cell))
                {
                    cos.Add(tmp);
                }
            }
            return cos;
        }

        static public List<ZCoordinate> FullScreen(ZEraseMap map)
        {
            // Every coordinate of the width×height box, width*height in all, with no on-map or
            // cell check, so holes are included.
            List<ZCoordinate> cos = new List<ZCoordinate>();
            for (int i = 0; i < map.width; ++i)
            {
                for (int j = 0; j < map.height; ++j)
                {
                    ZCoordinate coordinate = new ZCoordinate(i, j);
                    cos.Add(coordinate);
                }
            }
            return cos;
        }

        //collection
        static public ZCoordinate CollectionGen(ZEraseMap map,ZCoordinate center,List<ZCoordinate> except=null)
        {
            // Picks a spot for a new collection element among rows 1 and up. It excludes center,
            // existing collect points, except, missing or frozen cells, and cells whose top
            // element is not a NORMAL object with MATCHING 0. It returns a random pick among the
            // spots with the highest collection-gen weight, or ZCoordinate.invalid when nothing
            // qualifies.
            if (except == null)
            {
                except = new List<ZCoordinate>();
            }
            List<ZCoordinate> res = new List<ZCoordinate>();
            for (int i = 0; i < map.width;++i)
            {
                // j starts at 1, so row 0 is never a candidate.
                for (int j = 1; j < map.height; ++j)
                {
                    ZCoordinate tar = new ZCoordinate(i, j);
                    if (tar == center)
                    {
                        continue;
                    }
                    if(map.collectPoints.Contains(tar))
                    {
                        continue;
                    }
                    if (except.Contains(tar))
                    {
                        continue;
                    }
                    ZEraseCell cell = map.GetCell(tar);
                    if (cell == null || cell.isFrozen)
                    {
                        continue;
                    }
                    ZEraseElement ele = cell.GetTopElement();
                    if (ele != null && ele.group == ZElementGroup.NORMAL && ele.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) == 0)
                    {
                        res.Add(tar);
                    }
                }
            }
            // Sorts by collection-gen weight, highest first. List.Sort is not stable, but only the
            // group tied for the top weight matters after this.
            res.Sort(new Comparison<ZCoordinate>((ZCoordinate A,ZCoordinate B) =>
            {
                int aWeight = map.GetCollectionGenWeight(A.x, A.y);
                int bWeight = map.GetCollectionGenWeight(B.x, B.y);
                return bWeight - aWeight;
            }));
            if (res.Count > 0)
            {
                // index ends at the last entry tied with the top weight. Example: weights
                // [7,7,7,3] give index 2, and the random pick draws with 0 and 2 as bounds.
                int weight = map.GetCollectionGenWeight(res[0].x,res[0].y);
                int index = 0;
                for (int i = 0;i < res.Count;++i)
                {
                    ZCoordinate tar = res[i];
                    int w = map.GetCollectionGenWeight(tar.x,tar.y);
                    if (w == weight)
                    {
                        index = i;
                    }else
                    {
                        break;
                    }
                }
                int targetIndex = ZEraseRandom.Range(0, index);
                return res[targetIndex];
            }
            return ZCoordinate.invalid;
        }


        static public ZCoordinate GiftBoxDrop(ZEraseMap map, ZCoordinate center, List<ZCoordinate> except = null)
        {
            // Samples random coordinates until one holds a NORMAL top element with MATCHING 0 in
            // an existing, unfrozen cell, and returns that cell's coordinate.
            if (except == null)
            {
                except = new List<ZCoordinate>();
            }
            bool result = true;
            int time = 0;
            while (result)
            {
                int x = ZEraseRandom.Range(0, map.width - 1);
                int y = ZEraseRandom.Range(0, map.height - 1);
                ZCoordinate tar = new ZCoordinate(x, y);
                // Rejections for center, collect points and except go straight to the next sample
                // without advancing time.
                if (tar == center)
                {
                    continue;
                }
                if (map.collectPoints.Contains(tar))
                {
                    continue;
                }
                if (except.Contains(tar))
                {
                    continue;
                }
                ZEraseCell cell = map.GetCell(tar);
                if (cell != null && !cell.isFrozen)
                {
                    ZEraseElement ele = cell.GetTopElement();
                    if (ele != null && ele.group == ZElementGroup.NORMAL && ele.GetCommonValue(ZEraseElement.CommonIntKey.MATCHING) == 0)
                    {
                        return cell.coordinate;
                    }
                }
                // Only rejections of missing, frozen or unsuitable cells count. After the 201st,
                // ZCoordinate.invalid is returned.
                time++;

                if (time > 200)
                {
                    return ZCoordinate.invalid;
                }
            }
            return ZCoordinate.invalid;
        }

        //iceberg
        static public List<ZCoordinate> GetIceBergs(ZEraseMap map)
        {
            // Gathers the distinct element coordinates of ICEBERG objects. An iceberg covering
            // several cells reports one element coordinate from each of them, and Contains keeps
            // only one copy.
            List<ZCoordinate> list = new List<ZCoordinate>(3);
            for (int i = 0; i < map.width; ++i)
            {
                for (int j = 0; j < map.height; ++j)
                {
                    ZCoordinate co = new ZCoordinate(i, j);
                    ZEraseElement e = map.GetElement(co, ZElementLayer.OBJECT);
                    // e.coordinate, not co, is stored, so each iceberg appears once in the list.
                    if (e != null && e.group == ZElementGroup.ICEBERG && !list.Contains(e.coordinate))
                    {
                        list.Add(e.coordinate);
                    }
                }
            }
            return list;
        }

        static public ZCoordinate[] GenIce(ZEraseMap map, List<ZCoordinate> cos,List<ZCoordinate> except)
        {
            // availables and targetIndexs are parallel lists, recording each free ring cell
            // together with the index of the iceberg that produced it. A cell in the rings of two
            // icebergs appears twice and so is more likely to be drawn.
            List<ZCoordinate> availables = new List<ZCoordinate>();
            List<int> targetIndexs = new List<int>();
            for (int i = 0; i < cos.Count; ++i)
            {
                ZCoordinate center = cos[i];
                foreach (ZCoordinate offset in ICEBREG_OFFSETS)
                {
                    ZCoordinate tmp = center + offset;
                    ZEraseElement jelly = map.GetElement(tmp, ZElementLayer.JELLY);
                    // A ring cell qualifies when it has no JELLY element, is not in except, and
                    // holds a NORMAL OBJECT element.
                    if (jelly == null && !except.Contains(tmp))
                    {
                        ZEraseElement ele = map.GetElement(tmp, ZElementLayer.OBJECT);
                        if (ele != null && ele.group == ZElementGroup.NORMAL)
                        {
                            availables.Add(tmp);
                            targetIndexs.Add(i);
                        }
                    }
                }
            }
            if (availables.Count > 0)
            {
                // Returns the drawn cell paired with its iceberg's coordinate, or null when no
                // ring cell qualifies.
                int index = ZEraseRandom.Range(0, availables.Count-1);
                return new ZCoordinate[2] { availables[index], cos[targetIndexs[index]] };
            }
            return null;
        }

        static public ZEraseElement EneryBobm(ZEraseMap map, ZEraseElement e)
        {
            // Holds same-color bombs that are already at capacity, as fallbacks.
            List<ZEraseElement> result = new List<ZEraseElement>();

            // Capacity comes from the game config row with id 1.
            int MaxEnergy = ZTableManager.Instance.GetGameConfigByID(1).M3EnergyBombCapacity;
            for (int i = 0; i < map.width; i++)
            {
                for (int j = 0; j < map.height; j++)
                {
                    ZCoordinate tmp = new ZCoordinate(i, j);
                    ZEraseElement ele = map.GetElement(tmp, ZElementLayer.OBJECT);
                    if (ele != null && ele.group == ZElementGroup.ENERGY_BOMB && ele.color == e.color && ele.energy > 0)
                    {
                        ZEraseCell cell = map.GetCell(ele.coordinate);
                        // An element counts only if the cell's "energy_bomb" message target is
                        // this very object, compared by reference, and has positive energy. The
                        // element passed as e is included if it is on the map.
                        if (cell != null && (object)cell.MsgTarget("energy_bomb") == (object)ele)
                        {
                            // The first qualifying bomb found in column-major scan whose energy is
                            // below capacity is returned at once.
                            if (ele.energy < MaxEnergy)
                            {
                                return ele;
                            }
                            else
                            {
                                result.Add(ele);
                            }
                        }
                    }
                }
            }
            // If every match is full, the one with the lowest id is returned. With no match at
            // all, the result is null.
            if (result.Count == 0)
            {
                return null;
            }
            else
            { 
                result.Sort(elementComparison);
                return result[0];
            }
        }

        static public bool IsEdgeByDirection(ZEraseMap map, ZCoordinate co, ZDirection dir)
        {
            // co itself is not tested. The walk returns false at the first on-map position in dir,
            // passes over off-map gaps inside the box, and returns true once it leaves the box.
            do
            {
                co = co + dir;
                if (map.IsInside(co))
                {
                    return false;
                }
            }
            while (co.IsInBox(map.width, map.height));
            // True means no on-map cell lies beyond co in that direction.
            return true;
        }
        //0 左 1右
        static public int[,] GetThreeLineEdges(ZEraseMap map,List<ZCoordinate> coodinates,ZCoordinate co)
        {
            // Rows 0 and 1 hold the lowest and highest x reached in each row from co.y−1 to
            // co.y+1; rows 2 and 3 hold the lowest and highest y reached in each column from
            // co.x−1 to co.x+1. The column index is lane offset plus 1, and every entry starts at
            // co's own x or y.
            int[,] edges = new int[,]{{co.x, co.x, co.x},//left
                                      {co.x, co.x, co.x},//right
                                      {co.y, co.y, co.y},//bottom
                                      {co.y, co.y, co.y},//top
                                      };
            foreach (ZCoordinate c in coodinates)
            {
                // A coordinate in one of the three rows updates that row's left or right extreme,
                // and one in the three columns updates the bottom or top extreme. A coordinate in
                // both bands updates both.
                if(c.y >= co.y -1 && c.y <= co.y + 1)
                {
                    int index = c.y + 1 - co.y;
                    if (c.x < co.x)
                    {
                        edges[0, index] = Math.Min(edges[0, index],c.x);
                    }else if (c.x > co.x)
                    {
                        edges[1, index] = Math.Max(edges[1, index], c.x);
                    }
                }
                if(c.x >= co.x -1 && c.x <= co.x + 1)
                {
                    int index = c.x + 1 - co.x;
                    if (c.y < co.y)
                    {
                        edges[2, index] = Math.Min(edges[2, index], c.y);
                    }
                    else if (c.y > co.y)
                    {
                        edges[3, index] = Math.Max(edges[3, index], c.y);
                    }
                }
            }

            // Distance an effect runs past the board when a lane reaches the edge.
            int edgeOut = ZEraseConfig.segConfig.LINE_ERASE_EFFECT_OUT;

            ZCoordinate tmpCo = ZCoordinate.zero;
            ZEraseCell cell = null;
            for (int i = 0; i < 3; ++i)
            {
                // When no on-map cell lies beyond a lane's extreme and that extreme cell is not
                // explore-blocking, the edge is pushed off the board.
                tmpCo = new ZCoordinate(edges[0, i], co.y + i - 1);
                cell = map.GetCell(tmpCo);
                if (IsEdgeByDirection(map, tmpCo, ZDirection.LEFT))
                {
                    if (cell == null || !cell.exploreBlock)
                    {
                        // Example: with edgeOut 2 the left edge becomes −2.
                        edges[0, i] = edgeOut * -1;
                    }
                }

                tmpCo = new ZCoordinate(edges[1,i], co.y + i -1);
                cell = map.GetCell(tmpCo);

                if (IsEdgeByDirection(map, tmpCo, ZDirection.RIGHT))
                {
                    if (cell == null || !cell.exploreBlock)
                    {
                        // Example: width 9 and edgeOut 2 give 10, two columns past the last index
                        // 8.
                        edges[1, i] = map.width + edgeOut - 1;
                    }
                }

                tmpCo = new ZCoordinate(co.x + i - 1, edges[2, i]);
                cell = map.GetCell(tmpCo);
                if (IsEdgeByDirection(map, tmpCo, ZDirection.BOTTOM))
                {
                    if (cell == null || !cell.exploreBlock)
                    {
                        edges[2, i] = edgeOut * -1;
                    }
                }

                tmpCo = new ZCoordinate(co.x + i - 1, edges[3, i]);
                cell = map.GetCell(tmpCo);
                if (IsEdgeByDirection(map, tmpCo, ZDirection.TOP))
                {
                    if (cell == null || !cell.exploreBlock)
                    {
                        edges[3, i] = map.height + edgeOut - 1;
                    }
                }

            }
            return edges;
        }

        static private bool[,] JamThreeLineBase(ZEraseMap map,ZCoordinate co)
        {
            // Marks which cells of the 3x3 around co take jam, with [i,j] standing for (co.x+i−1,
            // co.y+j−1). Cells that already have jam start marked.
            bool[,] targets = new bool[3,3];
            ZEraseCell cell = null;
            for (int i = 0; i < 3; ++i)
            {
                for (int j = 0; j < 3;++j)
                {
                    ZCoordinate c = new ZCoordinate(co.x + i - 1, co.y + j - 1);
                    cell = map.GetCell(c);
                    if (cell != null && cell.hasJam)
                    {
                        targets[i, j] = true;
                    }else
                    {
                        targets[i, j] = false;
                    }
                }
            }
            // A marked middle-column cell spreads to both ends of its row.
            for (int j = 0; j < 3; ++j)
            {
                if (targets[1, j])
                {
                    targets[0, j] = targets[2, j] = true;
                }
            }
            // This runs after the row spread, so marks added there also spread vertically.
            // Example: only the centre jammed first marks its row, then all nine cells.
            for (int i = 0; i < 3; ++i)
            {
                if (targets[i, 1])
                {
                    targets[i, 0] = targets[i, 2] = true;
                }
            }
            // Existing cells that cannot hold jam are cleared last. Missing cells keep their mark.
            for (int i = 0; i < targets.GetLength(0); ++i)
            {
                for (int j = 0; j < targets.GetLength(1); ++j)
                {
                    ZCoordinate c = new ZCoordinate(co.x + i - 1, co.y + j - 1);
                    cell = map.GetCell(c);
                    if (cell != null && !cell.canGenJam)
                    {
                        targets[i, j] = false;
                    }
                }
            }
            return targets;
        }

        static public List<ZCoordinate> JamThreeLine(ZEraseMap map, ZCoordinate co)
        {
            // Combines the 3x3 core with three-lane jam runs outward in all four directions from
            // the core's edges.
            List<ZCoordinate> cos = new List<ZCoordinate>();
            bool[,] targets = JamThreeLineBase(map, co);
            ZCoordinate c = ZCoordinate.zero;
            ZEraseCell cell = null;
            for (int i = 0; i < targets.GetLength(0); ++i)
            {
                for (int j = 0; j < targets.GetLength(1); ++j)
                {
                    c = new ZCoordinate(co.x + i - 1, co.y + j - 1);
                    cell = map.GetCell(c);
                    // Core cells are added only when marked, present and not yet jammed, so
                    // missing core cells are left out here.
                    if (cell != null && !cell.hasJam && targets[i, j])
                    {
                        cos.Add(c);
                    }
                }
            }

            // Each direction seeds its three lane flags from the core's edge column or row. The
            // helper then changes these flags in place as it steps from one column or row to the
            // next, so the loops must move away from co in order.
            bool[] hasJam =null;
            hasJam = new bool[] { targets[0, 0], targets[0, 1], targets[0, 2] };
            for (int i = co.x-2;i>=0;--i)
            {
                JamThreeLineH(cos, map, co, hasJam, i);
            }
            hasJam = new bool[] { targets[2, 0], targets[2, 1], targets[2, 2] };
            for (int i = co.x+2; i < map.width; ++i)
            {
                JamThreeLineH(cos, map, co, hasJam, i);
            }

            // Row 0 of the core seeds the pass toward lower y and row 2 seeds the pass toward
            // higher y, matching the y offsets they stand for.
            hasJam = new bool[] { targets[0, 0], targets[1, 0], targets[2, 0] };
            for (int i = co.y - 2; i >= 0; --i)
            {
                JamThreeLineV(cos, map, co, hasJam, i);
            }
            hasJam = new bool[] { targets[0, 2], targets[1, 2], targets[2, 2] };
            for (int i = co.y + 2; i < map.height; ++i)
            {
                JamThreeLineV(cos, map, co, hasJam, i);
            }

            return cos;
        }

        static public void JamThreeLineH(List<ZCoordinate> cos,ZEraseMap map, ZCoordinate co,bool[] hasJam,int j)
        {
            // Handles column j for the three rows co.y−1..co.y+1, one lane each, with the same
            // flag rule as JamH. It appends to cos and changes hasJam in place.
            ZCoordinate c = ZCoordinate.zero;
            ZEraseCell cell = null;
            for (int i = 0; i < 3; ++i)
            {
                c = new ZCoordinate(j, co.y - 1 + i);
                cell = map.GetCell(c);
                // While a lane's flag is on, a missing cell or one that can hold jam is added, and
                // a cell that cannot hold jam turns it off. While the flag is off, a jammed cell
                // that can hold jam turns it on without being added.
                if (hasJam[i])
                {
                    if (cell == null || cell.canGenJam)
                    {
                        cos.Add(c);
                    }
                    else
                    {
                        hasJam[i] = false;
                    }
                }
                else
                {
                    if (cell!= null&&cell.canGenJam&&cell.hasJam)
                    {
                        hasJam[i] = true;
                    }
                }
            }
        }

        static public void JamThreeLineV(List<ZCoordinate> cos, ZEraseMap map, ZCoordinate co, bool[] hasJam, int j)
        {
            // Row counterpart of JamThreeLineH: handles row j for columns co.x−1..co.x+1 with the
            // same in-place flag rule.
            ZCoordinate c = ZCoordinate.zero;
            ZEraseCell cell = null;
            for (int i = 0; i < 3; ++i)
            {
                c = new ZCoordinate(co.x - 1 + i, j);
                cell = map.GetCell(c);
                if (hasJam[i])
                {
                    if (cell == null || cell.canGenJam)
                    {
                        cos.Add(c);
                    }
                    else
                    {
                        hasJam[i] = false;
                    }
                }
                else
                {
                    if (cell != null && cell.canGenJam && cell.hasJam)
                    {
                        hasJam[i] = true;
                    }
                }
            }
        }

    }
}
