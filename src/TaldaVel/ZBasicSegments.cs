/*
 * Base timeline segments and two blocking variants. The base keeps a segment type, a count
 * defaulting to 1, a running flag and two countdowns, and orders segments in a min-heap by one
 * countdown or the other. ZBlockOperationSegment raises the flow's operation block counter on
 * trigger and lowers it on end. ZCellBlockSegment raises a cell's BlockCount already in Init and
 * lowers it on end, so each raise needs its one matching end call to keep the counters balanced.
 */
namespace TaldaVel
{
    /**
     * Interface of timeline segment
     */
    public abstract class ZTimelineSegmentBase : ITimelineSegment,IMinHeapElement,IEraseReusableItem
    {
        protected ETimelineSegmentType _segType;

        protected uint _segCount = 1;

        public ZTimelineSegmentBase(ETimelineSegmentType type)
        {
            _segType = type;
        }
        
        public bool IsRunning { get; set; }

        public uint SegCount
        {
            get { return _segCount; }
        }

        public uint SegCountDown { get; set; }

        public uint SegFinishCountDown { get; set; }

        public virtual void OnSegmentTriggered()
        {
            // 진입
        }

        public virtual void OnSegmentEnd()
        {
            // 종료
        }

        public ETimelineSegmentType SegType
        {
            get { return _segType; }
        }

        public virtual bool BlockAction
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the segment to its pooled defaults; the subclasses here that override Reuse call
        /// this first and then drop their own references.
        /// </summary>
        public virtual void Reuse()
        {
            _segCount = 1;
            IsRunning = false;
            SegCountDown = 0;
            SegFinishCountDown = 0;
        }

        /// <summary>
        /// Uses this segment's IsRunning for both sides. The uint difference is cast to int, so in
        /// the default unchecked arithmetic 3 - 5 wraps and casts back to -2, which puts the
        /// smaller countdown first.
        /// </summary>
        public int Compare(IMinHeapElement other)
        {
            var seg = other as ITimelineSegment;
            if (IsRunning)
            {
                return (int)(SegFinishCountDown - seg.SegFinishCountDown);
            }
            else
            {
                return (int)(SegCountDown - seg.SegCountDown);
            }
        }
    }

    /**
     * Blocks player operation during this segment
     */
    public class ZBlockOperationSegment : ZTimelineSegmentBase
    {
        private ZEraseFlow _eraseFlow;

        public ZBlockOperationSegment() : base(ETimelineSegmentType.BlockOperation)
        {
        }

        public void Init(ZEraseFlow flow, uint segCount)
        {
            _eraseFlow = flow;
            _segCount = segCount;
        }

        public override void OnSegmentTriggered()
        {
            _eraseFlow.operationBlockCount += 1;
        }

        public override void OnSegmentEnd()
        {
            _eraseFlow.operationBlockCount -= 1;
        }
    }

    /**
     * Blocks a cell from operation during this segment.
     */
    public class ZCellBlockSegment : ZTimelineSegmentBase
    {
        private ZEraseCell _blockedCell;

        public ZCellBlockSegment() : base(ETimelineSegmentType.CellBlock)
        {
        }

        public override void Reuse()
        {
            base.Reuse();
            _blockedCell = null;
        }

        /// <summary>
        /// The block is applied here, not on trigger; when no cell exists at the coordinate nothing
        /// is blocked and OnSegmentEnd does nothing.
        /// </summary>
        public void Init(ZEraseFlow flow, ZCoordinate coordinate, int segCount)
        {
            _segCount = (uint)segCount;
            ZEraseCell cell = flow.eraseMap.GetCell(coordinate);
            if (cell != null)
            {
                _blockedCell = cell;
                _blockedCell.BlockCount += 1;
            }
        }

        public override void OnSegmentEnd()
        {
            if (_blockedCell != null)
            {
                _blockedCell.BlockCount -= 1;
            }
        }
    }
}
