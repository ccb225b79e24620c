/*
 * Applies a BonusTime pattern to one coordinate during bonus mode. Init raises the cell's
 * BlockCount and claims its center object as matching. The trigger deals and plays the pattern,
 * then calls runtime.DoBonusOnce. The end undoes both the block and the claim.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Object = System.Object;
namespace TaldaVel
{
	public class ZMagicTurnSegment : ZTimelineSegmentBase
	{
		private ZEraseFlow _eraseFlow;
		private ZCoordinate _turnCoordinate;
		private ZEraseCell _turnCell;
		private ZEraseElement _turnElement;
		public ZMagicTurnSegment() : base(ETimelineSegmentType.MagicTurn)
		{
		}
		
		public void Init(ZEraseFlow flow, ZCoordinate co)
		{
			_eraseFlow = flow;
			// The length is a fixed 60 segments, not read from ZSegmentConfig.
			_segCount = 60;
			_turnCoordinate = co;
			_turnCell = _eraseFlow.eraseMap.GetCell (co);
			if (_turnCell != null)
			{
				_turnCell.BlockCount ++;
				_turnElement = _turnCell.Get (ZElementLayer.OBJECT, ZCellShape.CENTER);
				if (_turnElement != null)
				{
					_turnElement.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, ZErase.MATCHING_TRUE);
				}
			}
		}

		public override void OnSegmentTriggered()
		{
			ZEraseMsgResponse msg = new ZEraseMsgResponse();
			ZEraseMsg bonusPattern = ZPatternHelper.BonusTime (new ZCoordinate[] { _turnCoordinate });
			_eraseFlow.DealOnePattern(bonusPattern, msg);
			_eraseFlow.PlayRsp(msg);
			_eraseFlow.runtime.DoBonusOnce();
		}

		public override void OnSegmentEnd()
		{
			if (_turnCell != null)
			{
				// BlockCount increments and decrements must pair, so only a cell found at Init is
				// released here.
				_turnCell.BlockCount --;
			}
			if (_turnElement != null)
			{
				_turnElement.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, ZErase.MATCHING_FALSE);
			}
		}
	}
}
