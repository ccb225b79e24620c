/*
 * Plays a double-tap activation as one timeline segment. The trigger marks the tapped element as
 * matching. The end calls runtime.DoMove and releases that element, then deals the double-tap
 * pattern at its coordinate and plays the response. It then queues a match segment for each
 * follow-up pattern, runs the iceberg check on the same response, and sends DoubleTapFinish.
 */
using UnityEngine;
using DG.Tweening;
namespace TaldaVel
{
	/// <summary>
	/// 双击播放的逻辑
	/// </summary>
	public class ZDoubleTapSegment : ZTimelineSegmentBase
	{
		private ZEraseFlow _eraseFlow;
		private ZEraseElement _tapElement;
		
		public ZDoubleTapSegment() : base(ETimelineSegmentType.DoubleTap)
		{
		}

		public void Init(ZEraseFlow flow, ZEraseElement tapElement)
		{
			_eraseFlow = flow;
			_tapElement = tapElement;
		}

		public override void OnSegmentTriggered()
		{
			_tapElement.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, ZErase.MATCHING_TRUE);
		}

		public override void OnSegmentEnd()
		{
			_eraseFlow.runtime.DoMove();
			_tapElement.SetCommonValue(ZEraseElement.CommonIntKey.MATCHING, ZErase.MATCHING_FALSE);
			// 后面可能会自动播一些消除。
			ZEraseMsgResponse msg = new ZEraseMsgResponse();
			ZEraseMsg pattern = ZPatternHelper.DoubleTapPattern(_tapElement.coordinate);
			_eraseFlow.DealOnePattern(pattern, msg);
			_eraseFlow.PlayRsp(msg);
			foreach (var tapMsg in msg.patterns)
			{
				_eraseFlow.timeline.InsertMatchSegment(_eraseFlow, tapMsg);
			}
			ZStableUtil.StablizeMoveDone(msg, _eraseFlow);
			Singleton<ZEventManager>.Instance.Send(FennoDorEventBase<GameEvents.DoubleTapFinish>.Create());
		}
	}
}
