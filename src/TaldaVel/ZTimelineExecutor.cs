/*
 * Runs game-logic segments on a discrete tick clock. A new segment waits in one min-heap until its
 * start countdown reaches zero, then moves to a running heap until its finish countdown, seeded
 * from SegCount, reaches zero. Each Tick first ends the finished segments and returns them to the
 * pool, then starts the newly due ones, with each batch ordered by SegType. Init or StartTimeline
 * must run before any insert, because the heaps are created there; StartTimeline also discards
 * anything already queued.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel{
    public class ZTimelineExecutor
    {
        /// <summary>
        /// Counts ticks since StartTimeline; StopTimeline resets it to zero but leaves the queued
        /// segments in place.
        /// </summary>
        uint                    _currentTick;

        ZMinHeap<ITimelineSegment>  _segments;
        ZMinHeap<ITimelineSegment>  _currentRunningSegments;
        bool                        _started;

        public ZTimelineExecutor()
        {
        }

        public uint CurrentTick()
        {
            return _currentTick;
        }

        public void Tick()
        {
            if (!_started)
            {
                return;
            }
            _currentTick++;
            // Every running segment is decremented before any is checked. The pop loop stops at
            // the first heap minimum whose countdown is still positive, so it gathers every
            // finished segment only if the heap orders running segments by that countdown.
            _currentRunningSegments.Traverse(DecreaseSegFinishCountdown);
            List<ITimelineSegment> finishList = new List<ITimelineSegment>();
            var min = _currentRunningSegments.GetMin();
            while(min!=null && min.SegFinishCountDown<=0)
            {
                min = _currentRunningSegments.Pop();
                finishList.Add(min);
                min = _currentRunningSegments.GetMin();
            }
            // Callbacks fire in ascending SegType order, not heap order. List.Sort gives no fixed
            // order to segments of equal type.
            finishList.Sort((ITimelineSegment a, ITimelineSegment b)=>{
                return (int)a.SegType - (int)b.SegType;
            });
            finishList.ForEach((ITimelineSegment seg)=>{
                seg.OnSegmentEnd();
                // The segment goes back to the pool right after its end callback, so nothing may
                // keep using it after this point.
                ZErasePool.Instance.Put(seg);
            });

            // Segments started in this tick are pushed after the finish pass, so they are first
            // decremented on the next tick. For example, SegCount 2 ends two ticks after start,
            // and SegCount 0 ends on the next tick.
            _segments.Traverse(DecreaseSegCountdown);
            List<ITimelineSegment> runningList = new List<ITimelineSegment>();
            min = _segments.GetMin();
            while(min!=null && min.SegCountDown<=0)
            {
                min = _segments.Pop();
                runningList.Add(min);
                min = _segments.GetMin();
            }
            runningList.Sort((ITimelineSegment a, ITimelineSegment b)=>{
                return (int)a.SegType - (int)b.SegType;
            });
            runningList.ForEach((ITimelineSegment seg)=>{
                seg.IsRunning = true;
                // The finish countdown and running flag are set before the push and before the
                // trigger callback, which may itself insert further segments; those wait for a
                // later tick.
                seg.SegFinishCountDown = seg.SegCount;
                _currentRunningSegments.Push(seg);
                seg.OnSegmentTriggered();
            });
        }

        public void Init()
        {
            _started = false;
            _segments = new ZMinHeap<ITimelineSegment>();
            _currentRunningSegments = new ZMinHeap<ITimelineSegment>();
        }

        /// <summary>
        /// Init replaces both heaps, so segments inserted before the timeline starts are dropped.
        /// </summary>
        public void StartTimeline()
        {
            Debug.LogWarning("StartTimeline");
            Init();
            _currentTick = 0;
            _started = true;
        }

        /// <summary>
        /// Tick becomes a no-op while stopped, but pending and running segments stay queued.
        /// </summary>
        public void StopTimeline()
        {
            Debug.LogWarning("StopTimeline");
            _currentTick = 0;
            _started = false;
        }
    
        /// <summary>
        /// A countdown of 0 means the segment starts on the next Tick. A countdown of 3 starts it
        /// on the third Tick after insertion.
        /// </summary>
        void InsertTimelineSeg(ITimelineSegment seg, uint countdown=0)
        {
            seg.SegCountDown = countdown;
            _segments.Push(seg);
        }

        /// <summary>
        /// The countdown stops at zero, so the unsigned value never wraps below it.
        /// </summary>
        public void DecreaseSegCountdown(ITimelineSegment seg)
        {
            if (seg.SegCountDown > 0)
            {
                seg.SegCountDown -= 1;
            }
        }
        public void DecreaseSegFinishCountdown(ITimelineSegment seg)
        {
            if (seg.SegFinishCountDown > 0)
            {
                seg.SegFinishCountDown -= 1;
            }
        }
        public int AllSegmentCount()
        {
            return _segments.Count() + _currentRunningSegments.Count();
        }

        //  交换
        public void InsertSwapSegment(ZEraseFlow flow, ZCoordinate f, ZCoordinate t)
        {
            ZSwapSegment swap = ZErasePool.Instance.Get<ZSwapSegment>();
            swap.Init(flow, f, t);
            InsertTimelineSeg(swap);
        }
        //  双点
        public void InsertDoubleTapSegment(ZEraseFlow flow, ZEraseElement e)
        {
            ZDoubleTapSegment tap = ZErasePool.Instance.Get<ZDoubleTapSegment>();
            tap.Init(flow, e);
            InsertTimelineSeg(tap);
        }
        //  下落
        public void InsertDropSegment(ZEraseFlow flow)
        {
            ZDropSegment drop = ZErasePool.Instance.Get<ZDropSegment>();
            drop.Init(flow);
            InsertTimelineSeg(drop);
        }
        //  匹配
        public void InsertMatchSegment(ZEraseFlow flow, ZEraseMsg msg)
        {
            ZMatchSegment match = ZErasePool.Instance.Get<ZMatchSegment>();
            match.Init(flow, msg);
            // A match segment's start delay comes from the message's segDelay.
            InsertTimelineSeg(match, msg.segDelay);
        }
            //  动画片段
        public void InsertAnimSegment(ZEraseFlow flow, List<IEraseAnim> anims)
        {
            ZAnimSegment anim = ZErasePool.Instance.Get<ZAnimSegment>();
            anim.Init(flow, anims);
            InsertTimelineSeg(anim);
        }
        //  Block操作
        public void InsertBlockOperationSegment(ZEraseFlow flow, uint segCount)
        {
            ZBlockOperationSegment op = ZErasePool.Instance.Get<ZBlockOperationSegment>();
            op.Init(flow, segCount);
            InsertTimelineSeg(op);
        }
        //  Cell Block操作
        public void InsertCellBlockSegmeng(ZEraseFlow flow, ZCoordinate co, int segCount, uint countdown=0)
        {
            ZCellBlockSegment cell = ZErasePool.Instance.Get<ZCellBlockSegment>();
            cell.Init(flow, co, segCount);
            InsertTimelineSeg(cell, countdown);
        }

        //  魔盒爆炸
        public void InsertMagicExploreSegment(ZEraseFlow flow)
        {
            ZMagicExploreSegment explore = ZErasePool.Instance.Get<ZMagicExploreSegment>();
            explore.Init(flow);
            InsertTimelineSeg(explore);
        }
        //  魔盒换向
        public void InsertMagicTurnSegment(ZEraseFlow flow, ZCoordinate co, uint delay)
        {
            ZMagicTurnSegment magicTurn = ZErasePool.Instance.Get<ZMagicTurnSegment>();
            magicTurn.Init(flow, co);
            InsertTimelineSeg(magicTurn, delay);
        }

        //  任意
        public void InsertNextTickSegment(ZEraseFlow flow, Action action)
        {
            ZNextTickSegment nt = ZErasePool.Instance.Get<ZNextTickSegment>();
            nt.Init(flow, action);
            InsertTimelineSeg(nt);
        }
    }
}
