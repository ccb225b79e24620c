/*
 * Turns an erase message sent to a board element into concrete results by calling a handler that
 * writes into a shared ZEraseMsgResponse. SendMsg reads a table row keyed by the element's group
 * string and takes the action name stored under the message. "default" picks a handler by element
 * group, any other name picks one by that name, and "ignore" or a refusal from the element's own
 * HandleMsg stops before a handler runs. Handlers return nothing; they chain Erase, Modify, Gen,
 * Pattern, Animate, BlockCell and AddScore calls on the response, which SendMsg hands back. The
 * remaining public helpers read the same table to ask whether an element reacts to a message and
 * whether the message spreads to neighbours or other levels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public static class ZMsgUtil
    {
        /// <summary>
        /// Every handler has this shape. It reports its outcome by calling methods on the response
        /// object rather than by returning a value, so several handlers can add to one response
        /// within a single flow.
        /// </summary>
        public delegate void ZMsgAction(ZEraseElement e,ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse rps);

        /// <summary>
        /// Used when the table's action cell holds "default". A group with no entry here leaves the
        /// handler null, and SendMsg then logs an error instead of throwing.
        /// </summary>
        static private Dictionary<ZElementGroup, ZMsgAction> _defaultActionMap;

        /// <summary>
        /// Keyed by the exact action name found in the table cell. Lookups use the default ordinal,
        /// case-sensitive string comparison, so table text must match a registered name character
        /// for character.
        /// </summary>
        static private Dictionary<string, ZMsgAction> _specialActionMap;

        /// <summary>
        /// Row IDs in the same message table. They hold a per-message flag rather than an element's
        /// action, and are read only by ShouldNotifyOtherLv and ShouldNotifyNeighbor.
        /// </summary>
        private const string GP_NOTIFY_OTHER_LEVEL = "_notify_other_level";
        private const string GP_NOTIFY_NEIGHBOR = "_notify_neighbor";
        /// <summary>
        /// Action name that makes SendMsg return before HandleMsg or any handler runs. It is also
        /// registered as a no-op handler.
        /// </summary>
        private const string GP_IGNORE = "ignore";
        /// <summary>
        /// Compared case-sensitively against the flag cells, so only this exact text counts as set.
        /// </summary>
        static private readonly string TRUE = "true";

        /// <summary>
        /// Runs once, before the first use of any member, and fills both lookup maps.
        /// Dictionary.Add throws on a duplicate key, so registering a group or name twice makes the
        /// type fail to initialise and breaks every later call.
        /// </summary>
        static ZMsgUtil()
        {
            _defaultActionMap = new Dictionary<ZElementGroup, ZMsgAction>();
            RegisterDefaultAction(ZElementGroup.EMPTY, Empty);
            RegisterDefaultAction(ZElementGroup.NORMAL, Normal);
            RegisterDefaultAction(ZElementGroup.SAND, Sand);
            RegisterDefaultAction(ZElementGroup.LINE_H, Line_H);
            RegisterDefaultAction(ZElementGroup.LINE_V, Line_V);
            RegisterDefaultAction(ZElementGroup.BOMB, Bomb);
            RegisterDefaultAction(ZElementGroup.COLOR_ERASE, Color_Erase);
            RegisterDefaultAction(ZElementGroup.SQUARE_ERASE, Square_Erase);
            RegisterDefaultAction(ZElementGroup.BALLOON, Balloon);
            RegisterDefaultAction(ZElementGroup.COIN, Coin);
            RegisterDefaultAction(ZElementGroup.BREAD_MACHINE, BreadMachine);
            RegisterDefaultAction(ZElementGroup.CIRRUS, Cirrus);
            RegisterDefaultAction(ZElementGroup.JELLY, Jelly);
            RegisterDefaultAction(ZElementGroup.TIRE, Tire);
            RegisterDefaultAction(ZElementGroup.HANOI, Hanoi);
            RegisterDefaultAction(ZElementGroup.STONE, Stone);
            RegisterDefaultAction(ZElementGroup.STATUE, Statue);
            RegisterDefaultAction(ZElementGroup.ICE, Ice);
            RegisterDefaultAction(ZElementGroup.BULB, Bulb);
            RegisterDefaultAction(ZElementGroup.WOOD, Wood);
            RegisterDefaultAction(ZElementGroup.DIAMOND, Diamond);
            RegisterDefaultAction(ZElementGroup.BOOSTER_COLLECTION, CollectionGen);
            RegisterDefaultAction(ZElementGroup.DISH, Dish);
            RegisterDefaultAction(ZElementGroup.ENERGY_BOMB, EnergyBomb);
            RegisterDefaultAction(ZElementGroup.RAINBOW_TOWEL, RainBowCake);
            RegisterDefaultAction(ZElementGroup.GIFT, GiftBox);
            RegisterDefaultAction(ZElementGroup.JAM_BOX, JamBag);
            RegisterDefaultAction(ZElementGroup.BUBBLE, Bubble);


            // These strings are the action names a table cell may hold besides "default" and the
            // empty value.
            _specialActionMap = new Dictionary<string, ZMsgAction>();
            RegisterSpecialAction(GP_IGNORE, Ignore);
            RegisterSpecialAction("genBomb", GenBomb);
            RegisterSpecialAction("genBombWithoutScore", GenBombWithoutScore);
            RegisterSpecialAction("genLineH", GenLineH);
            RegisterSpecialAction("genLineV", GenLineV);
            RegisterSpecialAction("genColorErase", GenColorErase);
            RegisterSpecialAction("genSquareErase", GenSquareErase);
            RegisterSpecialAction("genJam", GenJam);

            RegisterSpecialAction("turnSpecial", TurnSpecial);

            RegisterSpecialAction("squareLineH", SquareLineH);
            RegisterSpecialAction("squareLineV", SquareLineV);
            RegisterSpecialAction("squareBomb", SquareBomb);

            RegisterSpecialAction("magicTurnLineErase", MagicTurnLineErase);
            RegisterSpecialAction("magicTurnBombErase", MagicTurnBombErase);
            RegisterSpecialAction("magicTurnSquareErase", MagicTurnSquareErase);
            RegisterSpecialAction("rainBowCakeWithoutColor", RainBowCakeWithoutColor);
        }

        /// <summary>
        /// Add rather than the indexer, so a second registration for the same group throws instead
        /// of silently replacing the first.
        /// </summary>
        static private void RegisterDefaultAction(ZElementGroup group, ZMsgAction action)
        {
            _defaultActionMap.Add(group, action);
        }

        /// <summary>
        /// Same duplicate rule as RegisterDefaultAction, applied to action names.
        /// </summary>
        static private void RegisterSpecialAction(string specialKey, ZMsgAction action)
        {
            _specialActionMap.Add(specialKey, action);
        }

        /* Logic Related  */
        public static ZEraseMsgResponse SendMsg(ZEraseElement e,ZEraseMsg ptr, ZEraseFlow flow, ZEraseMsgResponse rsp)
        {
            // The group string is the row key. An element whose group has no row gets the response
            // back unchanged, without HandleMsg being called.
            string groupString = e.GetGroupString();
            ZTableM3Msg.Entry entry = ZTableManager.Instance.GetM3MsgByID(groupString);
            ZMsgAction handler = null;
            if (entry != null)
            {
                // ptr.msg selects the column. An empty or missing cell means this group does not
                // react to this message at all.
                string msgActionName = entry.GetValue(ptr.msg);
                if (string.IsNullOrEmpty(msgActionName))
                {
                    return rsp;
                }
                else if (msgActionName.Equals("default"))
                {
                    // TryGetValue leaves handler null when the group was never registered. The
                    // missing handler is reported below, after HandleMsg has already run.
                    _defaultActionMap.TryGetValue(e.group, out handler);
                }
                else
                {
                    _specialActionMap.TryGetValue(msgActionName, out handler);
                }

                // HandleMsg runs only for actions other than "ignore", and only after the handler
                // lookup. A false result from it vetoes the message, so the element can refuse
                // even when the table routes the message to a handler.
                if (msgActionName.Equals(GP_IGNORE) || !e.HandleMsg(ptr)) return rsp;

                if (handler != null)
                {
                    // The handler writes into rsp in place. The same object is returned below, so
                    // callers see its changes whether or not a handler ran.
                    handler(e, ptr, flow, rsp);
                }
                else
                {
                    // Reached when the cell names an action registered in neither map, or holds
                    // "default" for an unregistered group.
                    Debug.LogError("No msg action: " + msgActionName + ", group: " + e.group);
                }
            }
            return rsp;
        }
        /*Other API*/
        public static string GetMsgAction(ZEraseElement e, string msg)
        {
            // Returns null when the group has no row, and otherwise the raw cell, which may be
            // empty or "ignore".
            string id = e.GetGroupString();
            ZTableM3Msg.Entry entry = ZTableManager.Instance.GetM3MsgByID(id);
            if (entry == null) return null;
            string actionName = entry.GetValue(msg);
            return actionName;
        }

        public static bool CanHandleMsg(ZEraseElement e, string msg)
        {
            // Any non-empty action counts, including "ignore". HandleMsg is not consulted, so true
            // here does not promise that SendMsg will run a handler.
            string handler = GetMsgAction(e, msg);
            if(string.IsNullOrEmpty(handler))
            {
                return false;
            }
            else return true;
        }

        public static bool CanResponseMsg(ZEraseElement e, string msg)
        {
            // Unlike CanHandleMsg, this also treats "ignore" as no response, which matches the
            // early return in SendMsg.
            string handler = GetMsgAction(e, msg);
            if (string.IsNullOrEmpty(handler)|| string.Equals(GP_IGNORE,handler))
            {
                return false;
            }
            else return true;
        }

        public static bool ShouldNotifyOtherLv(string msg)
        {
            // The flag is read from the fixed row for other-level notification. Any cell value
            // other than exactly "true", including null, gives false.
            ZTableM3Msg.Entry entry = ZTableManager.Instance.GetM3MsgByID(GP_NOTIFY_OTHER_LEVEL);
            string notifyOtherLv =entry.GetValue(msg);
            return TRUE.Equals(notifyOtherLv);
        }

        public static bool ShouldNotifyNeighbor(string msg)
        {
            // Same lookup as ShouldNotifyOtherLv, but on the neighbour-notification row.
            ZTableM3Msg.Entry entry = ZTableManager.Instance.GetM3MsgByID(GP_NOTIFY_NEIGHBOR);
            string notifyNeighbor = entry.GetValue(msg);
            return TRUE.Equals(notifyNeighbor);
        }

        #region Element Message Handler
        /// <summary>
        /// Registered so that "default" on an empty element finds a handler and does not log an
        /// error. It adds nothing to the response.
        /// </summary>
        private static void Empty(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {

        }

        private static void Normal(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // The third NormalErase argument is true whenever the message carries a pattern name
            // other than NONE. The cell stays blocked for the configured normal-erase segment
            // count.
            resp.Erase(e)
              .Animate(bundle.prefinedAnim.NormalErase(e, 0, ptr.name != PatternName.NONE, bundle.comboEraseRound))
              .AddScore("normal")
              .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Normal_Element_Erase_Seg);
        }

        private static void Sand(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Above level 1, the element is replaced with the enum value one lower, which relies
            // on sand names for successive levels being adjacent in ZElementName. At level 1 it is
            // erased.
            if (e.level > 1)
            {
                ZElementName nextLevel = (ZElementName)((int)(e.name) - 1);
                resp.Modify(e, nextLevel, 0, bundle.prefinedAnim.SandLevelDown, null);
            }
            else
            {
                resp.Erase(e)
                .Animate(bundle.prefinedAnim.SandErase(e));
            }
        }
        public static void Line_H(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            //Pattern
            ZCoordinate startCoordinate,lastCoordinate;
            // Arguments in a fluent chain are evaluated left to right, so EraseH fills
            // startCoordinate and lastCoordinate before LineHErase reads them. Moving the Animate
            // before the Pattern would pass unassigned values. The cell is blocked for the minimum
            // block segments plus the wait segments.
            resp.Erase(e)
                .BlockCell(e.coordinate,(int)(ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG+ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG))
                .Pattern(ZPatternHelper.EraseH(bundle.eraseMap, e.coordinate, out startCoordinate, out lastCoordinate, ptr.hasJam, false))
                .Animate(bundle.prefinedAnim.LineHErase(e, startCoordinate, lastCoordinate, -1, true, true, "fx_dj_daodan_boom"))
                .AddScore("eraseStripe");
        }
        public static void Line_V(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            //Pattern
            ZCoordinate startCoordinate, lastCoordinate;
            // Vertical counterpart of Line_H, with the same rule that Pattern must come before
            // Animate so the out coordinates are set.
            resp.Erase(e)
                .BlockCell(e.coordinate, (int)(ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG + ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG))
                .Pattern(ZPatternHelper.EraseV(bundle.eraseMap, e.coordinate, out startCoordinate, out lastCoordinate, ptr.hasJam, false))
                .Animate(bundle.prefinedAnim.LineVErase(e, startCoordinate, lastCoordinate, -1, true, true, "fx_dj_daodan_boom"))
                .AddScore("eraseStripe");
        }
        /// <summary>
        /// Here the animation comes before the pattern, which is fine because BomnErase does not
        /// depend on any out value from EraseBomb.
        /// </summary>
        public static void Bomb(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            //Pattern
            resp.Erase(e)   
               .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.BOMB_ERASE_MIN_BLOCK_SEG)
                .Animate(bundle.prefinedAnim.BomnErase(e))
                .Pattern(ZPatternHelper.EraseBomb(bundle.eraseMap, e.coordinate, ptr.hasJam, false))
                .AddScore("eraseBomb");
        }
        static void Color_Erase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // EraseColor sets these four values as out arguments. Because it runs inside the first
            // Pattern call, seg is already known when BlockCell and MagicErase use it to time the
            // block and the animation.
            ZCoordinate[] coordinates = null;
            uint[] colors = null;
            uint[] levels = null;
            uint seg = 0;
            resp.Erase(e)
                .Pattern(ZPatternHelper.EraseColor(bundle.eraseMap, e,e, ptr.hasJam, out coordinates,out colors,out levels,out seg))
                .BlockCell(e.coordinate, (int)seg)
                .Animate(bundle.prefinedAnim.MagicErase(e,e,coordinates,colors,levels,seg))
                .AddScore("eraseMagic");
        }
        public static void Square_Erase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {

            List<ZCoordinate> coorIn3by3;
            // coorIn3by3 is filled by EraseSquare and then reused both for the jam area and for
            // the set of cells the spade touched.
            ZEraseMsg[] squareJamMsg = ZPatternHelper.EraseSquare(bundle.eraseMap, e, out coorIn3by3, 2, null);
            // The element's own coordinate is passed in a one-element array. The result may be
            // null, and its null-ness is forwarded below as the last argument of
            // GetCellsAffectedByItemSpade.
            ZEraseMsg jamMsg = ZPatternHelper.CreateJamArea(bundle.eraseMap, e.coordinate, (uint)0, coorIn3by3, ptr.hasJam, new ZCoordinate[] { e.coordinate });

            HashSet<ZCoordinate> has3by3JamCos = null;
            if (squareJamMsg != null){
                // has3by3JamCos stays null when EraseSquare returned no messages; it is passed on
                // as null and the AddRange below is skipped in that case.
                has3by3JamCos = new HashSet<ZCoordinate>(coorIn3by3, ZCoordinate.zero);
            }
            //道具-铲子
            List<ItemSpadeTarget> spadeTarList = ZMapPickeUtil.GetCellsAffectedByItemSpade(bundle.runtime, bundle.eraseMap, 1, bundle, has3by3JamCos, jamMsg != null);
            // Stays invalid when no spade target is found. NoEffectErase is then told there is no
            // centre, and the later block and jam steps are skipped.
            ZCoordinate centerCo = ZCoordinate.invalid;
            if (spadeTarList.Count >= 1)
            {
                // Only the first spade target is used, even when the list holds more.
                centerCo = spadeTarList[0].co;
                if (has3by3JamCos != null) bundle.spadeTarget.AddRange(has3by3JamCos); //保存铲子影响过的cell的坐标,这些cell不会产生jam
            }
            // The clear is deferred to the next timeline tick, so the saved spade cells stay
            // visible to every other message handled during this tick.
            bundle.timeline.InsertNextTickSegment(bundle, () =>
            {   //在下一个timeline tick开始的时候执行
                bundle.spadeTarget.Clear();
            });

            // Both Pattern calls accept the possibly-null results of EraseSquare and CreateJamArea
            // computed above.
            resp.Erase(e)
                .Animate(bundle.prefinedAnim.SmallCrossErase(e))
                .Animate(bundle.prefinedAnim.FlyPlane(e, "fx_cross_extra",centerCo,bundle))
                .Animate(bundle.prefinedAnim.NoEffectErase(e,centerCo != ZCoordinate.invalid))
                .Pattern(squareJamMsg)
                .Pattern(jamMsg)
                .AddScore("eraseSquare");

            if (spadeTarList.Count >= 1)
            {
                uint oncePlaneSeg = ZEraseConfig.segConfig.Square_Plane_Seg;
                // The second, single-cell square erase lands on the chosen target. Its segment
                // count is also used to block the landing cells and to delay the jam.
                resp.Pattern(ZPatternHelper.EraseSquareSquare_SingleCell(bundle.eraseMap, spadeTarList[0].co, oncePlaneSeg));
                ZEraseElement centerElement = 
                    bundle.eraseMap.GetElement(centerCo, ZElementLayer.OBJECT, ZCellShape.CENTER);
                // A multi-cell object at the target blocks every cell it covers. Otherwise only
                // the target cell is blocked.
                if (centerElement != null)
                {
                    ZCoordinate[] relatedCells = centerElement.GetCoordinates();
                    for(int i = 0;i< relatedCells.Length; i++)
                    {
                        resp.BlockCell(relatedCells[i], (int)oncePlaneSeg);
                    }
                }
                else
                {
                    resp.BlockCell(centerCo, (int)oncePlaneSeg);
                }

                // A jam is carried over if either the incoming message or the square's own cell
                // has one. It is created at the landing cell after oncePlaneSeg segments.
                bool shouldCreateJamLater = ptr.hasJam || bundle.eraseMap.GetCell(e.coordinate).hasJam;
                if (shouldCreateJamLater && centerCo != ZCoordinate.invalid)
                {
                    ZEraseMsg eraseMsg = ZPatternHelper.CreateEraseMsg("create_jam", new[] { centerCo },
                        oncePlaneSeg, 0);
                    resp.Pattern(eraseMsg);
                }

            }
            else
            {
                // No target was found. The square is still erased with its animations and score,
                // but nothing lands.
                Debug.LogError("Square_Erase");
            }
        }

        private static void Balloon(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Erased with a fixed effect and sound, then given the common-erase block time and the
            // "normal" score.
            resp.Erase(e)
                .Animate(bundle.prefinedAnim.EraseWithFx(e, "FX_balloon", 0, "m_sandbag"))
                .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                .AddScore("normal");
        }
        private static void Coin(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // The animation differs in bonus mode. Otherwise this matches Balloon.
            resp.Erase(e)
                .Animate(bundle.prefinedAnim.CoinErase(e, bundle.isInBonusMode))
                .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                .AddScore("normal");
        }
        private static void BreadMachine(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // The machine is never erased here. Each message only records a BREAD target and plays
            // the collect animation.
            resp.Target(ZElementName.BREAD).Animate(bundle.prefinedAnim.BreadCollect(e));
        }

        private static void Cirrus(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // The same step-down pattern is used by the layered obstacles below. Any name above
            // the threshold becomes the enum value one lower, and at or below the threshold the
            // element is erased. For example, the name right after CIRRUS3_2 becomes CIRRUS3_2,
            // and the next hit erases it.
            if (e.name > ZElementName.CIRRUS3_2)
            {
                resp.Modify(e, (ZElementName)((int)(e.name) - 1), 0, bundle.prefinedAnim.ModifyCirrus, null);
            }
            else
            {
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Normal_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "FX_CIRRUS1", 0, "m_window"));
            }
        }
        private static void Jelly(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Step-down as in Cirrus, using JELLY3_3 as the last value before erasing.
            if (e.name > ZElementName.JELLY3_3)
            {
                resp.Modify(e, (ZElementName)((int)(e.name) - 1), 0, bundle.prefinedAnim.ModifyJelly, null);
            }
            else
            {
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Normal_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "Fx_ice_A", 0, "m_ice"));
            }
        }
        private static void Tire(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Single-hit obstacle: erased with its effect and the normal block time, and given no
            // score.
            resp.Erase(e)
                .Animate(bundle.prefinedAnim.EraseWithFx(e, "FX_TIRE", 0, "m_tire"))
                .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Normal_Element_Erase_Seg);
        }
        private static void Hanoi(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Step-down as in Cirrus, using HANOI3_3 as the threshold.
            if (e.name > ZElementName.HANOI3_3)
            {
                resp.Modify(e, (ZElementName)((int)(e.name) - 1), 0, bundle.prefinedAnim.ModifyHanoi, null);
            }
            else
            {
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Normal_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "FX_HANOI1", 0, "m_hanno"));
            }
        }
        private static void Stone(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Step-down using STONE3_3. The final erase effect starts after a 0.2 delay.
            if (e.name > ZElementName.STONE3_3)
            {
                resp.Modify(e, (ZElementName)((int)(e.name) - 1), 0, bundle.prefinedAnim.ModifyStone, null);
            }
            else
            {
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "fx_obj_stone1", 0.2f, "m_stone"));
            }
        }
        private static void Statue(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Step-down using STATUE4_4. The final erase uses the statue-specific animation.
            if (e.name > ZElementName.STATUE4_4)
            {
                resp.Modify(e, (ZElementName)((int)(e.name) - 1), 0, bundle.prefinedAnim.ModifyStatue, null);
            }
            else
            {
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.StatueErase(e));
            }
        }
        private static void Ice(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Step-down using ICE4_4.
            if (e.name > ZElementName.ICE4_4)
            {
                resp.Modify(e, (ZElementName)((int)(e.name) - 1), 0, bundle.prefinedAnim.ModifyIce, null);
            }
            else
            {
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "FX_fengmi_A", 0, "m_honey"));
            }
        }
        private static void Bulb(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Step-down using BULB2_3. The final erase reuses NormalErase with a combo round of 1.
            if (e.name > ZElementName.BULB2_3)
            {
                resp.Modify(e, (ZElementName)((int)(e.name) - 1), 0, bundle.prefinedAnim.ModifyBulb, null);
            }
            else
            {
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.NormalErase(e,0,false,1));
            }
        }
        private static void Wood(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Modify gets no animation of its own. Instead the effect name is built from e.level,
            // so an element at level 3 plays "fx_wood_3".
            if (e.name > ZElementName.WOOD4_4)
            {
                resp.Modify(e, (ZElementName)((int)(e.name) - 1), 0, null, null)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "fx_wood_" + e.level, 0, "m_wood"));
            }
            else
            {
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Common_Element_Erase_Seg)
                    .Animate(bundle.prefinedAnim.EraseWithFx(e, "fx_wood_1", 0.2f, "m_wood"));
            }
        }
        private static void Diamond(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Blocks with a diamond-specific segment count and adds no score.
            resp.Erase(e)
                .Animate(bundle.prefinedAnim.NormalErase(e, 0, false, 1))
                .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.DIAMOND_ERASE_MIN_BLOCK_SEG);
        }
        #endregion


        #region Special Message Handler
        /// <summary>
        /// Shared by the genLineH, genLineV, genBomb, genColorErase and genSquareErase actions.
        /// Every element in a matched pattern receives the message, and only the one at ptr.center
        /// becomes the new special.
        /// </summary>
        private static void GenByPattern(ZEraseElement e,ZEraseMsg ptr,ZEraseFlow bundle,ZElementName nm, ZEraseMsgResponse resp, bool genScore = true)
        {
            // Once bonus time has reached its maximum, the element is left untouched: it is
            // neither erased nor turned.
            if (bundle.IsBonusTimeReachMax())
            {
                return;
            }
            // The centre element is erased and a special of kind nm is generated in its place.
            // Score is added here only, so a pattern scores once no matter how many elements it
            // holds.
            if (ptr.center == e.coordinate)
            {
                resp.Erase(e)
                   .Animate(bundle.prefinedAnim.CombieErase(e))
                   .Gen(e.coordinate, nm, 0, bundle.prefinedAnim.CombieTurn);
                if (genScore)
                {
                    GenScore(nm, resp);
                }
            }
            else
            {
                // Non-centre elements are erased and animated moving toward the centre coordinate.
                resp.Erase(e)
                   .Animate(bundle.prefinedAnim.CombieToSpecial(e, ptr.center));
            }
        }
        private static void GenScore(ZElementName n, ZEraseMsgResponse r)
        {
            // Only the five special kinds have a generation score. Any other name throws, so
            // GenByPattern must not be called with other names while genScore is true.
            switch (n)
            {
                case ZElementName.LINE_H:
                case ZElementName.LINE_V:
                    r.AddScore("genStripe");
                    break;
                case ZElementName.BOMB:
                    r.AddScore("genBomb");
                    break;
                case ZElementName.COLOR_ERASE:
                    r.AddScore("genMagic");
                    break;
                case ZElementName.SQUARE_ERASE:
                    r.AddScore("genSquare");
                    break;
                default:
                    throw new System.Exception(n.ToString());
            }
        }
        private static void Ignore(ZEraseElement e,ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            
        }
        /// <summary>
        /// The four Gen wrappers below all go through GenByPattern with the default genScore of
        /// true.
        /// </summary>
        private static void GenBomb(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            GenByPattern(e,ptr,bundle, ZElementName.BOMB,resp);
        }
        private static void GenLineH(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            GenByPattern(e, ptr, bundle, ZElementName.LINE_H, resp);
        }
        private static void GenLineV(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            GenByPattern(e, ptr, bundle, ZElementName.LINE_V, resp);
        }
        private static void GenColorErase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            GenByPattern(e, ptr, bundle, ZElementName.COLOR_ERASE, resp);
        }
        private static void GenSquareErase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            GenByPattern(e, ptr, bundle, ZElementName.SQUARE_ERASE, resp);
        }
        private static void GenBombWithoutScore(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Unlike the other Gen actions, this skips the bonus-time check and the centre logic.
            // It turns the receiving element itself into a bomb and adds no score.
            resp.Modify(e, ZElementName.BOMB, 0f, bundle.prefinedAnim.ModifyBooster,null);
        }
        static private void GenJam(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow flow, ZEraseMsgResponse resp)
        {
            // A jam is generated only when the cell has no element on the SAND layer. Otherwise
            // nothing is added.
            ZEraseElement targetSand = flow.eraseMap.GetElement(e.coordinate, ZElementLayer.SAND, ZCellShape.CENTER);
            if(targetSand==null)
                resp.Gen(e.coordinate, ZElementName.JAM, 0, flow.prefinedAnim.GenJam);
        }


        private static void TurnSpecial(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // specialNames and specialRates are parallel arrays, so index i of the weights must
            // stay the weight for index i of the names. The weights come from game-config row 1.
            ZElementName[] specialNames = new ZElementName[] { ZElementName.LINE_H, ZElementName.LINE_V, ZElementName.BOMB };
            ZTableGameConfig.Entry entry = ZTableManager.Instance.GetGameConfigByID(1);
            int[] specialRates = new int[] { entry.M3ResStepLineH, entry.M3ResStepLineV, entry.M3ResStepBomb };
            ZElementName specialTarget = ZEraseRandom.RandomElementByWeight(specialNames, specialRates);
            // The element is replaced in place by the randomly chosen special, and a bonus-time
            // score is added.
            resp.Modify(e, specialTarget, 0, bundle.prefinedAnim.BonusModeTurnSpecial, null)
                .AddScore("bonus_time");
        }
        private static void CollectionGen(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // The level comes from the element table, not from e.level. Above level 1, the element
            // becomes the table Id minus one.
            ZTableM3Element.Entry tEntry = ZTableManager.Instance.GetM3ElementByID(e.name);
            if (tEntry.Level > 1)
            {   //还可以继续升级
                resp.Modify(e, (ZElementName)((int)(tEntry.Id) - 1), 0, bundle.prefinedAnim.CollectionGenModify, null);
                return;
            }
            //升级
            ZCoordinate genCo = bundle.collectionGen;
            if (genCo == ZCoordinate.invalid)
            {
                genCo = ZMapPickeUtil.CollectionGen(bundle.eraseMap, e.coordinate, resp.GetUnstableCoodinats());
            }
            else bundle.collectionGen = ZCoordinate.invalid;
            // This stays NULL for any name other than the three GEN1 names.
            ZElementName nextLevelGen = ZElementName.NULL;
            if (e.name == ZElementName.COLLECTION1_GEN1) nextLevelGen = ZElementName.COLLECTION1;
            else if (e.name == ZElementName.COLLECTION2_GEN1)
            {
                nextLevelGen = ZElementName.COLLECTION2;
            }
            else if (e.name == ZElementName.COLLECTION3_GEN1)
            {
                nextLevelGen = ZElementName.COLLECTION3;
            }
            if (genCo != ZCoordinate.invalid)
            {
                ZEraseElement genElement = bundle.eraseMap.GetElement(genCo, ZElementLayer.OBJECT, ZCellShape.CENTER);
                int animSeg;
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Collection_Min_Block_Seg)
                    .Animate(bundle.prefinedAnim.CollectionGen(e, genCo, nextLevelGen, out animSeg));
                // The animation length in segments is converted to seconds. For example, 10
                // segments at 0.05 seconds per segment gives a 0.5 second wait before the
                // collection appears.
                float waitTime = animSeg*ZEraseConfig.segConfig.SecPerSeg;
                // An empty target cell gets a new element. An occupied one is modified into the
                // collection and blocked for the animation length.
                if (genElement == null)
                {
                    resp.Gen(genCo, nextLevelGen, waitTime, null, null);
                }
                else
                {
                    resp.Modify(genElement, nextLevelGen, waitTime, null, null)
                        .BlockCell(genElement.coordinate, animSeg);
                }
            }
            else
            {
                // With no drop cell, the generator turns itself into the collection.
                resp.Modify(e, nextLevelGen, 0, bundle.prefinedAnim.CollectionGenModify, null);
            }
        }
        private static void Dish(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // The dish's level is kept in the element's common values. It is decremented directly
            // on e, not through the response, so the change is immediate. A dish at level 3
            // records PLANT twice before it is erased on the third hit.
            int dishLv = e.GetCommonValue(ZEraseElement.CommonIntKey.LEVEL);
            if (dishLv > 1)
            {
                resp.Target(ZElementName.PLANT).Animate(bundle.prefinedAnim.DishErase(e));
                e.SetCommonValue(ZEraseElement.CommonIntKey.LEVEL, dishLv - 1);
            }
            else
            {
                resp.Erase(e).Target(ZElementName.PLANT).Animate(bundle.prefinedAnim.DishErase(e));
            }
        }

        private static void EnergyBomb(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Only a bomb whose energy has reached exactly 0 goes off. It clears its row and
            // column, and also erases any CIRRUS-layer element on its own cell.
            if (e.energy == 0)
            {
                ZCoordinate startCoordinateH, lastCoordinatetH, startCoordinateV, lastCoordinateV;
                // The jam flag comes from the bomb's own element, not from ptr.hasJam, and it is
                // used for both lines.
                bool hasJam = ZPatternHelper.HasJamsInElements(bundle.eraseMap, new[] { e });
                ZEraseElement cirrusLiEle = bundle.eraseMap.GetElement(e.coordinate, ZElementLayer.CIRRUS, ZCellShape.CENTER);
                if (cirrusLiEle != null)
                {
                    resp.Erase(cirrusLiEle)
                        .BlockCell(cirrusLiEle.coordinate, (int)ZEraseConfig.segConfig.Normal_Element_Erase_Seg)
                        .Animate(bundle.prefinedAnim.EraseWithFx(cirrusLiEle, "FX_CIRRUS1", 0, "m_window"));
                }

                // Both Pattern calls come before the line animations, so all four out coordinates
                // are set before they are read.
                resp.Erase(e)
                    .Animate(bundle.prefinedAnim.IncreaseEnergy(e))
                    .Animate(bundle.prefinedAnim.NormalErase(e, 0, false, 1))
                    .Pattern(ZPatternHelper.EraseH(bundle.eraseMap, e.coordinate, out startCoordinateH, out lastCoordinatetH, hasJam, false))
                    .Pattern(ZPatternHelper.EraseV(bundle.eraseMap, e.coordinate, out startCoordinateV, out lastCoordinateV, hasJam, true))
                    .Animate(bundle.prefinedAnim.LineHErase(e, startCoordinateH, lastCoordinatetH, e.color, true, true, "fx_dj_daodan_b"))
                    .Animate(bundle.prefinedAnim.LineVErase(e, startCoordinateV, lastCoordinateV, e.color, true, true, "fx_dj_daodan_b"));
                return;
            }
            else if (e.energy > 0)
            {
                // Positive energy only plays the increase animation. The element stays and no
                // pattern or score is added.
                resp.Animate(bundle.prefinedAnim.IncreaseEnergy(e));
            }
            else
            {
                Debug.LogError("能量值小于0！出问题了");
            }

        }
        private static void RainBowCake(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // A message with color 0 carries no color and changes nothing.
            if (ptr.color > 0) //needs color to erase
            {
                // The remaining colours are a bit mask. A stored 0 means it was never set, so it
                // is parsed from e.param, and int.Parse throws if param is not a number.
                int colors = e.GetCommonValue(ZEraseElement.CommonIntKey.COLOR);
                if (colors == 0) colors = int.Parse(e.param);
                System.Array allColors = System.Enum.GetValues(typeof(RainBowColor));
                // ptr.color is used as an index into RainBowColor's values in declaration order,
                // and the value at that index is the colour's bit flag.
                int curColorFlag = (int)allColors.GetValue(ptr.color);
                if ((colors & curColorFlag) == curColorFlag)
                {
                    int anti = ~curColorFlag;
                    colors = colors & anti;
                    // The hit colour's bit is cleared. A remaining mask of exactly 1 means no
                    // colour is left, so the cake is erased. For example, a mask of 3 hit by flag
                    // 2 leaves 1 and is erased, while a mask of 11 hit by flag 2 leaves 9 and only
                    // records a TOWEL target.
                    if (colors != 1)
                    {
                        e.SetCommonValue(ZEraseElement.CommonIntKey.COLOR, colors);
                        resp.Target(ZElementName.TOWEL).Animate(bundle.prefinedAnim.RainBowErase(e, ptr.color, false));
                    }
                    else
                    {
                        e.SetCommonValue(ZEraseElement.CommonIntKey.COLOR, colors);
                        resp.Erase(e).Target(ZElementName.TOWEL).Animate(bundle.prefinedAnim.RainBowErase(e, ptr.color, true));
                    }
                }
            }
        }

        private static void RainBowCakeWithoutColor(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Removes one colour without the message naming it. The mask handling is the same as
            // in RainBowCake.
            int colors = e.GetCommonValue(ZEraseElement.CommonIntKey.COLOR);
            if (colors == 0) colors = int.Parse(e.param);
            System.Array allColors = System.Enum.GetValues(typeof(RainBowColor));
            int[] yarnColors = ZEraseDefine.GetTowelColors();
            // Towel colours are scanned from the last to the first, and the break stops after the
            // first colour still present, so each message removes at most one. If none is present,
            // nothing is added.
            for (int y = yarnColors.Length - 1; y >= 0; y--)
            {
                int targetColor = yarnColors[y];
                int curColorFlag = (int)allColors.GetValue(targetColor);
                if ((colors & curColorFlag) == curColorFlag)
                {
                    int anti = ~curColorFlag;
                    colors = colors & anti;
                    if (colors != 1)
                    {
                        e.SetCommonValue(ZEraseElement.CommonIntKey.COLOR, colors);
                        resp.Target(ZElementName.TOWEL).Animate(bundle.prefinedAnim.RainBowErase(e, targetColor, false));
                    }
                    else
                    {
                        e.SetCommonValue(ZEraseElement.CommonIntKey.COLOR, colors);
                        resp.Erase(e).Target(ZElementName.TOWEL).Animate(bundle.prefinedAnim.RainBowErase(e, targetColor, true));
                    }
                    break;
                }
            }
        }
        private static void GiftBox(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Step-down as in Cirrus, using GIFT4_4. Below that, the box opens and drops an
            // element.
            if (e.name > ZElementName.GIFT4_4)
            {
                resp.Modify(e, (ZElementName)((int)(e.name) - 1), 0, bundle.prefinedAnim.GiftBoxModify, null);
                return;
            }
            //升级
            ZCoordinate genCo = bundle.collectionGen;
            if (genCo == ZCoordinate.invalid)
            {
                genCo = ZMapPickeUtil.GiftBoxDrop(bundle.eraseMap, e.coordinate, resp.GetUnstableCoodinats());
            }
            else bundle.collectionGen = ZCoordinate.invalid;

            // The dropped element's name is chosen by the map's creator. Its table entry supplies
            // the layer used to check whether the target cell is already occupied.
            ZElementName res = bundle.eraseMap.creator.GiftBoxDrop();

            ZTableM3Element.Entry tEntry = ZTableManager.Instance.GetM3ElementByID(res);

            if (genCo != ZCoordinate.invalid)
            {
                ZEraseElement genElement = bundle.eraseMap.GetElement(genCo,tEntry.Layer, ZCellShape.CENTER);
                int animSeg;
                resp.Erase(e)
                    .BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.Collection_Min_Block_Seg)
                    .Animate(bundle.prefinedAnim.GiftBox(e, genCo, res, out animSeg));
                float waitTime = animSeg * ZEraseConfig.segConfig.SecPerSeg;
                // The drop cell is blocked for the animation length whether it gets a new element
                // or a modified one.
                resp.BlockCell(genCo, animSeg);
                //传进去一个回掉,当游戏棋盘上推出来一个新的棋子之后,这个棋子所对应的ZEraseElement会存在,让游戏的棋盘立刻把这个消息传递给这个新棋子
                System.Action<ZEraseElement> handleMsg = (newElement) =>
                 {
                     // The same ptr object is captured, so the new element receives the message
                     // that opened the box.
                     newElement.HandleMsg(ptr);
                 };
                if (genElement == null)
                {
                    resp.Gen(genCo, res, waitTime, null, handleMsg);
                }
                else
                {
                    resp.Modify(genElement, res, waitTime, null, handleMsg);
                }
            }
            else
            {
                // With no drop cell, the box itself turns into the dropped element.
                resp.Modify(e, res, 0, bundle.prefinedAnim.GiftBoxModify, null);
            }
        }
        private static void JamBag(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Step-down using JAM_BOX2_3. At or below that, the box erases its row and column.
            if (e.name > ZElementName.JAM_BOX2_3)
            {
                resp.Modify(e, (ZElementName)((int)(e.name) - 1), 0, bundle.prefinedAnim.JamBagModify, null);
                return;
            }
            ZCoordinate startCoordinateH, lastCoordinatetH, startCoordinateV, lastCoordinateV;
            // This is fixed to true, so both lines spread jam regardless of the incoming message.
            bool hasJam = true;
            resp.Erase(e)
                .Animate(bundle.prefinedAnim.EraseWithFx(e,"FX_jam_bag1",0,"m_gift_box"))
                .Pattern(ZPatternHelper.EraseH(bundle.eraseMap, e.coordinate, out startCoordinateH, out lastCoordinatetH, hasJam, false))
                .Pattern(ZPatternHelper.EraseV(bundle.eraseMap, e.coordinate, out startCoordinateV, out lastCoordinateV, hasJam, true))
                .Animate(bundle.prefinedAnim.LineHErase(e, startCoordinateH, lastCoordinatetH, e.color,false, true, "fx_dj_daodan_b"))
                .Animate(bundle.prefinedAnim.LineVErase(e, startCoordinateV, lastCoordinateV, e.color, false, true, "fx_dj_daodan_b"));
        }

        private static void Bubble(ZEraseElement e ,ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Erased with its own animation. No block time or score is added.
            resp.Erase(e).Animate(bundle.prefinedAnim.BubbleErase(e));
        }
        #endregion

        #region Special Special message
        private static void SquareLineH(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            //Pattern
            ZCoordinate startCoordinate, lastCoordinate;
            // This does the same work as Line_H, but the element itself is not erased and the
            // block uses only the minimum segments, without the wait segments.
            resp.BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG)
                .Pattern(ZPatternHelper.EraseH(bundle.eraseMap, e.coordinate, out startCoordinate, out lastCoordinate, ptr.hasJam, false))
                .Animate(bundle.prefinedAnim.LineHErase(e, startCoordinate, lastCoordinate, -1, true, true, "fx_dj_daodan_boom"))
                .AddScore("eraseStripe");
        }
        private static void SquareLineV(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            //Pattern
            ZCoordinate startCoordinate, lastCoordinate;
            // Vertical counterpart of SquareLineH. The element is again not erased.
            resp.BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG)
                .Pattern(ZPatternHelper.EraseV(bundle.eraseMap, e.coordinate, out startCoordinate, out lastCoordinate, ptr.hasJam, false))
                .Animate(bundle.prefinedAnim.LineVErase(e, startCoordinate, lastCoordinate, -1, true, true, "fx_dj_daodan_boom"))
                .AddScore("eraseStripe");
        }
        /// <summary>
        /// Bomb pattern without erasing the element itself. The order of Animate and Pattern does
        /// not matter here.
        /// </summary>
        private static void SquareBomb(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            //Pattern
            resp.BlockCell(e.coordinate, (int)ZEraseConfig.segConfig.BOMB_ERASE_MIN_BLOCK_SEG)
                .Animate(bundle.prefinedAnim.BomnErase(e))
                .Pattern(ZPatternHelper.EraseBomb(bundle.eraseMap, e.coordinate, ptr.hasJam, false))
                .AddScore("eraseBomb");
        }
        #endregion

        #region Magic Turn
        private static void MagicTurnLineErase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle , ZEraseMsgResponse resp)
        {
            // r values of 0 or below choose LINE_V and anything else chooses LINE_H. With bounds 0
            // and 2, a roll of 0 gives vertical and a roll of 1 gives horizontal.
            int r = ZEraseRandom.Range(0,2);
            ZElementName nm = r <= 0 ? ZElementName.LINE_V : ZElementName.LINE_H;
            resp.Modify(e, nm, 0, bundle.prefinedAnim.MagicTurnElement, null);
        }
        private static void MagicTurnBombErase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Turns the element into a bomb in place with the magic-turn animation and no score.
            resp.Modify(e, ZElementName.BOMB, 0, bundle.prefinedAnim.MagicTurnElement, null);
        }
        private static void MagicTurnSquareErase(ZEraseElement e, ZEraseMsg ptr, ZEraseFlow bundle, ZEraseMsgResponse resp)
        {
            // Same as MagicTurnBombErase, but the target is a square erase.
            resp.Modify(e,ZElementName.SQUARE_ERASE, 0, bundle.prefinedAnim.MagicTurnElement, null);
        }
        #endregion
    }
}
