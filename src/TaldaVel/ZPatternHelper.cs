/*
 * Builds ZEraseMsg values that describe timed erase, jam-creation and notification effects on a
 * ZEraseMap. Most builders get their cells from ZMapPickeUtil. Each builder gives every cell a
 * segDelay taken from ZEraseConfig.segConfig, usually scaled by the cell's distance from an
 * origin. Erase messages of one effect share a group_id from GetUniqueId. Jam spreading is carried
 * by separate "create_jam" messages, usually timed JAM_GEN_PRE_SEG before the erase at the same
 * cell. The id counter is static state shared by every builder, and Reset rewinds it so ids start
 * again from 1.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace TaldaVel
{
    public static class ZPatternHelper
    {
        /// <summary>
        /// Last id handed out; zero means no id has been issued since start or the last Reset.
        /// </summary>
        private static uint G_id;
        /// <summary>
        /// Pre-increments, so the first id after a reset is 1, and every id is unique until Reset
        /// is called or the uint counter wraps.
        /// </summary>
        public static uint GetUniqueId()
        {
            return ++G_id;
        }
        /// <summary>
        /// After this, GetUniqueId returns 1 again, so ids issued before the reset can repeat.
        /// </summary>
        public static void Reset()
        {
            G_id = 0;
        }
        #region Erase Messag

        #region Common
        /// <summary>
        /// Leaves center, shape, group_id and hasJam at their ZEraseMsg defaults; callers that need
        /// grouping set group_id on the returned message themselves.
        /// </summary>
        public static ZEraseMsg CreateEraseMsg(string msg, ZCoordinate[] elements, uint segDelay = 0, uint segCount = 0)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = msg;
            msgBean.elements = elements;
            msgBean.segDelay = segDelay;
            msgBean.segCount = segCount;
            return msgBean;
        }

        /// <summary>
        /// Single-cell notification whose center is the cell itself, tied to the caller's group
        /// instead of a fresh id.
        /// </summary>
        public static ZEraseMsg SameLevelPattern(ZCoordinate co,uint msgGroupId)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.group_id = msgGroupId;
            msgBean.msg = "other_level_notify";
            msgBean.elements = new ZCoordinate[] { co };
            msgBean.center = co;
            msgBean.shape = ZCellShape.CENTER;
            return msgBean;
        }
        /// <summary>
        /// The set is copied into an array, so the element order is whatever order the HashSet
        /// enumerates; no center is set.
        /// </summary>
        public static ZEraseMsg NeighborPattern(HashSet<ZCoordinate> cos, uint msgGroupId, int color)
        {
            ZCoordinate[] arr = new ZCoordinate[cos.Count];
            cos.CopyTo(arr);
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.group_id = msgGroupId;
            msgBean.msg = "neighbor_notify";
            msgBean.elements = arr;
            msgBean.shape = ZCellShape.CENTER;
            msgBean.color = color;

            return msgBean;
        }
        #endregion

        #region swap
        /// <summary>
        /// Only one coordinate is sent: from's if from belongs to a special group, otherwise to's,
        /// whether or not to is special. hasJam is true if either swapped cell currently holds jam.
        /// </summary>
        public static ZEraseMsg SwapPattern(ZEraseMap map,ZEraseElement from,ZEraseElement to)
        {
            ZEraseCell cell_from = map.GetCell(from.coordinate);
            ZEraseCell cell_to = map.GetCell(to.coordinate);
            ZEraseMsg msg = new ZEraseMsg();
            msg.msg = "swap";
            msg.hasJam = cell_from.hasJam || cell_to.hasJam;
            ZEraseElement e = ZEraseDefine.IsSpecialElement(from.group) ? from : to;
            msg.elements = new ZCoordinate[] { e.coordinate };
            return msg;
        }
        /// <summary>
        /// Unlike the map overload, this sends both coordinates, uses ef as the center and leaves
        /// hasJam unset.
        /// </summary>
        public static ZEraseMsg SwapPattern(ZEraseElement ef,ZEraseElement et)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = "swap";
            msgBean.elements = new ZCoordinate[]{ef.coordinate,et.coordinate};
            msgBean.center = ef.coordinate;
            msgBean.shape = ZCellShape.CENTER;

            return msgBean;
        }
        public static ZEraseMsg DoubleTapPattern(ZCoordinate c)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = "double_tap";
            msgBean.elements = new ZCoordinate[]{c};
            msgBean.center = c;
            msgBean.shape = ZCellShape.CENTER;

            return msgBean;
        }
        #endregion

        #region ERASE Bomb H V
        /// <summary>
        /// One message covers all given cells, so every cell shares the same delay and the same
        /// center.
        /// </summary>
        public static ZEraseMsg CreateJamPattern(ZCoordinate[] cos,ZCoordinate center,uint delay = 0)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = "create_jam";
            msgBean.elements = cos;
            msgBean.center = center;
            msgBean.shape = ZCellShape.CENTER;
            msgBean.segDelay = delay;
            return msgBean;
        }

        public static ZEraseMsg SpadeTapPattern(ZCoordinate c,uint delay)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = "spade_tap";
            msgBean.elements = new ZCoordinate[]{c};
            msgBean.center = c;
            msgBean.segDelay = delay;
            msgBean.shape = ZCellShape.CENTER;	
            
            return msgBean;
        }
        public static ZEraseMsg BoomSetTapPattern(ZCoordinate c)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = "boomset_tap";
            msgBean.elements = new ZCoordinate[]{c};
            msgBean.center = c;
            msgBean.shape = ZCellShape.CENTER;	
            
            return msgBean;
        }
        public static ZEraseMsg SpadeItemNormalPattern(ZCoordinate c,uint delay)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = "spade_item_normal";
            msgBean.elements = new ZCoordinate[]{c};
            msgBean.shape = ZCellShape.CENTER;	
            msgBean.segDelay = delay;
            return msgBean;
        }

		/// <summary>
		/// The float delay is truncated by the uint cast, so 12.7 becomes 12. Returns null when
		/// JamH picks no cells, so callers must check before adding.
		/// </summary>
		public static ZEraseMsg CreateJamH(ZEraseMap map, ZCoordinate co, float delay)
        {
            ZCoordinate[] arr = ZMapPickeUtil.JamH(map, co).ToArray();
            if (arr.Length > 0)
            {
                return ZPatternHelper.CreateJamPattern(arr, co, (uint)delay);
            }
            return null;
        }
        /// <summary>
        /// Vertical twin of CreateJamH, with the same truncation and the same null result when
        /// nothing is picked.
        /// </summary>
        public static ZEraseMsg CreateJamV(ZEraseMap map, ZCoordinate co, float delay)
        {
            ZCoordinate[] arr = ZMapPickeUtil.JamV(map, co).ToArray();
            if (arr.Length > 0)
            {
                return ZPatternHelper.CreateJamPattern(arr, co, (uint)delay);
            }
            return null;
        }
        /// <summary>
        /// A false hasJam is upgraded from the center cell's current jam state; a missing center
        /// cell keeps it false. Returns null unless jam is present and the area has at least one
        /// cell.
        /// </summary>
        public static ZEraseMsg CreateJamArea(ZEraseMap map, ZCoordinate center, uint delay, List<ZCoordinate> area, bool hasJam, params ZCoordinate[] src)
        {
            if (!hasJam)
            {
                ZEraseCell cell = map.GetCell(center);
                if (cell != null)
                {
                    hasJam = cell.hasJam;
                }
            }
            if (hasJam && area.Count > 0)
            {
                return ZPatternHelper.CreateJamPattern(area.ToArray(), center, delay);
            }
            return null;
        }
        /// <summary>
        /// Walks the cells that SameLineWithDirection returns, and uses index i as the step count
        /// for timing. For cell i the erase is at WAIT + GAP*i + JAM_GEN_PRE and its create_jam is
        /// at WAIT + GAP*i. With WAIT=4, GAP=2, PRE=3 and i=2, the erase is at 11 and the jam at 8.
        /// hasJam is a by-value copy, so changes here never reach the caller or the other
        /// direction. The result is the last list entry, which may be ZCoordinate.invalid. The list
        /// must hold at least one entry, or the final indexer throws.
        /// </summary>
        static ZCoordinate FillInLineMsgByDirection(ZEraseMap map, ZCoordinate co, ZDirection dir, uint msgGroup, bool hasJam, List<ZEraseMsg> eraseMsgs,bool isBooster = false)
        {
            uint delay = ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG;
            uint count = ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG;
            uint gap = ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG;
            uint jamDelay = ZEraseConfig.segConfig.JAM_GEN_PRE_SEG;

            ZEraseCell cell = map.GetCell(co);
            // The origin's own jam can only switch the flag on, never off.
            hasJam = cell.hasJam ? true : hasJam;
            List<ZCoordinate> lines = ZMapPickeUtil.SameLineWithDirection(map, co, dir);
            for (int i = 0; i < lines.Count; i++)
            {
                ZCoordinate c = lines[i];
                // Invalid entries are skipped but still use up an index, so later cells keep their
                // spacing in time.
                if (c != ZCoordinate.invalid)
                {
                    // Erase messages join the caller's group; the create_jam messages below are
                    // left ungrouped.
                    ZEraseMsg msg = CreateEraseMsg("line_erase", new ZCoordinate[] { c }, delay + gap * (uint)i + jamDelay, count);
                    msg.group_id = msgGroup;
                    eraseMsgs.Add(msg);
                    cell = map.GetCell(c);
                    // While jam is being carried, cells that accept jam get a create_jam. A cell
                    // that cannot hold jam stops the spread for the rest of this direction, unless
                    // the caller is a booster.
                    if (hasJam)
                    {
                        //如果这个位置可以放jam
                        if (cell.canGenJam)
                        {
                            if (!cell.hasJam)//如果已经有jam了，就不要重复生成
                            {
                                msg = CreateEraseMsg("create_jam", new ZCoordinate[] { c }, delay + gap * (uint)i, count);
                                eraseMsgs.Add(msg);
                            }
                        }
                        else//JameBooster的产生的jam，可以替换掉不能放jam的普通元素。
                        {
                            if (!isBooster)
                            {
                                hasJam = false;
                            }
                        }
                    }
                    //只有这个位置有jam，并且可以产生jam,才可以继续产生jam.
                    else if(cell.hasJam && cell.canGenJam)
                    {
                        // Spreading restarts from the next cell. This cell already holds jam, so
                        // it gets no create_jam of its own.
                        hasJam = true;
                    }

                }
            }
            // Callers compare this to ZCoordinate.invalid to decide whether the line reached a
            // real end cell.
            return lines[lines.Count - 1];
        }
        /// <summary>
        /// Builds one row sweep through co. The left and right halves share a single group id. The
        /// left half is appended to the list before the right half.
        /// </summary>
        public static ZEraseMsg[] EraseH(ZEraseMap map, ZCoordinate co, out ZCoordinate left, out ZCoordinate right, bool hasJam, bool ignoreCenter = true, bool isBooster = false)
        {
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();
            uint msgGroup = ZPatternHelper.GetUniqueId();

            // The center erase starts at delay 0, ahead of the directional cells, which all wait
            // at least LINE_ERASE_WAIT_SEG.
            if (!ignoreCenter)
            {
                ZEraseMsg msgBean = CreateEraseMsg("line_erase", new ZCoordinate[] { co }, 0, ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG);
                msgBean.group_id = msgGroup;
                eraseMsgs.Add(msgBean);
            }
            // This depends only on the caller's flag. The center cell's own jam is checked
            // separately inside FillInLineMsgByDirection, so a jammed center can spread jam along
            // the line without getting a create_jam itself here.
            if (hasJam)
            {
                ZEraseMsg msgBean = CreateEraseMsg("create_jam", new ZCoordinate[] { co }, 0, 0);
                eraseMsgs.Add(msgBean);
            }
            int outValue = ZEraseConfig.segConfig.LINE_ERASE_EFFECT_OUT;

            left = FillInLineMsgByDirection(map, co, ZDirection.LEFT, msgGroup, hasJam, eraseMsgs, isBooster);
            // With no valid end cell, the end point is placed LINE_ERASE_EFFECT_OUT cells beyond
            // the left edge, for example x = -2 when the value is 2.
            if (left == ZCoordinate.invalid)
            {
                left = new ZCoordinate(-outValue, co.y);
            }


            right = FillInLineMsgByDirection(map, co, ZDirection.RIGHT, msgGroup, hasJam, eraseMsgs, isBooster);
            if (right == ZCoordinate.invalid)
            {
                // Mirrors the left case past the last column: with width 9 and an out value of 2,
                // right becomes (10, co.y).
                right = new ZCoordinate(map.width + outValue - 1, co.y);
            }

            return eraseMsgs.ToArray();
        }
        /// <summary>
        /// Column version of EraseH. TOP falls back to y = height + out - 1 and BOTTOM to y = -out,
        /// so y grows toward TOP.
        /// </summary>
        public static ZEraseMsg[] EraseV(ZEraseMap map, ZCoordinate co, out ZCoordinate up, out ZCoordinate down, bool hasJam, bool ignoreCenter = true ,bool isBooster = false)
        {
            List<ZEraseMsg> eraseMsgs = new List<ZEraseMsg>();
            uint msgGroup = ZPatternHelper.GetUniqueId();

            if (!ignoreCenter)
            {
                ZEraseMsg msgBean = CreateEraseMsg("line_erase", new ZCoordinate[] { co }, 0, ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG);
                msgBean.group_id = msgGroup;
                eraseMsgs.Add(msgBean);
            }
            if (hasJam)
            {
				ZEraseMsg msgBean = CreateEraseMsg("create_jam", new ZCoordinate[] { co }, 0, 0);
                eraseMsgs.Add(msgBean);
            }

            int outValue = ZEraseConfig.segConfig.LINE_ERASE_EFFECT_OUT;
            up = FillInLineMsgByDirection(map, co, ZDirection.TOP, msgGroup, hasJam, eraseMsgs, isBooster);
            if (up == ZCoordinate.invalid)
            {
                up = new ZCoordinate(co.x, map.height + outValue - 1);
            }

            down = FillInLineMsgByDirection(map, co, ZDirection.BOTTOM, msgGroup, hasJam, eraseMsgs, isBooster);
            if (down == ZCoordinate.invalid)
            {
                down = new ZCoordinate(co.x, -outValue);
            }

            return eraseMsgs.ToArray();
        }
        #endregion

        #region ERASE BOMB

        /// <summary>
        /// Erases the Bomb area in square rings: each cell's delay grows with its Chebyshev
        /// distance from co.
        /// </summary>
        public static ZEraseMsg[] EraseBomb(ZEraseMap map,ZCoordinate co,bool hasJam,bool ignoreCenter = true)
        {
            List<ZCoordinate> cos = ZMapPickeUtil.Bomb(map, co,ignoreCenter);

            // Returns before taking a group id, so an empty blast uses up no id.
            if (cos.Count <= 0)
                return null;
            ZEraseCell cell = map.GetCell(co);
            uint msgGroup = ZPatternHelper.GetUniqueId();
			// Jam comes from either the caller or the center cell; a cell without jam cannot turn
			// the flag off.
			hasJam = cell.hasJam ? true : hasJam;
			List<ZEraseMsg> msgs = new List<ZEraseMsg>();

            if (hasJam)
            {
				ZEraseMsg msgBean = CreateEraseMsg("create_jam", new ZCoordinate[] { co }, 0, ZEraseConfig.segConfig.BOMB_ERASE_MIN_BLOCK_SEG);
                msgs.Add(msgBean);
			}
            uint gap = ZEraseConfig.segConfig.BOMB_ERASE_GAP_SEG;
            uint jamDelay = ZEraseConfig.segConfig.JAM_GEN_PRE_SEG;
            uint blcok = ZEraseConfig.segConfig.BOMB_ERASE_MIN_BLOCK_SEG;
            foreach(ZCoordinate c in cos)
            {
                // Chebyshev distance, so diagonal neighbours share a ring. With gap=3, PRE=2 and
                // offset (+2,-1), dis=2, the erase is at 8 and the jam at 6.
                int dis = Mathf.Max(Mathf.Abs(c.x - co.x),Mathf.Abs(c.y - co.y));
                ZEraseMsg msg = CreateEraseMsg("bomb_erase", new ZCoordinate[]{c}, gap * (uint)dis + jamDelay,blcok);
                msg.group_id = msgGroup;
                msgs.Add(msg);
                if(hasJam)
                {
					// Jam is timed JAM_GEN_PRE_SEG before the same cell's erase and gets no group
					// id.
					msg = CreateEraseMsg("create_jam", new ZCoordinate[] { c }, gap * (uint)dis , 0);
                    msgs.Add(msg);
                }
            }
            return msgs.ToArray();
        }

        #endregion

        #region Erase Color

        /// <summary>
        /// Picks the colour targets and plans one ray per target. When target.color is 0 or below,
        /// MaxColor chooses the cells; otherwise all cells of target.color are chosen. Ray i starts
        /// at rayDelay + interval*i and flies for distance/speed, capped at
        /// MAGIC_ERASE_RAY_MAX_SEG. rayFinishTime is the latest arrival plus
        /// MAGIC_ERASE_FINISH_DELAY_SEG. With start delays 0, 4 and 8 and fly times 10, 3 and 7,
        /// the arrivals are 10, 7 and 15, so finishMax is 15.
        /// </summary>
        private static bool EraseColorBase(ZEraseMap map, ZEraseElement e, ZEraseElement target, out ZCoordinate[] targets, out uint[] delays, 
                                out uint[] flyTimes, out uint rayFinishTime)
        {
            uint rayDelay = ZEraseConfig.segConfig.MAGIC_ERASE_RAY_DELAY;
            rayDelay = 60;
            uint interval = ZEraseConfig.segConfig.MAGIC_ERASE_RAY_INTERVAL;
            List<ZCoordinate> cos = new List<ZCoordinate>();
            if (target.color <= 0)
            {
                cos = ZMapPickeUtil.MaxColor(map);
            }
            else
            {
                cos = ZMapPickeUtil.SameColor(map, target.color);
            }

            // All out values are cleared on failure, so callers must test the bool before using
            // them.
            if (cos.Count <= 0)
            {
                targets = null;
                delays = flyTimes = null;
                rayFinishTime = 0;
                return false;
            }
            uint finishMax = 0;
            List<uint> flyTimeList = new List<uint>();
            List<uint> delayList = new List<uint>();
            float dis;
            for (int i = 0; i < cos.Count; i++)
            {
                dis = Vector2.Distance(e.coordinate.ToMapPosition(), cos[i].ToMapPosition());
                // The capped distance/speed value is a float; the uint cast truncates it toward
                // zero.
                uint time = (uint)Mathf.Min(ZEraseConfig.segConfig.MAGIC_ERASE_RAY_MAX_SEG, dis / ZEraseConfig.segConfig.MAGIC_ERASE_RAY_SPEED);
                flyTimeList.Add(time);
                uint d = rayDelay + interval * (uint)i;
                delayList.Add(d);
                finishMax = Math.Max(finishMax, d + time);
            }
            targets = cos.ToArray();
            delays = delayList.ToArray();
            flyTimes = flyTimeList.ToArray();
            rayFinishTime = finishMax + ZEraseConfig.segConfig.MAGIC_ERASE_FINISH_DELAY_SEG;
            return true;
        }

        /// <summary>
        /// The source cell and every target are erased together at rayFinishTime, after the last
        /// ray lands. Each target's create_jam fires as soon as its own ray arrives. Returns null
        /// with cleared outs when no target exists.
        /// </summary>
        public static ZEraseMsg[] EraseColor(ZEraseMap map,ZEraseElement e,ZEraseElement target,bool hasJam,out ZCoordinate[] targets,out uint[] delays,out uint[] flyTimes,out uint rayFinishTime)
        {
            if (!EraseColorBase(map, e, target, out targets, out delays, out flyTimes, out rayFinishTime))
            {
                return null;
            }
            uint msgGroup = ZPatternHelper.GetUniqueId();
            uint rayDelay = ZEraseConfig.segConfig.MAGIC_ERASE_RAY_DELAY;
            uint count = ZEraseConfig.segConfig.MAGIC_ERASE_MIN_BLOCK_SEG;
            List<ZEraseMsg> msgs = new List<ZEraseMsg>();
            ZEraseMsg msgBean = null;

            msgBean = CreateEraseMsg("same_color_erase", new ZCoordinate[] { e.coordinate }, rayFinishTime, count);
            msgBean.group_id = msgGroup;
            msgs.Add(msgBean);

            ZEraseCell cell = map.GetCell(e.coordinate);
            // The source cell's jam switches jam spreading on even when the caller passed false.
            hasJam = cell.hasJam ? true : hasJam;
            if (hasJam)
            {
                msgBean = CreateEraseMsg("create_jam", new ZCoordinate[] { e.coordinate }, rayDelay, 0);
                msgs.Add(msgBean);
            }
            for (int i = 0; i < targets.Length; i++)
            {
                msgBean = CreateEraseMsg("same_color_erase", new ZCoordinate[] { targets[i] }, rayFinishTime, count);
                msgBean.group_id = msgGroup;
                msgs.Add(msgBean);
                if (hasJam)
                {
                    // delays[i] + flyTimes[i] is the arrival time of ray i, so jam appears on a
                    // target before the shared erase.
                    msgBean = CreateEraseMsg("create_jam", new ZCoordinate[] { targets[i] }, delays[i] + flyTimes[i], 0);
                    msgs.Add(msgBean);
                }
            }
            return msgs.ToArray();
        }
        /// <summary>
        /// Targets are not erased. Each gets turnMsg when its ray arrives, then a "trigger"
        /// staggered 3 segments apart starting at rayFinishTime. With 4 targets and rayFinishTime
        /// 50, the triggers land at 50, 53, 56 and 59, and triggerFinishTime is 62. None of these
        /// messages gets a group id.
        /// </summary>
        public static ZEraseMsg[] MagicTurnSpecial(string turnMsg,ZEraseMap map, ZEraseElement e, ZEraseElement target, bool hasJam, out ZCoordinate[] targets, out uint[] delays,
                                        out uint[] flyTimes, out uint rayFinishTime,out uint triggerFinishTime)
        {
            if (!EraseColorBase(map, e, target, out targets, out delays, out flyTimes, out rayFinishTime))
            {
                triggerFinishTime = 0;
                return null;
            }
            uint rayDelay = ZEraseConfig.segConfig.MAGIC_ERASE_RAY_DELAY;
            List<ZEraseMsg> msgs = new List<ZEraseMsg>();
            ZEraseCell cell = map.GetCell(e.coordinate);
            hasJam = cell.hasJam ? true : hasJam;
            if (hasJam)
            {
                ZEraseMsg msgBean = CreateEraseMsg("create_jam", new ZCoordinate[] { e.coordinate }, rayDelay, 0);
                msgs.Add(msgBean);
            }
            for (int i = 0; i < targets.Length; i++)
            {
                ZEraseMsg msgBean = CreateEraseMsg(turnMsg, new ZCoordinate[] { targets[i] }, delays[i] + flyTimes[i], 0);
                msgs.Add(msgBean);
                // The stagger follows list order, so the first picked target triggers first.
                msgBean = CreateEraseMsg("trigger", new ZCoordinate[] { targets[i] }, rayFinishTime + (uint)(i * 3), 0);
                msgs.Add(msgBean);
                if (hasJam)
                {
                    msgBean = CreateEraseMsg("create_jam", new ZCoordinate[] { targets[i] }, delays[i] + flyTimes[i], 0);
                    msgs.Add(msgBean);
                }
            }
            triggerFinishTime = rayFinishTime + (uint)(targets.Length * 3);
            return msgs.ToArray();
        }

        #endregion

        #region   Erase Square
        /// <summary>
        /// Unlike most builders, each square cell gets its own group id, while all cells share
        /// baseDelay and the center e. Returns null, and may leave cos null, when SquareArea finds
        /// nothing.
        /// </summary>
        public static ZEraseMsg[] EraseSquare(ZEraseMap map, ZEraseElement e, out List<ZCoordinate> cos, uint baseDelay = 0, ZEraseElement from = null)
        {
            cos = ZMapPickeUtil.SquareArea(map, e.coordinate, false);
            if (cos != null && cos.Count > 0)
            {
                ZEraseMsg[] msgs = new ZEraseMsg[cos.Count];
                for (int i = 0; i < cos.Count; i++)
                {
                    ZEraseMsg msgBean = new ZEraseMsg();
                    msgBean.msg = "square_erase";
                    msgBean.elements = new ZCoordinate[] { cos[i] };
                    msgBean.center = e.coordinate;
                    msgBean.segDelay = baseDelay;
                    msgBean.group_id = GetUniqueId();
                    msgBean.shape = ZCellShape.CENTER;
                    msgs[i] = msgBean;
                }
                return msgs;
            }
            return null;
        }
        /// <summary>
        /// Same shape as EraseSquare over the larger SquareSquareArea, again with one group id per
        /// cell and a shared delay.
        /// </summary>
        public static ZEraseMsg[] EraseSquareSquare(ZEraseMap map, ZEraseElement e, out List<ZCoordinate> cos,uint delay)
        {
            cos = ZMapPickeUtil.SquareSquareArea(map, e.coordinate);
            if (cos != null && cos.Count > 0)
            {
                ZEraseMsg[] msgs = new ZEraseMsg[cos.Count];
                for (int i = 0; i < cos.Count; i++)
                {
                    ZEraseMsg msgBean = new ZEraseMsg();
                    msgBean.msg = "square_erase";
                    msgBean.elements = new ZCoordinate[] { cos[i] };
                    msgBean.center = e.coordinate;
                    msgBean.shape = ZCellShape.CENTER;
                    msgBean.group_id = GetUniqueId();
                    msgBean.segDelay = delay;
                    msgs[i] = msgBean;
                }
                return msgs;
            }
            return null;
        }
        /// <summary>
        /// Single-cell "rocket_erase" with no group id; the caller sets the delay.
        /// </summary>
        public static ZEraseMsg EraseSquareSquare_SingleCell(ZEraseMap map, ZCoordinate e, uint delay)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = "rocket_erase";
            msgBean.elements = new ZCoordinate[] { e };
            msgBean.center = e;
            msgBean.shape = ZCellShape.CENTER;
            msgBean.segDelay = delay;
            return msgBean;
        }
        #endregion

        #region Erase SuperBomb

        /// <summary>
        /// Delay grows with Euclidean distance: an offset of (3,4) with gap=3 gives 5*3=15 on top
        /// of SUPER_BOMB_DELAY + PRE. Jam uses the same delay as the erase, and only the caller's
        /// hasJam is consulted.
        /// </summary>
        public static ZEraseMsg[] EraseSuperBomb(ZEraseMap map, ZCoordinate co, bool hasJam)
        {
            List<ZEraseMsg> msg = new List<ZEraseMsg>();
            List<ZCoordinate> cos = ZMapPickeUtil.SuperBomb(map, co);

            uint delay = ZEraseConfig.segConfig.BOMB_ERASE_SUPER_BOMB_DELAY;
            uint jamDelay = ZEraseConfig.segConfig.JAM_GEN_PRE_SEG;
            uint gap = ZEraseConfig.segConfig.BOMB_ERASE_GAP_SEG;
            uint msgGroup = ZPatternHelper.GetUniqueId();
            foreach (ZCoordinate c in cos)
            {
                // The squared terms are int. Mathf.RoundToInt rounds a value ending in .5 to the
                // even integer.
                int dis = Mathf.RoundToInt((float)Math.Sqrt((c.x - co.x) * (c.x - co.x) + (c.y - co.y) * (c.y - co.y)) * gap);
                ZEraseMsg m = CreateEraseMsg("line_erase", new ZCoordinate[] { c }, delay + jamDelay + (uint)dis);
                m.group_id = msgGroup;
                msg.Add(m);
                if (hasJam)
                {
                    m = CreateEraseMsg("create_jam", new ZCoordinate[] { c }, delay + jamDelay + (uint)dis);
                    msg.Add(m);
                }
            }
            return msg.ToArray();
        }

        #endregion

        #region Erase FullScreen

        /// <summary>
        /// Cells come from the caller. The wave spreads by Manhattan distance, so (2,1) away is
        /// step 3, and each step adds FULLSCREEN_ERASE_INTERVAL.
        /// </summary>
        public static ZEraseMsg[] EraseFullScreen(List<ZCoordinate> cos, ZCoordinate co)
        {
            List<ZEraseMsg> msgs = new List<ZEraseMsg>();
            uint msgGroup = ZPatternHelper.GetUniqueId();
            uint delay = ZEraseConfig.segConfig.FULLSCREEN_DELAY;
            uint interval = ZEraseConfig.segConfig.FULLSCREEN_ERASE_INTERVAL;
            uint count = ZEraseConfig.segConfig.FULLSCREEN_ERASE_BLOCK;
            uint jamDelay = ZEraseConfig.segConfig.JAM_GEN_PRE_SEG;

            foreach (ZCoordinate c in cos)
            {
                int dis = Math.Abs(c.x - co.x) + Math.Abs(c.y - co.y);
                ZEraseMsg msg = CreateEraseMsg("line_erase", new ZCoordinate[] { c }, delay + interval * (uint)dis + jamDelay, count);
                msg.group_id = msgGroup;
                msgs.Add(msg);
            }
            return msgs.ToArray();
        }
        /// <summary>
        /// Uses the same wave as EraseFullScreen without JAM_GEN_PRE_SEG. Given the same cells and
        /// origin, each jam lands PRE segments before that cell's erase. The jam messages get their
        /// own group, separate from the erase group.
        /// </summary>
        public static ZEraseMsg[] CreateJamFullScreen(List<ZCoordinate> cos, ZCoordinate co, bool hasJam)
        {
            if (!hasJam)
            {
                return null;
            }
            List<ZEraseMsg> msgs = new List<ZEraseMsg>();
            uint msgGroup = ZPatternHelper.GetUniqueId();
            uint delay = ZEraseConfig.segConfig.FULLSCREEN_DELAY;
            uint interval = ZEraseConfig.segConfig.FULLSCREEN_ERASE_INTERVAL;
            uint count = ZEraseConfig.segConfig.FULLSCREEN_ERASE_BLOCK;

            foreach (ZCoordinate c in cos)
            {
                int dis = Math.Abs(c.x - co.x) + Math.Abs(c.y - co.y);
                ZEraseMsg msg = CreateEraseMsg("create_jam", new ZCoordinate[] { c }, delay + interval * (uint)dis, count);
                msg.group_id = msgGroup;
                msgs.Add(msg);
            }
            return msgs.ToArray();
        }
        #endregion

        #region Erase Three Line

        /// <summary>
        /// Chebyshev distance sets the base timing. Cells more than one row from co wait an extra
        /// threeInterval + delay, so the three rows y-1..y+1 clear first. With delay 5, gap 2, PRE
        /// 3 and interval 6, a cell at (+1,+2) erases at 5+4+3+11 = 23.
        /// </summary>
        public static ZEraseMsg[] EraseThreeLine(ZEraseMap map, ZCoordinate co, out List<ZCoordinate> coodinates)
        {
            List<ZCoordinate> cos = ZMapPickeUtil.ThreeLine(map, co);
            coodinates = cos;
            uint msgGroup = ZPatternHelper.GetUniqueId();
            uint jamDelay = ZEraseConfig.segConfig.JAM_GEN_PRE_SEG;
            uint gap = ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG;
            uint count = ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG;
            uint delay = ZEraseConfig.segConfig.LINE_ERASE_THREE_WAIT_SEG;
            uint threeInterval = ZEraseConfig.segConfig.LINE_ERASE_THERR_INTERVAL;

            List<ZEraseMsg> msgs = new List<ZEraseMsg>();
            foreach (ZCoordinate c in cos)
            {
                int dis = Math.Max(Math.Abs(c.x - co.x), Math.Abs(c.y - co.y));
                uint eraseTime = delay + gap * (uint)dis + jamDelay;
                if (Math.Abs(c.y - co.y) > 1)
                {
                    eraseTime += threeInterval + delay;
                }
                ZEraseMsg msg = CreateEraseMsg("line_erase", new ZCoordinate[] { c }, eraseTime, count);
                msg.group_id = msgGroup;
                msgs.Add(msg);
            }
            return msgs.ToArray();
        }

        #endregion

        #region Create Jam Three Line

        /// <summary>
        /// Jam timing mirrors EraseThreeLine without JAM_GEN_PRE_SEG, so jam comes first at each
        /// cell. Returns null when JamThreeLine yields nothing.
        /// </summary>
        public static ZEraseMsg[] CreateJamThreeLine(ZEraseMap map, ZCoordinate co)
        {
            List<ZCoordinate> cos = ZMapPickeUtil.JamThreeLine(map, co);
            if (cos == null || cos.Count <= 0)
            {
                return null;
            }
            uint msgGroup = ZPatternHelper.GetUniqueId();
            uint gap = ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG;
            uint count = ZEraseConfig.segConfig.LINE_ERASE_MIN_BLOCK_SEG;
            uint delay = ZEraseConfig.segConfig.LINE_ERASE_THREE_WAIT_SEG;
            uint threeInterval = ZEraseConfig.segConfig.LINE_ERASE_THERR_INTERVAL;

            List<ZEraseMsg> msgs = new List<ZEraseMsg>();
            foreach (ZCoordinate c in cos)
            {
                int dis = Math.Max(Math.Abs(c.x - co.x), Math.Abs(c.y - co.y));
                uint eraseTime = delay + gap * (uint)dis;
                if (Math.Abs(c.y - co.y) > 1)
                {
                    eraseTime += threeInterval + delay;
                }
                ZEraseMsg msg = CreateEraseMsg("create_jam", new ZCoordinate[] { c }, eraseTime, count);
                msg.group_id = msgGroup;
                msgs.Add(msg);
            }
            return msgs.ToArray();
        }

        #endregion

        #region Colorfull Boss

        /// <summary>
        /// Sends the cells straight to rsp in chunks of up to three instead of returning them, so
        /// seven cells become three calls of 3, 3 and 1. An empty list makes no call. The chunks
        /// have no delay and no group id.
        /// </summary>
        public static void EraseLineColor(List<ZCoordinate> list, ZCoordinate center, ZEraseMsgResponse rsp)
        {
            int max = 3;
            int num = 0;
            while (num < list.Count)
            {
                List<ZCoordinate> co = new List<ZCoordinate>();
                for (int c = 0; c < max; c++)
                {
                    if (num + c < list.Count)
                    {
                        co.Add(list[num + c]);
                    }
                }
                ZEraseMsg msg = new ZEraseMsg();
                msg.msg = "line_erase";
                msg.elements = co.ToArray();
                msg.center = center;
                msg.shape = ZCellShape.CENTER;
                rsp.Pattern(msg);
                num += max;
            }
        }

        /// <summary>
        /// One message erases every listed cell at once around center.
        /// </summary>
        public static ZEraseMsg EraseBombColor(List<ZCoordinate> list, ZCoordinate center)
        {
            ZEraseMsg msg = new ZEraseMsg();
            msg.msg = "bomb_erase";
            msg.elements = list.ToArray();
            msg.center = center;
            msg.shape = ZCellShape.CENTER;
            return msg;
        }
        /// <summary>
        /// Jam spreads only when the center cell both holds jam and can generate it. All cells
        /// share delay 0.
        /// </summary>
        public static ZEraseMsg CreateJamBombColor(List<ZCoordinate> list,ZEraseMap map, ZCoordinate co)
        {
            ZEraseCell cell = map.GetCell(co);
            bool hasJam = cell.canGenJam && cell.hasJam;
            if (hasJam)
            {
                var cos = list;
                if (cos != null && cos.Count > 0)
                {
                    return CreateJamPattern(cos.ToArray(), co);
                }
            }
            return null;
        }
        /// <summary>
        /// Multi-cell form of SameLevelPattern, with no group id.
        /// </summary>
        public static ZEraseMsg NotifyOtherLevel(ZCoordinate[] cos, ZCoordinate center,float delay = 0)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = "other_level_notify";
            msgBean.elements = cos;
            msgBean.center = center;
            msgBean.shape = ZCellShape.CENTER;

            return msgBean;
        }

        #endregion

        #region Bonus Time
        /// <summary>
        /// One CENTER-shaped message over all given cells, with no delay or group.
        /// </summary>
        public static ZEraseMsg BonusTime(ZCoordinate[] cos)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = "bonus_time";
            msgBean.elements = cos;
            msgBean.shape = ZCellShape.CENTER;

            return msgBean;
        }

        #endregion

        #region Tutorial Boss
        /// <summary>
        /// A null cos falls back to the center cell alone, so the message never has null elements.
        /// </summary>
        public static ZEraseMsg SquareCombPattern(ZCoordinate[] cos,ZCoordinate center,string msg,uint delay = 0)
        {
            ZEraseMsg msgBean = new ZEraseMsg();
            msgBean.msg = msg;
            msgBean.elements = cos == null ? new ZCoordinate[] { center } :cos;
            msgBean.shape = ZCellShape.CENTER;
            msgBean.center = center;
            msgBean.segDelay = delay;

            return msgBean;
        }
        #endregion

        #endregion

        #region  Create Jam
        /// <summary>
        /// Stops at the first jammed cell; an empty element list gives false.
        /// </summary>
        public static bool HasJamsInElements(ZEraseMap map, params ZEraseElement[] elements)
        {
            foreach (ZEraseElement e in elements)
            {
                ZEraseCell cell = map.GetCell(e.coordinate);
                if (cell.hasJam)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only the first jammed cell in the pattern decides. Jam spreads only if the element that
        /// cell would target for this pattern's message is in the NORMAL group. One create_jam then
        /// covers every pattern cell that exists on the map, at delay 0, centered on pt.center.
        /// Patterns named 0 are ignored.
        /// </summary>
        public static void AddMatchJamPattern(ZEraseMap map, ZErasePattern pt, List<ZEraseMsg> msgs)
        {
            if (pt.name == 0)
            {
                return;
            }
            bool hasJam = false;
            foreach (ZCoordinate co in pt.elements)
            {
                ZEraseCell cell = map.GetCell(co);
                if (cell == null)
                {
                    continue;
                }
                if (cell.hasJam)
                {
                    ZEraseElement e = cell.MsgTarget(ZEraseDefine.MsgFromPattern(pt.name), ZCellShape.CENTER);
                    if (e.group == ZElementGroup.NORMAL)
                    {
                        hasJam = true;
                    }
                    // Stops at the first jammed cell even when its target is not NORMAL, so a
                    // later jammed cell cannot turn spreading on.
                    break;
                }
            }
            if (hasJam)
            {
                List<ZCoordinate> jams = new List<ZCoordinate>();
                foreach (ZCoordinate co in pt.elements)
                {
                    ZEraseCell cell = map.GetCell(co);
                    if (cell == null)
                    {
                        continue;
                    }
                    jams.Add(co);
                }
                if (jams.Count > 0)
                {
                    msgs.Add(CreateJamPattern(jams.ToArray(), pt.center));
                }
            }
        }

        #endregion

        #region Other reactions
        #region Energy

        /// <summary>
        /// Building the message spends one energy from the picked element right away, so each call
        /// changes state even if the message is dropped. Returns null when no element is picked.
        /// </summary>
        public static ZEraseMsg EnergyBomb(ZEraseMap map, ZEraseElement e)
        {
            var t = ZMapPickeUtil.EneryBobm(map, e);
            if (t != null)
            {
                var msg = new ZEraseMsg();
                msg.msg = "energy_bomb";
                msg.elements = new ZCoordinate[] { t.coordinate };
                msg.shape = ZCellShape.CENTER;
                t.energy -= 1;
                return msg;
            }
            return null;
        }
        #endregion

        #region Ice
        /// <summary>
        /// Copies cos into one CENTER-shaped message.
        /// </summary>
        public static ZEraseMsg GenIce(ZEraseMap map, List<ZCoordinate> cos)
        {
            var msg = new ZEraseMsg();
            msg.elements = cos.ToArray();
            msg.shape = ZCellShape.CENTER;
            return msg;
        }
        #endregion


        #endregion

        #region Pattern

        /// <summary>
        /// THREE patterns become staggered per-cell messages; every other pattern becomes one
        /// combined message. After each pattern, its jam message may follow in the same list. A
        /// null list gives an empty list.
        /// </summary>
        public static List<ZEraseMsg> PatternMsgs(ZEraseMap map, List<ZErasePattern> patterns)
        {
            List<ZEraseMsg> msgs = new List<ZEraseMsg>();
            if (patterns != null)
            {
                foreach (ZErasePattern pt in patterns)
                {
                    switch (pt.name)
                    {
                        case PatternName.THREE:
                            DelayErasePattern(pt, msgs);
                            break;
                        default:
                            CombieErasePattern(pt, msgs);
                            break;
                    }
                    AddMatchJamPattern(map, pt, msgs);
                }
            }
            return msgs;
        }
        /// <summary>
        /// All cells share one group. Cell i waits 2*i segments, so three cells fire at 0, 2 and 4,
        /// each lasting Normal_Element_Erase_Seg.
        /// </summary>
        static void DelayErasePattern(ZErasePattern pt, List<ZEraseMsg> msgs)
        {
            var groupId = ZPatternHelper.GetUniqueId();
            for (uint i = 0; i < pt.elements.Length; ++i)
            {
                ZEraseMsg msg = new ZEraseMsg();
                msg.group_id = groupId;
                msg.msg = ZEraseDefine.MsgFromPattern(pt.name);
                msg.name = pt.name;
                msg.elements = new[] { pt.elements[i] };
                msg.segDelay = i * 2;
                msg.center = pt.center;
                msg.segCount = ZEraseConfig.segConfig.Normal_Element_Erase_Seg;
                msgs.Add(msg);
            }
        }
        /// <summary>
        /// The message takes the pattern's elements array itself, not a copy, so edits to either
        /// are seen by both.
        /// </summary>
        static void CombieErasePattern(ZErasePattern pt, List<ZEraseMsg> msgs)
        {
            ZEraseMsg msg = new ZEraseMsg();
            msg.group_id = ZPatternHelper.GetUniqueId();
            msg.msg = ZEraseDefine.MsgFromPattern(pt.name);
            msg.name = pt.name;
            msg.elements = pt.elements;
            msg.segDelay = 0;
            msg.center = pt.center;
            msg.segCount = ZEraseConfig.segConfig.Combie_Special_Seg;
            msgs.Add(msg);
        }

        #endregion
    }
}
