/*
 * Turns a player's swap of two board elements into erase instructions. GetActionName looks up an
 * action name in the M3Swap table: the row is the "from" element's group string and the column is
 * the "to" element's group string. DoSwap uses that name to find a handler in the static
 * _actionMap. Each handler writes to the shared ZEraseMsgResponse through its fluent methods: swap
 * mode, patterns, erased elements, animations, blocked cells and a score key. Out values from one
 * ZPatternHelper call are reused later in the same chain, so the order of calls inside each chain
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TaldaVel {
    public static class ZSwapOverUtil {

        /// <summary>
        /// Filled once by the static constructor. Keys must match the action names stored in the
        /// M3Swap table; a name with no key here is logged as an error and no handler runs.
        /// </summary>
        private static Dictionary<string, ZSwapAction> _actionMap = new Dictionary<string, ZSwapAction>();
        public static readonly string DEFAULT_ACTION = "Default";

        /// <summary>
        /// Returns DEFAULT_ACTION when the table has no row for f, and also when the row's cell for
        /// t is null or empty. A row with a non-empty value for t returns that value as it is.
        /// </summary>
        public static string GetActionName(string f, string t) {
            ZTableM3Swap.Entry entry = ZTableManager.Instance.GetM3SwapByID(f);
            if (entry != null) {
                string value = entry.GetValue(t);
                if (string.IsNullOrEmpty(value)) {
                    value = DEFAULT_ACTION;
                }
                return value;
            }
            return DEFAULT_ACTION;
        }

        /// <summary>
        /// Returns the same rsp object it received. If no handler is found, rsp comes back with
        /// nothing added for this swap, apart from the logged error.
        /// </summary>
        public static ZEraseMsgResponse DoSwap(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse rsp) {
            string fu = from.GetGroupString();
            string tu = to.GetGroupString();

            string end = GetActionName(fu, tu);
            ZSwapAction fn = null;
            _actionMap.TryGetValue(end, out fn);
            if (fn != null) {
                fn(from, to, patterns, bundle, rsp);
            }
            else {
                UnityEngine.Debug.LogError("No swap action: " + end);
            }

            return rsp;
        }

        /// <summary>
        /// Handlers get both elements, the patterns already found for the swap, the flow bundle
        /// (erase map, animations, runtime) and the response to write into.
        /// </summary>
        public delegate void ZSwapAction(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse rsp);

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each name can be registered only once. The
        /// table name "SquareColor" is bound to SquareColor_Simulation.
        /// </summary>
        static ZSwapOverUtil() {
            _actionMap.Add("Default", Default);
            _actionMap.Add("LineH", LineH);
            _actionMap.Add("LineV", LineV);
            _actionMap.Add("Bomb", Bomb);
            _actionMap.Add("EraseColor", EraseColor);
            _actionMap.Add("LineCross", LineCross);
            _actionMap.Add("LineBomb", LineBomb);
            _actionMap.Add("LineColor", LineColor);
            _actionMap.Add("SuperBomb", SuperBomb);
            _actionMap.Add("BombColor", BombColor);
            _actionMap.Add("FullScreen", FullScreen);
            _actionMap.Add("SquareBase",SquareBase);
            _actionMap.Add("SquareLineH",SquareLineH);
            _actionMap.Add("SquareLineV",SquareLineV);
            _actionMap.Add("SquareBomb",SquareBomb);
            _actionMap.Add("SquareColor",SquareColor_Simulation);
            _actionMap.Add("SuperSquare",SuperSquare);
        }

        /// <summary>
        /// With no patterns, the pair is swapped back. For example, an empty patterns array leads
        /// to SwapBack, while one or more patterns keep the swap as reversible and record them.
        /// </summary>
        private static void Default(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            if (patterns.Length <= 0) {
                resp.SwapBack();
            }
            else {
                resp.SwapReversible()
                    .Pattern(patterns);
            }
        }

        /// <summary>
        /// The existing patterns are recorded first. The horizontal-line element then fires, using
        /// the pattern this particular swap produces.
        /// </summary>
        private static void LineH(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            resp.SwapReversible()
                .Pattern(patterns);

            // If from is not LINE_H, to is used without checking its group.
            ZEraseElement e = (from.group == ZElementGroup.LINE_H) ? from : to;

            // SwapPattern is computed from the erase map and both elements. It is passed to Line_H
            // together with the chosen element.
            ZEraseMsg p = ZPatternHelper.SwapPattern(bundle.eraseMap, from, to);

            ZMsgUtil.Line_H(e, p, bundle, resp);
        }

        /// <summary>
        /// Same shape as LineH, but the LINE_V element drives ZMsgUtil.Line_V.
        /// </summary>
        private static void LineV(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            resp.SwapReversible()
                .Pattern(patterns);

            ZEraseElement e = (from.group == ZElementGroup.LINE_V) ? from : to;

            ZEraseMsg p = ZPatternHelper.SwapPattern(bundle.eraseMap, from, to);

            ZMsgUtil.Line_V(e, p, bundle, resp);
        }

        /// <summary>
        /// Same shape as LineH, but the BOMB element drives ZMsgUtil.Bomb.
        /// </summary>
        private static void Bomb(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            resp.SwapReversible()
                .Pattern(patterns);

            ZEraseElement e = (from.group == ZElementGroup.BOMB) ? from : to;

            ZEraseMsg p = ZPatternHelper.SwapPattern(bundle.eraseMap, from, to);

            ZMsgUtil.Bomb(e, p, bundle, resp);
        }

        /// <summary>
        /// The color-erase element is erased itself. The other element (trigger) supplies the
        /// target for ZPatternHelper.EraseColor, whose out arrays and delay then feed the block and
        /// the animation.
        /// </summary>
        private static void EraseColor(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            ZEraseElement me = (from.group == ZElementGroup.COLOR_ERASE) ? from : to;

            ZEraseMsgResponse r = resp.SwapReversible()
                                      .Pattern(patterns)
                                      .Erase(me);

            // Trigger is always the element opposite me, even when both are COLOR_ERASE; in that
            // case from is me and to is trigger.
            ZEraseElement trigger = (from.group == ZElementGroup.COLOR_ERASE) ? to : from;
            ZCoordinate[] fromToCellPool = null;
            uint[] fromToCostPool = null;
            uint[] fromToEffectPool = null;
            // These start as null or 0 and are overwritten by the out parameters on the next call.
            // They must not be read before that call.
            uint delay = 0;

            {
                bool hasJams = ZPatternHelper.HasJamsInElements(bundle.eraseMap, from, to);

                // The jam check looks at both swapped elements, not only trigger, and its result
                // is passed into the color erase pattern.
                r.Pattern(ZPatternHelper.EraseColor(bundle.eraseMap, me, trigger, hasJams, out fromToCellPool, out fromToCostPool, out fromToEffectPool, out delay));
            }

            // The color-erase cell stays blocked for the delay returned by EraseColor, cast from
            // uint to int.
            r.BlockCell(me.coordinate, (int)delay);

            // The MagicErase animation reuses the three pools filled at the EraseColor call, so it
            // must run after that call.
            r.Animate(bundle.prefinedAnim.MagicErase(me, me, fromToCellPool, fromToCostPool, fromToEffectPool, delay))
             .AddScore("eraseMagic");
        }

        /// <summary>
        /// Same shape as LineH; the SQUARE_ERASE element, or to if from is not one, drives
        /// ZMsgUtil.Square_Erase.
        /// </summary>
        private static void SquareBase(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            resp.SwapReversible()
                .Pattern(patterns);

            ZEraseElement e = (from.group == ZElementGroup.SQUARE_ERASE) ? from : to;

            ZEraseMsg p = ZPatternHelper.SwapPattern(bundle.eraseMap, from, to);
            ZMsgUtil.Square_Erase(e, p, bundle, resp);
        }

        /// <summary>
        /// 两消除星同时爆炸
        /// </summary>
        private static void LineCross(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            // These receive the endpoints of the horizontal and vertical erase lines through the
            // EraseH and EraseV out parameters. The LineCross animation reads them later in the
            // same chain.
            ZCoordinate resultH = ZCoordinate.zero;
            ZCoordinate resultT = ZCoordinate.zero;
            ZCoordinate resultL = ZCoordinate.zero;
            ZCoordinate resultO = ZCoordinate.zero;

            // The jam flag is taken from both elements before they are erased and is shared by
            // both line patterns.
            bool jam = ZPatternHelper.HasJamsInElements(bundle.eraseMap, from, to);

            // The swap is irreversible and both elements are erased. Both lines are centered on
            // from.coordinate, and the EraseH/EraseV arguments are evaluated before the LineCross
            // animation call, so the four results are already set when it reads them.
            resp.SwapIrreversible()
                .SpecialSwap()
                .Pattern(patterns)
                .Erase(to)
                .Erase(from)
                .Pattern(ZPatternHelper.EraseH(bundle.eraseMap, from.coordinate, out resultH, out resultT, jam, false, false))
                .Pattern(ZPatternHelper.EraseV(bundle.eraseMap, from.coordinate, out resultL, out resultO, jam, true, false))
                .Animate(bundle.prefinedAnim.LineCross(from, to, resultH, resultT, resultL, resultO))
                .AddScore("stripeStripe");
        }

        private static void LineBomb(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            // Null until EraseThreeLine assigns it. Argument evaluation inside the chain runs
            // EraseThreeLine before GetThreeLineEdges, so the edges are computed from the erased
            // cells.
            List<ZCoordinate> result = null;

            resp.SwapIrreversible()
                .SpecialSwap()
                .Pattern(patterns)
                .Erase(to)
                .Erase(from)
                .Pattern(ZPatternHelper.EraseThreeLine(bundle.eraseMap, from.coordinate, out result))
                .Pattern(ZPatternHelper.CreateJamThreeLine(bundle.eraseMap, from.coordinate))
                .Animate(bundle.prefinedAnim.ThreeLineErase(from, to, ZMapPickeUtil.GetThreeLineEdges(bundle.eraseMap, result, from.coordinate)))
                .AddScore("stripeBomb");
        }

        /// <summary>
        /// The color-erase element is me and the other element is trigger. Both are erased, trigger
        /// plays a normal erase, and MagicTurnSpecial with "magic_turn_line" produces the pattern
        /// and the animation pools.
        /// </summary>
        private static void LineColor(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            ZEraseElement me = (from.group == ZElementGroup.COLOR_ERASE) ? from : to;
            ZEraseElement trigger = (from.group == ZElementGroup.COLOR_ERASE) ? to : from;
            ZCoordinate[] fromToCellPool = null;
            uint[] fromToCostPool = null;
            uint[] fromToEffectPool = null;
            uint delay = 0;
            // The MagicTurnSpecial out parameter sets it. Both swapped cells are then blocked for
            // that many ticks, cast to int.
            uint minCost = 0;

            {
                bool hasJams = ZPatternHelper.HasJamsInElements(bundle.eraseMap, from, to);

                // The swap stays reversible here, while BombColor and SquareColor_Simulation use
                // SwapIrreversible. MagicErase receives from as its first element and me as its
                // second.
                resp.SwapReversible()
                    .SpecialSwap()
                    .Pattern(patterns)
                    .Erase(me)
                    .Erase(trigger)
                    .Animate(bundle.prefinedAnim.NormalErase(trigger))
                    .Pattern(ZPatternHelper.MagicTurnSpecial("magic_turn_line", bundle.eraseMap, from, trigger, hasJams, out fromToCellPool, out fromToCostPool, out fromToEffectPool,
                        out delay, out minCost))
                    .Animate(bundle.prefinedAnim.MagicErase(from, me, fromToCellPool, fromToCostPool, fromToEffectPool, delay))
                    .BlockCell(me.coordinate, (int)minCost)
                    .BlockCell(trigger.coordinate, (int)minCost)
                    .AddScore("stripeMagic");
            }
        }

        /// <summary>
        /// 双雷炸弹
        /// </summary>
        private static void SuperBomb(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            // Both elements are erased, and the super-bomb pattern is centered on from.coordinate
            // with the jam flag taken before the erase.
            bool hasJams = ZPatternHelper.HasJamsInElements(bundle.eraseMap, from, to);

            resp.SwapReversible()
                .SpecialSwap()
                .Pattern(patterns)
                .Erase(from).Erase(to)
                .Animate(bundle.prefinedAnim.SuperBombErase(from, to))
                .Pattern(ZPatternHelper.EraseSuperBomb(bundle.eraseMap, from.coordinate, hasJams))
                .AddScore("bombBomb");
        }

        /// <summary>
        /// Same flow as LineColor, except the swap is irreversible and the key is
        /// "magic_turn_bomb".
        /// </summary>
        private static void BombColor(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            ZEraseElement me = (from.group == ZElementGroup.COLOR_ERASE) ? from : to;
            ZEraseElement trigger = (from.group == ZElementGroup.COLOR_ERASE) ? to : from;
            ZCoordinate[] fromToCellPool = null;
            uint[] fromToCostPool = null;
            uint[] fromToEffectPool = null;
            uint delay = 0;
            // The same rule as in LineColor holds: minCost is only valid after MagicTurnSpecial
            // has run, and it is the length of both cell blocks.
            uint minCost = 0;

            {
                bool hasJams = ZPatternHelper.HasJamsInElements(bundle.eraseMap, from, to);

                resp.SwapIrreversible()
                    .SpecialSwap()
                    .Pattern(patterns)
                    .Erase(me)
                    .Erase(trigger)
                    .Animate(bundle.prefinedAnim.NormalErase(trigger))
                    .Pattern(ZPatternHelper.MagicTurnSpecial("magic_turn_bomb", bundle.eraseMap, from, trigger, hasJams, out fromToCellPool, out fromToCostPool, out fromToEffectPool,
                        out delay, out minCost))
                    .Animate(bundle.prefinedAnim.MagicErase(from, me, fromToCellPool, fromToCostPool, fromToEffectPool, delay))
                    .BlockCell(me.coordinate, (int)minCost)
                    .BlockCell(trigger.coordinate, (int)minCost)
                    .AddScore("bombMagic");
            }
        }

        /// <summary>
        /// The cell list is built once before the chain, and the same list feeds both the erase
        /// pattern and the jam pattern, each centered on from.coordinate.
        /// </summary>
        private static void FullScreen(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            bool hasJams = ZPatternHelper.HasJamsInElements(bundle.eraseMap, from, to);
            List<ZCoordinate> result = ZMapPickeUtil.FullScreen(bundle.eraseMap);

            resp.SwapReversible()
                .SpecialSwap()
                .Pattern(patterns)
                .Erase(from)
                .Erase(to)
                .Animate(bundle.prefinedAnim.FullScreenErase(from, to))
                .Pattern(ZPatternHelper.EraseFullScreen(result, from.coordinate))
                .Pattern(ZPatternHelper.CreateJamFullScreen(result, from.coordinate, hasJams))
                .AddScore("magicMagic");
        }

        /// <summary>
        /// Sets up a square combo that sends one plane. The message "square_line_h" selects both
        /// the effect name and the per-target pattern. Its delay comes from the Square_Plane_Seg
        /// config.
        /// </summary>
        private static void SquareLineH(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            SquareCombErase comb = new SquareCombErase();

            comb.flyCount = 1;
            comb.msg = "square_line_h";
            comb.delay = ZEraseConfig.segConfig.Square_Plane_Seg;
            SquareCombo(from, to, patterns, bundle, resp, comb);
            // The score is added after SquareCombo has written all of its patterns and animations.
            resp.AddScore("squareStripe");
        }

        /// <summary>
        /// Same as SquareLineH but with "square_line_v", which SquareCombo also maps to the line
        /// effect.
        /// </summary>
        private static void SquareLineV(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            SquareCombErase comb = new SquareCombErase();

            comb.flyCount = 1;
            comb.msg = "square_line_v";
            comb.delay = ZEraseConfig.segConfig.Square_Plane_Seg;
            SquareCombo(from, to, patterns, bundle, resp, comb);
            resp.AddScore("squareStripe");
        }

        /// <summary>
        /// Same set-up, but with "square_bomb", which SquareCombo maps to "fx_cross_bomb".
        /// </summary>
        private static void SquareBomb(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            SquareCombErase comb = new SquareCombErase();

            comb.flyCount = 1;
            comb.msg = "square_bomb";
            comb.delay = ZEraseConfig.segConfig.Square_Plane_Seg;
            SquareCombo(from, to, patterns, bundle, resp, comb);
            resp.AddScore("squareBomb");
        }

        /// <summary>
        /// Shared body of the square plus line or bomb combos. It erases the square area around
        /// from, spreads jam over it, then sends comb.flyCount planes, each adding a pattern at
        /// comb.delay on its target cell.
        /// </summary>
        private static void SquareCombo(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp, SquareCombErase comb) {
            bool hasJams = ZPatternHelper.HasJamsInElements(bundle.eraseMap, from, to);
            List<ZCoordinate> result = null;
            // The choice is made on name rather than group. If from is not named SQUARE_ERASE, to
            // is taken as the square without checking it.
            ZEraseElement me = (from.name != ZElementName.SQUARE_ERASE) ? to : from;
            ZEraseElement swaped = (from.name != ZElementName.SQUARE_ERASE) ? from : to;
            // EraseSquare fills result with the area it covers. Both swapped coordinates are then
            // added so the jam area includes them too.
            ZEraseMsg[] p1 = ZPatternHelper.EraseSquare(bundle.eraseMap, from, out result, 0, to);
            result.Add(from.coordinate);
            result.Add(to.coordinate);
            //from和to炸了之后，消除的区域，可以产生冰
            ZEraseMsg p1jam = ZPatternHelper.CreateJamArea(bundle.eraseMap, from.coordinate, 0, result, hasJams, from.coordinate);

            // ZCoordinate.zero is passed as the HashSet equality comparer, so coordinates that
            // appear twice in result are stored once.
            HashSet<ZCoordinate> result2 = new HashSet<ZCoordinate>(result, ZCoordinate.zero);
            // The selection receives the runtime, the map, the plane count, the already erased
            // cells and the jam flag, and returns one ItemSpadeTarget per plane target.
            List<ItemSpadeTarget> targets = ZMapPickeUtil.GetCellsAffectedByItemSpade(bundle.runtime, bundle.eraseMap, comb.flyCount, bundle, result2, hasJams);
            resp.SwapReversible().SpecialSwap();
            resp.Erase(from).Animate(bundle.prefinedAnim.SmallCrossErase(from));
            resp.Animate(bundle.prefinedAnim.NoEffectErase(me, targets.Count >= 0));

            resp.Erase(to).Animate(bundle.prefinedAnim.NormalErase(swaped));
            // Both swapped cells are blocked for the normal element erase duration.
            resp.BlockCell(from.coordinate, (int)ZEraseConfig.segConfig.Normal_Element_Erase_Seg).BlockCell(to.coordinate, (int)ZEraseConfig.segConfig.Normal_Element_Erase_Seg);

            resp.Pattern(patterns);
            resp.Pattern(p1);
            resp.Pattern(p1jam);

            // The effect is picked from comb.msg: the two line messages give "fx_cross_line",
            // "square_bomb" gives "fx_cross_bomb", and anything else stays "fx_cross_extra".
            string fxName = "fx_cross_extra";
            if (comb.msg.Equals("square_line_v") || comb.msg.Equals("square_line_h")) {
                fxName = "fx_cross_line";
            }
            else if (comb.msg.Equals("square_bomb")) {
                fxName = "fx_cross_bomb";
            }
            // For each target, the plane animation is queued first. A jam pattern at comb.delay -
            // 1 follows only if the area jam pattern exists, then the combo pattern at comb.delay,
            // so jam is placed one step before the combo effect.
            for (int i = 0; i < targets.Count; i++) {
                ItemSpadeTarget t = targets[i];
                resp.Animate(bundle.prefinedAnim.FlyPlane(from, fxName, t.co, bundle));
                ZCoordinate[] ts = new ZCoordinate[] { t.co };
                if (p1jam != null) resp.Pattern(ZPatternHelper.CreateJamPattern(ts, t.co, comb.delay - 1));
                resp.Pattern(ZPatternHelper.SquareCombPattern(ts, t.co, comb.msg, comb.delay));
            }
        }

        /// <summary>
        /// Same flow as BombColor, with the irreversible swap kept and the key "magic_turn_square".
        /// </summary>
        private static void SquareColor_Simulation(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            ZEraseElement me = (from.group == ZElementGroup.COLOR_ERASE) ? from : to;
            ZEraseElement trigger = (from.group == ZElementGroup.COLOR_ERASE) ? to : from;
            ZCoordinate[] fromToCellPool = null;
            uint[] fromToCostPool = null;
            uint[] fromToEffectPool = null;
            uint delay = 0;
            uint minCost = 0;

            {
                bool hasJams = ZPatternHelper.HasJamsInElements(bundle.eraseMap, from, to);

                resp.SwapIrreversible()
                    .SpecialSwap()
                    .Pattern(patterns)
                    .Erase(me)
                    .Erase(trigger)
                    .Animate(bundle.prefinedAnim.NormalErase(trigger))
                    .Pattern(ZPatternHelper.MagicTurnSpecial("magic_turn_square", bundle.eraseMap, from, trigger, hasJams, out fromToCellPool, out fromToCostPool, out fromToEffectPool,
                        out delay, out minCost))
                    .Animate(bundle.prefinedAnim.MagicErase(from, me, fromToCellPool, fromToCostPool, fromToEffectPool, delay))
                    .BlockCell(me.coordinate, (int)minCost)
                    .BlockCell(trigger.coordinate, (int)minCost)
                    .AddScore("squareMagic");
            }
        }

        /// <summary>
        /// Combines two square elements: a larger square erase around from, then three planes. Each
        /// plane target gets a single-cell erase and, when area jam exists, a jam pattern at the
        /// same Square_Plane_Seg delay.
        /// </summary>
        private static void SuperSquare(ZEraseElement from, ZEraseElement to, ZEraseMsg[] patterns, ZEraseFlow bundle, ZEraseMsgResponse resp) {
            bool hasJams = ZPatternHelper.HasJamsInElements(bundle.eraseMap, from, to);
            uint delay = ZEraseConfig.segConfig.Square_Plane_Seg;
            List<ZCoordinate> result;
            ZEraseMsg[] p1 = ZPatternHelper.EraseSquareSquare(bundle.eraseMap, from, out result, 0);
            // Both swapped coordinates are passed to CreateJamArea here. SquareCombo passes only
            // from.coordinate, after adding both to result.
            ZEraseMsg p1jam = ZPatternHelper.CreateJamArea(bundle.eraseMap, from.coordinate, 0, result, hasJams, from.coordinate, to.coordinate);

            HashSet<ZCoordinate> result2 = new HashSet<ZCoordinate>(result, ZCoordinate.zero);
            // Three plane targets are asked for, compared with SquareCombo's comb.flyCount of one.
            List<ItemSpadeTarget> targets = ZMapPickeUtil.GetCellsAffectedByItemSpade(bundle.runtime, bundle.eraseMap, 3, bundle, result2, hasJams);
            resp.SwapReversible()
                .SpecialSwap().Pattern(patterns)
                .Erase(from).Animate(bundle.prefinedAnim.Square3x3Erase(from)).Animate(bundle.prefinedAnim.NoEffectErase(from, targets.Count >= 0))
                .Erase(to).Animate(bundle.prefinedAnim.NoEffectErase(to, targets.Count >= 0));

            resp.Pattern(p1).Pattern(p1jam);

            for (int i = 0; i < targets.Count; i++) {
                ItemSpadeTarget t = targets[i];
                resp.Animate(bundle.prefinedAnim.FlyPlane(from, "fx_cross_extra", t.co, bundle));
                resp.Pattern(ZPatternHelper.EraseSquareSquare_SingleCell(bundle.eraseMap, t.co, delay));
                if (p1jam != null) resp.Pattern(ZPatternHelper.CreateJamPattern(new ZCoordinate[] { t.co }, t.co, delay));
            }
            // The score is added last, after every plane pattern.
            resp.AddScore("squareSquare");
        }
    }
}
