/*
 * Runs a stored callback when the timeline triggers this segment, which lets code defer an action
 * to a later timeline step. A null callback does nothing.
 */
using System;
using UnityEngine;
namespace TaldaVel
{
	/// <summary>
	/// 如果需要下帧执行的时间线动作就可以用tick这个seg来执行
	/// </summary>
	public class ZNextTickSegment : ZTimelineSegmentBase
	{
		private ZEraseFlow _eraseFlow;

		private Action _callback;

		public ZNextTickSegment() : base(ETimelineSegmentType.NextTick)
		{
		}

		public void Init(ZEraseFlow flow,Action callback)
		{
			_eraseFlow = flow;
			_callback = callback;
		}

		public override void OnSegmentTriggered()
		{
			if (_callback != null)
			{
				_callback();
			}
		}
	}
}
