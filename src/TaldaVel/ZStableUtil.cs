/*
 * Holds board-settling checks for the timeline flow. StablizeMoveDone runs after a double tap and
 * may spawn jelly from an iceberg. StablizeDropDone runs on drop ticks and queues erasure of
 * settled collections and diamonds. StablizeChainOver chooses between an energy spade burst and an
 * auto-shuffle. IsNeedEnterBonusMode and StablizeBonus drive the bonus phase by queuing explore or
 * turn segments. The Stablize methods return true when they added or queued work, so callers can
 * tell the board is still changing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;


namespace TaldaVel
{
	public static class ZStableUtil
	{

		/// <summary>
		/// 查看冰山是否周围有随机生成的情况
		/// </summary>
		public static bool StablizeMoveDone(ZEraseMsgResponse rsp, ZEraseFlow flow)
		{
			ZTableM3Element.Entry iceberg = ZTableManager.Instance.GetM3ElementByID (ZElementName.ICEBERG);
			List<ZCoordinate> icebergs = ZMapPickeUtil.GetIceBergs (flow.eraseMap);
			bool free = false;
			// If a sand-layer jelly sits among the response's pattern coordinates near an iceberg,
			// nothing is generated and false is returned. Otherwise GenIce may spawn one new
			// jelly.
			if (icebergs.Count > 0)
			{
				// 首先看freeCoordinates 有没有在新的freeCoordinates里
				List<ZCoordinate> freeCoordinates = new List<ZCoordinate> ();
				for(int i = 0; i < icebergs.Count; ++i)
				{
					ZCoordinate iceCenter = icebergs [i];
					foreach(ZEraseMsg msg in rsp.patterns)
					{
						foreach (ZCoordinate co in msg.elements)
						{
							freeCoordinates.Add (co);
							ZEraseCell cell = flow.eraseMap.GetCell (co);
							if (cell != null)
							{
								ZEraseElement element = cell.GetTopElement ( ZElementLayer.SAND);
								if(element != null && element.group == ZElementGroup.JELLY )
								{
									// The window runs from offset -1 to Width in x and from -1 to
									// Height in y from the iceberg coordinate, both ends
									// inclusive. For example, with Width 2 a jelly at dx -1, 0, 1
									// or 2 counts, but one at dx 3 does not.
									if(co.x - iceCenter.x <= iceberg.Width && co.x - iceCenter.x >= -1 &&
										co.y - iceCenter.y <= iceberg.Height && co.y - iceCenter.y >= -1)
									{
										free = true;
									}
								}
							}
						}
					}
					if (free)
					{
						break;
					}
				}
				// 如果不是，就用这个coordinates 去找应该被清除的冰山
				if (!free)
				{
					// GenIce receives every pattern coordinate collected above. A non-null result
					// holds the jelly target in [0] and the coordinate of the iceberg element to
					// animate in [1].
					ZCoordinate[] newCoordinates = ZMapPickeUtil.GenIce (flow.eraseMap, icebergs, freeCoordinates);
					if (newCoordinates != null) {
						ZCoordinate ice = newCoordinates [0];
						ZEraseElement iceElement = flow.eraseMap.GetElement (newCoordinates [1],
							                           ZElementLayer.OBJECT,
                            ZCellShape.CENTER);
						ZEraseMsgResponse msg = new ZEraseMsgResponse ();
						msg.Gen (ice, ZElementName.JELLY_L1, 0.7f).Animate (flow.prefinedAnim.Iceberg (iceElement, ice));
						flow.PlayRsp (msg);
						// The jelly is played through its own response rather than rsp.
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 用来检查落完是否搞出新的
		/// </summary>
		public static bool StablizeDropDone(ZEraseMsgResponse rsp, ZEraseFlow bundle)
		{
			ZEraseMap map = bundle.eraseMap;
			bool success = false;
			for (int x = 0; x < map.width; ++x)
			{
				for (int y = 0; y < map.height; ++y)
				{
					ZCoordinate coord = new ZCoordinate (x, y);
					ZEraseCell cell = map.GetCell (coord);
					// Blocked cells are skipped, and below only settled center objects are
					// considered; anything still falling waits for a later drop tick.
					if (cell == null || cell.IsBlocked)
					{
						continue;
					}
					ZEraseElement object_center = map.GetElement (coord, ZElementLayer.OBJECT, ZCellShape.CENTER);
                    if(object_center == null || object_center.GetCommonValue(ZEraseElement.CommonIntKey.FALLING) != ZErase.FALLING_FALSE)
						continue;
					// A collection object is erased only on one of the map's collect points. A
					// diamond is erased wherever its cell is not frozen, and it also blocks its
					// cell for DIAMOND_ERASE_MIN_BLOCK_SEG segments.
					if (object_center.group == ZElementGroup.COLLECTION)
					{
						if (map.collectPoints.Contains (coord))
						{
							rsp.Erase(object_center).Animate ( bundle.prefinedAnim.NormalErase(
								object_center, 0, false, 1));
							success = true;
						}
					} else if (object_center.group == ZElementGroup.DIAMOND && !cell.isFrozen)
					{
						rsp.Erase(object_center).BlockCell(object_center.coordinate, (int)ZEraseConfig.segConfig.DIAMOND_ERASE_MIN_BLOCK_SEG).Animate ( bundle.prefinedAnim.NormalErase(
							object_center, 0, false, 1));
						success = true;
					}
				}
			}
			return success;
		}

		/// <summary>
		/// 不仅仅是所有消除之后的稳定用这个 换地图的时候稳定也用这个
		/// </summary>
		public static bool StablizeChainOver(ZEraseFlow bundle,bool checkShuffle = true)
		{
			// The energy limits come from game config entry 1.
			ZTableGameConfig.Entry config = ZTableManager.Instance.GetGameConfigByID(1);
			int maxEnergy = config.M3MaxEnergy;
			int energyNum = config.M3EnergyNum;
			// Once the score reaches the maximum it is cleared first. It stays cleared even when
			// no spade targets are found and false is returned.
			if (bundle.runtime.energyScore >= maxEnergy)
			{
				bundle.runtime.ClearEnergyScore();
				List<ItemSpadeTarget> spadeTarget = ZMapPickeUtil.GetCellsAffectedByItemSpade(
                    bundle.runtime,
					bundle.eraseMap, 
					energyNum, 
					bundle,
                    null,
					true);

				if (spadeTarget.Count == 0)
					return false;
				List<IEraseAnim> animList = new List<IEraseAnim>();
				foreach (var t in spadeTarget)
				{
					float delay;
					animList.Add(bundle.prefinedAnim.EnergySpade(bundle, t.co ,out delay));
					// Converts the animation delay from seconds to whole segments, truncating. For
					// example, 0.45 s at 0.02 s per segment gives 22, and that value delays the
					// spade's erase pattern.
					uint delayStep = (uint)(delay / ZEraseConfig.segConfig.SecPerSeg);
					bundle.timeline.InsertMatchSegment(bundle, ZPatternHelper.SpadeItemNormalPattern(t.co,delayStep));
                    // JAM targets also get a jam pattern at the same coordinate with the same
                    // delay.
                    if (t.tt == ZLvTarget.JAM)
                    {
                        bundle.timeline.InsertMatchSegment(bundle, ZPatternHelper.CreateJamPattern(new ZCoordinate[] { t.co }, t.co, delayStep));
                    }
				}
				// All spade animations go into a single anim segment.
				bundle.timeline.InsertAnimSegment(bundle, animList);
				return true;
			}
			// The energy branch returns before this point, so a call that handles energy never
			// checks for a shuffle. A shuffle needs checkShuffle set, an unfinished goal, and
			// CheckAndShuffle(false) returning true.
			if (checkShuffle && !bundle.runtime.goal.IsTargetFinished () && bundle.eraseMap.CheckAndShuffle (false))
			{
				bundle.runtime.AutoShuff ();
				ShuffleAniamtion (bundle);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Queues one anim segment per shuffleable cell that holds a center object, then one
		/// segment for the shuffle effect. It then blocks operations for Shuff_Animation_Seg plus
		/// Shuff_Animation_Waite_Seg, which is 140 segments with the defaults.
		/// </summary>
		public static void ShuffleAniamtion(ZEraseFlow bundle)
		{
			// 播放打乱的动画
			for (int i = 0; i < bundle.eraseMap.width; ++ i) {
				for (int j = 0; j < bundle.eraseMap.height; ++ j) {
					ZEraseCell cell = bundle.eraseMap.GetCell (new ZCoordinate (i, j));
					if (cell == null || !cell.canShuffle)
						continue;
					ZEraseElement element = cell.Get (ZElementLayer.OBJECT, ZCellShape.CENTER);
					if (element == null)
						continue;
					List<IEraseAnim> anims = new List<IEraseAnim>();
					anims.Add (bundle.prefinedAnim.Shuffle(element));
					bundle.timeline.InsertAnimSegment (bundle, anims);
				}
			}
			List<IEraseAnim> animList = new List<IEraseAnim>();
			animList.Add(bundle.prefinedAnim.ShuffleFx());
			bundle.timeline.InsertAnimSegment(bundle, animList);

			uint block = ZEraseConfig.segConfig.Shuff_Animation_Seg + ZEraseConfig.segConfig.Shuff_Animation_Waite_Seg;
			bundle.timeline.InsertBlockOperationSegment (bundle, block);
		}

		public static bool IsNeedEnterBonusMode(ZEraseFlow eraseFlow)
		{
			if (eraseFlow.runtime.gameMode == FennoDorMode.CHALLENGE)
			{
				return false;
			}
			// Remaining bonus steps alone are enough. Otherwise any special object in a non-frozen
			// cell qualifies; challenge mode never does.
			int bonusStep = eraseFlow.runtime.GetBonusStep();
			if (bonusStep > 0)
			{
				return true;
			}
			for (int i = 0; i < eraseFlow.eraseMap.width; i ++)
			{
				for (int j = 0; j < eraseFlow.eraseMap.height; j ++)
				{
					ZCoordinate coord = new ZCoordinate (i, j);
					ZEraseCell cell = eraseFlow.eraseMap.GetCell (coord);
					if (cell == null || cell.isFrozen)
					{
						continue;
					}
					ZEraseElement element = cell.Get (ZElementLayer.OBJECT, ZCellShape.CENTER);
					if (element == null)
					{
						continue;
					}
					if (ZEraseDefine.IsSpecialElement (element.group))
					{
						return true;
					}
				}
			}
			return false;
		}

		public static bool StablizeBonus(ZEraseFlow eraseFlow)
		{
			if (eraseFlow.runtime.gameMode == FennoDorMode.CHALLENGE)
			{
				return false;
			}
			bool isContainsSpecial = false;
			List<ZCoordinate> normalCoords = new List<ZCoordinate> ();
			for (int i = 0; i < eraseFlow.eraseMap.width; i ++)
			{
				for (int j = 0; j < eraseFlow.eraseMap.height; j ++)
				{
					ZCoordinate coord = new ZCoordinate (i, j);
					ZEraseCell cell = eraseFlow.eraseMap.GetCell (coord);
					if (cell == null || cell.isFrozen)
					{
						continue;
					}
					ZEraseElement element = cell.Get (ZElementLayer.OBJECT, ZCellShape.CENTER);
					if (element == null)
					{
						continue;
					}
					ZElementGroup group = element.group;
					// Only normal elements that are also their cell's top OBJECT element are
					// candidates for a turn.
					if (group == ZElementGroup.NORMAL && cell.GetTopElement (ZElementLayer.OBJECT) == element)
					{
						normalCoords.Add (coord);
					}
					else if (ZEraseDefine.IsSpecialElement (group))
					{
						isContainsSpecial = true;
					}
				}
			}
			// Specials take priority: while any remain, only an explore segment is queued, and
			// bonus steps are not read.
			if (isContainsSpecial)
			{
				eraseFlow.timeline.InsertMagicExploreSegment (eraseFlow);
				return true;
			}
			int bonusStep = eraseFlow.runtime.GetBonusStep ();
			if (bonusStep <= 0)
			{
				return false;
			}
			// Candidates are shuffled, then min(candidates, steps) of them are used. For example,
			// 5 candidates and 3 steps give turn segments at three random cells with offsets 0, 9
			// and 18. Since steps are positive here, gen is 0 only when there are no candidates.
			ZCoordinate[] normalCoordArray = ZEraseRandom.ArrayShuffle(normalCoords.ToArray());
			int gen = Math.Min (normalCoordArray.Length, bonusStep);
			if (gen <= 0)
			{
				return false;
			}
			for (int i = 0; i < gen; ++ i)
			{
				eraseFlow.timeline.InsertMagicTurnSegment (eraseFlow, normalCoordArray [i], (uint)(i * 9));
			}
			return true;
		}
		
		
	}
}
