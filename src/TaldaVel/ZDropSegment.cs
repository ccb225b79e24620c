/*
 * Runs falling as a repeating timeline segment lasting FALL_INTERVAL segments. Each trigger first
 * erases settled collections and diamonds through StablizeDropDone. It then advances every falling
 * top element by an accelerating step and asks the flow for new drop moves. When nothing moves at
 * all, it tries auto-matching and, failing that, ends the chain. OnSegmentEnd inserts a fresh drop
 * segment unconditionally, so the check recurs every interval.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
namespace TaldaVel
{
	/// <summary>
	/// 以帧为单位
	/// </summary>
	public class ZDropSegment : ZTimelineSegmentBase
	{
		private ZEraseFlow _eraseFlow;

		public ZDropSegment() : base(ETimelineSegmentType.Drop)
		{
		}

		public void Init(ZEraseFlow flow)
		{
			_eraseFlow = flow;
            _segCount = ZEraseConfig.segConfig.FALL_INTERVAL;
		}

		public override void OnSegmentTriggered()
		{
			// 掉落中断逻辑,玩家操作之前停止掉落
			if (_eraseFlow.isWaitingForInput)
			{
				// Returning here skips all work for this tick. OnSegmentEnd does not depend on
				// this path and still queues the next drop segment, so falling resumes once input
				// is no longer awaited.
				return;
			}
			ZEraseMsgResponse msg = new ZEraseMsgResponse();
			if (ZStableUtil.StablizeDropDone (msg, _eraseFlow))
			{
				_eraseFlow.PlayRsp (msg);
				if (msg.patterns.Count > 0)
				{
					foreach (var pattern in msg.patterns)
					{
						_eraseFlow.timeline.InsertMatchSegment (_eraseFlow, pattern);
					}
				}
			}
			bool hasMove = false;

			ZEraseMap map = _eraseFlow.eraseMap;
			for (int i = 0; i < map.width; ++i)
			{
				for (int j = 0; j < map.height; ++j)
				{
					ZEraseCell cell = map.GetCell(new ZCoordinate(i, j));
					if (cell == null)
					{
						continue;
					}
					ZEraseElement topElement = cell.GetTopElement(ZElementLayer.OBJECT);
					if (topElement == null)
					{
						continue;
					}
					//先把堵住的判断一下
					if (topElement.dropInfo.hasMove) hasMove = true;
					if (topElement.GetCommonValue(ZEraseElement.CommonIntKey.FALLING) == ZErase.FALLING_FALSE)
						continue;
					if (topElement.GetCommonValue(ZEraseElement.CommonIntKey.FALL_ENDED) == ZErase.FALL_ENDED_TRUE)
					{
						topElement.SetCommonValue (ZEraseElement.CommonIntKey.FALL_ENDED, ZErase.FALL_ENDED_FALSE);
					}
					int fallingLen = topElement.GetCommonValue(ZEraseElement.CommonIntKey.FALLING_LEN);
					if (fallingLen > 0)
					{
						int fallingSpeed = topElement.GetCommonValue(ZEraseElement.CommonIntKey.FALLING_SPEED);
						int newSpeed = Mathf.Min(ZEraseConfig.segConfig.FALL_MAX_SPEED, fallingSpeed + ZEraseConfig.segConfig.FALL_ACCELERATION);
						// The distance covered is the average of the old and new speed (trapezoid
						// rule). With the field defaults (speed 30, acceleration 30, max 110), a
						// length of 128 goes 128, 83, 8, -92 as speed climbs 60, 90, then caps at
						// 110. The element therefore lands on the third tick.
						fallingLen -= (int)(fallingSpeed + newSpeed) / 2;
						fallingSpeed = newSpeed;
						if (fallingLen <= 0)
						{
							// On landing, every center element from the top element's layer up to
							// SAND (by ZElementLayer enum order) is marked not falling and
							// FALL_ENDED. Its speed is also reset to FALL_INIT_SPEED for its next
							// fall.
							for (ZElementLayer layer=topElement.layer; layer <= ZElementLayer.SAND; ++layer)
							{
								var element = cell.Get(layer, ZCellShape.CENTER);
								if (element != null)
								{
									element.SetCommonValue(ZEraseElement.CommonIntKey.FALLING, ZErase.FALLING_FALSE);
									element.SetCommonValue(ZEraseElement.CommonIntKey.FALL_ENDED, ZErase.FALL_ENDED_TRUE);
									element.SetCommonValue(ZEraseElement.CommonIntKey.FALLING_SPEED,ZEraseConfig.segConfig.FALL_INIT_SPEED);
                                }
							}
						}
						else
						{
							topElement.SetCommonValue(ZEraseElement.CommonIntKey.FALLING_LEN, fallingLen);
							topElement.SetCommonValue(ZEraseElement.CommonIntKey.FALLING_SPEED,fallingSpeed);
							hasMove = true;
						}
					}
				}
			}
			// Elements returned here have just started a move. Each gets FALLING_LEN 128, the
			// distance the speed loop above must use up before it lands. Each also gets speed
			// FALL_INIT_SPEED, unless it still carries a positive speed.
			HashSet<ZEraseElement> elements = _eraseFlow.DropOneSeg();
			if (elements != null)
			{
				//如果是新掉落，初始化一下掉落的Speed为基础值
				foreach (var element in elements)
				{
					int speed = element.GetCommonValue(ZEraseElement.CommonIntKey.FALLING_SPEED);
					if (speed <= 0)
					{
						element.SetCommonValue(ZEraseElement.CommonIntKey.FALLING_SPEED, ZEraseConfig.segConfig.FALL_INIT_SPEED);
					}
					element.SetCommonValue(ZEraseElement.CommonIntKey.FALLING,ZErase.FALLING_TRUE);
					element.SetCommonValue(ZEraseElement.CommonIntKey.FALLING_LEN, 128);
				}

				hasMove = true;
			}
			else
			{
				if (!hasMove)
				{
					// 如果本轮没有任何元素掉落，进行自动匹配
					List<ZEraseMsg> automatch = _eraseFlow.AutoMatchPattern();
					if (automatch != null && automatch.Count > 0)
					{
						foreach (ZEraseMsg pattern in automatch)
						{
							_eraseFlow.timeline.InsertMatchSegment(_eraseFlow, pattern);
						}
					}
					else if (_eraseFlow.timeline.AllSegmentCount() == 1)
					{
						// 掉落结束，在石化后消除的情况下不会结算棋盘,如果这一刻只剩自己了，就结算棋盘
						_eraseFlow.ChainOver();
					}
				}
			}
		}

		public override void OnSegmentEnd()
		{
            _eraseFlow.timeline.InsertDropSegment(_eraseFlow);
		}
	}
}
