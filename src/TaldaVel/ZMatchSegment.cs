/*
 * Plays one erase pattern as a timeline segment lasting the pattern's segCount. Init reserves each
 * existing pattern cell by raising its BlockCount and claims that cell's message target as
 * matching. The trigger deals the pattern, marks elements produced by the response as matching,
 * queues follow-up patterns as new match segments, and sends GameMatchAnimDone. The end releases
 * every claim, PASS_MSG flag and block taken earlier.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
namespace TaldaVel
{
	/// <summary>
	/// 消除流程对应的timeline segment
	/// </summary>
	public class ZMatchSegment : ZTimelineSegmentBase
	{
		private ZEraseFlow _eraseFlow;
		protected ZEraseMsg _pattern;
		protected List<ZEraseElement> _matchElements;
		protected List<ZEraseElement> _newElements;
		protected List<ZEraseCell> _blockCells;
		
		public ZMatchSegment():base(ETimelineSegmentType.Match)
		{
		}
		
       
		public void Init(ZEraseFlow flow,ZEraseMsg pattern)
		{
            _eraseFlow = flow;
			_segCount = pattern.segCount;
			_pattern = pattern;
			_matchElements = new List<ZEraseElement>();
			_blockCells = new List<ZEraseCell>();
			foreach(var co in _pattern.elements)
			{
				ZEraseCell cell = _eraseFlow.eraseMap.GetCell(co);
				
				if (cell != null)
				{
					cell.BlockCount ++;
					_blockCells.Add (cell);
					ZEraseElement element = cell.MsgTarget(_pattern.msg, ZCellShape.CENTER);
					// Only targets whose MATCHING value is 0 are claimed and remembered. An
					// element already claimed elsewhere is therefore neither re-marked nor
					// released by this segment.
					if (element != null && element.GetCommonValue (ZEraseElement.CommonIntKey.MATCHING) == 0)
					{
                        element.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, ZErase.MATCHING_TRUE);
						_matchElements.Add (element);
					}
				}
			}
		}
		
		public override void OnSegmentTriggered()
		{
			ZEraseMsgResponse response = new ZEraseMsgResponse();
		    _eraseFlow.DealOnePattern(_pattern,response);
            _newElements = _eraseFlow.PlayRsp(response);
			foreach (var element in _newElements)
			{
				if (ZEraseDefine.IsSpecialElement (element.group))
				{
					// Special elements created by this match carry PASS_MSG 1 for the rest of the
					// segment; OnSegmentEnd sets it back to 0.
					element.SetCommonValue(ZEraseElement.CommonIntKey.PASS_MSG, 1);
                }
				element.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, ZErase.MATCHING_TRUE);
			}
			foreach (ZEraseMsg pattern in response.patterns)
			{
				_eraseFlow.timeline.InsertMatchSegment(_eraseFlow, pattern);
			}
			Singleton<ZEventManager>.Instance.Send(FennoDorEventBase<GameEvents.GameMatchAnimDone>.Create());
		}
		
		public override void OnSegmentEnd()
		{
			foreach (var element in _matchElements)
			{
				element.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, ZErase.MATCHING_FALSE);
            }
			foreach (var element in _newElements)
			{
                if (ZEraseDefine.IsSpecialElement(element.group))
                {
                    element.SetCommonValue(ZEraseElement.CommonIntKey.PASS_MSG, 0);
                }
				element.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, ZErase.MATCHING_FALSE);
			}
			foreach (var cell in _blockCells)
			{
				// Each cell raised in Init is lowered exactly once here, which keeps BlockCount
				// balanced across overlapping segments.
				cell.BlockCount --;
			}
		}
	}
}
