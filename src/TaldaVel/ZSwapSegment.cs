using UnityEngine;
using System.Collections.Generic;

namespace TaldaVel
{
	// 스왑 액션 세그먼트
	public class ZSwapSegment : ZTimelineSegmentBase
	{
		/// <summary>
		/// Cells and elements are resolved once in Init from the from/to coordinates; later steps
		/// reuse these references even after SwapElement moves the elements.
		/// </summary>
		private ZEraseFlow _eraseFlow;
		
		// from/to 좌표
		protected ZCoordinate _cf;
		protected ZCoordinate _ct;
		
		// from/to 요소
		protected ZEraseElement _ef;
		protected ZEraseElement _et;
		
		// from/to 셀
		protected ZEraseCell _cellf;
		protected ZEraseCell _cellt;
		
		// 스왑 결과
		protected ZEraseMsgResponse _rsp;
		
		// 시뮬식 삽입이므로 넉넉하게 10초로 준다. 상황에 따라
		public ZSwapSegment() : base(ETimelineSegmentType.Swap)
		{
		}
		
		// 초기화
		public void Init(ZEraseFlow flow, ZCoordinate cf, ZCoordinate ct)
		{
			_eraseFlow = flow;
			_segCount = 10;
			
			_cf = cf;
			_ct = ct;
			_cellf = _eraseFlow.eraseMap.GetCell (cf);
			_cellt = _eraseFlow.eraseMap.GetCell (ct);
			// Captured before the swap, so _ef is the piece that starts at _cf and _et the piece
			// that starts at _ct.
			_ef = _cellf.GetOrEmpty(ZElementLayer.OBJECT, ZCellShape.CENTER);
			_et = _cellt.GetOrEmpty (ZElementLayer.OBJECT, ZCellShape.CENTER);
		}
		
		// 스왑 진행
		public override void OnSegmentTriggered()
		{
			// OPERATED stays 1 from trigger to OnSegmentEnd, which resets both to 0.
			_ef.SetCommonValue (ZEraseElement.CommonIntKey.OPERATED, 1);
			_et.SetCommonValue (ZEraseElement.CommonIntKey.OPERATED, 1);
			
			// 우선 스왑.
			_eraseFlow.eraseMap.SwapElement(_cf, _ct);
			
			// 스왑 결과에 따른 반응을 진행한다.
		
			List<ZErasePattern> patterns = ZPatternUtil.FindErasePatterns(_eraseFlow.eraseMap, new ZEraseElement[]{_ef, _et});
			// Only matches involving the two swapped pieces are searched, not the whole board.
			List<ZEraseMsg> patternMsgs = ZPatternHelper.PatternMsgs (_eraseFlow.eraseMap, patterns);
			
			// 스왑 액션
			_rsp = ZSwapOverUtil.DoSwap(_ef, _et, patternMsgs.ToArray(), _eraseFlow, new ZEraseMsgResponse());
			
			// Every BlockCount increment made here must be undone in OnSegmentEnd, or cells stay
			// blocked.
			if (_rsp.swapType != ZEraseMsgResponse.SwapType.INVAILD)
			{
				// 해당 셀 블럭 걸기
				ZEraseMsg[] msgArray = _rsp.patterns.ToArray();
				foreach (ZEraseMsg msg in msgArray)
				{
					foreach (ZCoordinate pos in msg.elements) 
					{
						ZEraseCell c = _eraseFlow.eraseMap.GetCell(pos);
						
						if(c != null)
						{
							// A cell shared by two patterns is incremented once per pattern; the
							// release loop decrements it the same number of times.
							c.BlockCount += 1;
						}
						
						ZEraseElement e = _eraseFlow.eraseMap.GetElementOrEmpty(pos, ZElementLayer.OBJECT, ZCellShape.CENTER);
						
						if(e != null)
						{
							e.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 1);
						}
					}
				}
				
				if(_rsp.isSpecialSwap)
				{
					_eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.SpecialSwapEffect(_cf, _ct));
					_eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.Swap(_ef, true, false));
				}
				else
				{
					SwapAnim(false);
				}
			}
			else
			{
				SwapAnim(true);
			}
			
			
			_ef.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, 1);
			_et.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, 1);
			
			// Balanced by the decrements at the start of OnSegmentEnd, whatever the outcome.
			_cellf.BlockCount += 1;
			_cellt.BlockCount += 1;
		}
		
		// from/to 요소 스왑 애니메이션 (뒤에서 체크하는 것, 진행)
		private void SwapAnim(bool needFx, bool checkEnd = false)
		{
			// 셀 이동방향
			bool horizontal = _cellf.coordinate.y == _cellt.coordinate.y;
				
			// Only the first element found gets the swap effect, so one swap plays one effect.
			bool first = false;
			// Walks every layer in enum order, so each layer in the range moves with its cell.
			for(ZElementLayer layer = ZElementLayer.CIRRUS; layer <= ZElementLayer.OVERLAY_CRACK; ++layer)
			{
				// 스왑 대상 from 검색
				ZEraseElement e = _cellf.Get(layer);
				
				// from 객체가 만약 타입이면 (드롭의 경우도 해당한다)
				if(e != null)
				{
					if(needFx && first == false)
					{
						first = true;
						_eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.SwapEffect(e, horizontal));
					}
					
					_eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.Swap(e, true, checkEnd));
				}
				
				// 스왑 대상 to 검색
				ZEraseElement et = _cellt.Get(layer);
				
				// to 객체가 만약 타입이면 (드롭의 경우도 해당한다)
				if(et != null)
				{
					_eraseFlow.animPlayer.AddAnim(_eraseFlow.prefinedAnim.Swap(et, false, checkEnd));
				}
			}
		}
		
		// 완료시점
		public override void OnSegmentEnd()
		{
			_ef.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, 0);
			_et.SetCommonValue (ZEraseElement.CommonIntKey.MATCHING, 0);
			
			// 처리 오퍼레이션 완료.
			_ef.SetCommonValue (ZEraseElement.CommonIntKey.OPERATED, 0);
			_et.SetCommonValue (ZEraseElement.CommonIntKey.OPERATED, 0);
			
			// 셀 블럭 해제
			_cellf.BlockCount -= 1;
			_cellt.BlockCount -= 1;
				
			// A swap that makes no match is reverted in the map, then animated back with checkEnd
			// set.
			if(_rsp.swapType == ZEraseMsgResponse.SwapType.INVAILD)
			{
				// 다시 원복 연산.
				_eraseFlow.eraseMap.SwapElement(_cf, _ct);
				SwapAnim(false, true);
			}
			else
			{
				// 움직임 스탯 증가
				_eraseFlow.runtime.DoMove();

				// 콤보 강제 설정
				_eraseFlow.Combo ();
				
				// 이펙트 플레이
				_eraseFlow.PlayRsp(_rsp);
				
				// 해당 셀 매칭 해제
				ZEraseMsg[] msgArray = _rsp.patterns.ToArray();
				foreach (ZEraseMsg msg in msgArray) 
				{
					foreach (ZCoordinate pos in msg.elements) 
					{
						ZEraseCell c = _eraseFlow.eraseMap.GetCell(pos);
						
						if(c != null)
						{
							c.BlockCount -= 1;
						}
						
						ZEraseElement e = _eraseFlow.eraseMap.GetElementOrEmpty(pos, ZElementLayer.OBJECT, ZCellShape.CENTER);
						
						if(e != null)
						{
							e.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, 0);
						}
					}
				}
				
				// 매칭된 패턴 만큼 매치 세그먼트 추가
				foreach(ZEraseMsg m in msgArray)
				{
					// One match segment is inserted per matched pattern, after the cells are
					// released.
					_eraseFlow.timeline.InsertMatchSegment(_eraseFlow, m);
				}

				// 연산에서 제거후 튀어나왔을 수 있는 요소들을 정리해준다.
				ZStableUtil.StablizeMoveDone(_rsp, _eraseFlow);
			}
			
			// 스왑완료 이벤트 발송 (60.40  밀림 삭제)
			Singleton<ZEventManager>.Instance.Send(GameEvents.SwapFinish.Create());
		}
	}
}
