namespace TaldaVel
{
    /// <summary>
    /// A step on the timeline: it waits SegCountDown ticks, then runs SegCount ticks.
    /// </summary>
    public interface ITimelineSegment : IMinHeapElement, IEraseReusableItem
    {
        bool IsRunning { get; set; }
        uint SegCount { get; }
        uint SegCountDown { get; set; }
        uint SegFinishCountDown { get; set; }
        ETimelineSegmentType SegType { get; }
        void OnSegmentTriggered();
        void OnSegmentEnd();
    }
}
