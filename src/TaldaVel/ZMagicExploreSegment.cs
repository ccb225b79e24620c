/*
 * Chains bonus-mode explosions of special elements, one per segment. Init claims the first
 * unclaimed special object in a non-frozen cell, scanning x in the outer loop and y in the inner
 * loop. The trigger deals a BonusTime pattern at that element and queues any follow-up matches.
 * The end releases the claim and, if a candidate was found, inserts another explore segment, so
 * explosions repeat every BONUS_MODE_EXPLORE_INTERVAL until Init finds none.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Object = System.Object;
namespace TaldaVel
{
	public class ZMagicExploreSegment : ZTimelineSegmentBase
	{
		private ZEraseFlow _eraseFlow;
		private ZEraseElement _exploreElement;
		private bool _hasExplore;
		public ZMagicExploreSegment() : base(ETimelineSegmentType.MagicExplore)
		{
		}
		
		public void Init(ZEraseFlow flow)
		{
			_eraseFlow = flow;
			_segCount = ZEraseConfig.segConfig.BONUS_MODE_EXPLORE_INTERVAL;
			_hasExplore = false;
			for (int i = 0; i < _eraseFlow.eraseMap.width; i ++)
			{
				for (int j = 0; j < _eraseFlow.eraseMap.height; j ++)
				{
					ZCoordinate coord = new ZCoordinate (i, j);
					ZEraseCell cell = _eraseFlow.eraseMap.GetCell (coord);
					if (cell == null || cell.isFrozen)
					{
						continue;
					}
					ZEraseElement element = cell.Get (ZElementLayer.OBJECT, ZCellShape.CENTER);
					if (element == null)
					{
						continue;
					}
					// Requiring MATCHING false skips specials already claimed by another running
					// segment. Setting it true claims this one.
					if (ZEraseDefine.IsSpecialElement (element.group) && element.GetCommonValue (ZEraseElement.CommonIntKey.MATCHING) == ZErase.MATCHING_FALSE)
					{
						_exploreElement = element;
						_exploreElement.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, ZErase.MATCHING_TRUE);
						_hasExplore = true;
						break;
					}					
				}
				// The inner break only leaves the y loop; this flag also stops the x loop once a
				// candidate is claimed.
				if (_hasExplore)
				{
					break;
				}
			}

		}

		public override void OnSegmentTriggered()
		{
			if (_hasExplore)
			{
				ZEraseMsgResponse msg = new ZEraseMsgResponse();
				ZEraseMsg bonusPattern = ZPatternHelper.BonusTime(new ZCoordinate[] {_exploreElement.coordinate});
				_eraseFlow.DealOnePattern(bonusPattern, msg);
				_eraseFlow.PlayRsp(msg);
				if (msg.patterns.Count > 0)
				{
					ZEraseMsg[] patternArray = msg.patterns.ToArray();
					foreach(var pattern in patternArray)
						_eraseFlow.timeline.InsertMatchSegment (_eraseFlow, pattern);
				}
			}
		}

		public override void OnSegmentEnd()
		{
			if (_exploreElement != null)
			{
				_exploreElement.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, ZErase.MATCHING_FALSE);
			}
			if (_hasExplore)
			{
				_eraseFlow.timeline.InsertMagicExploreSegment (_eraseFlow);
			}
		}
	}
}
