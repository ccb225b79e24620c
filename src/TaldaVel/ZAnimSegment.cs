/*
 * A timeline segment that, when triggered, hands its stored animations to the erase flow's
 * animation player; nothing happens at segment end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    /**
     * provides interface that this segment triggers animation
     * 
     * player should be BLOCK by IEraseAnim
     */
    public class ZAnimSegment : ZTimelineSegmentBase
    {
        protected IEraseAnim[] _anims;
        private ZEraseFlow _eraseFlow;

        public ZAnimSegment() : base(ETimelineSegmentType.Anims)
        {
        }

        public void Init(ZEraseFlow flow, List<IEraseAnim> anims)
        {
            _eraseFlow = flow;
            // Copies the list into an array, so later changes to the caller's list don't reach
            // this segment.
            _anims = anims.ToArray();
        }

        public override void Reuse()
        {
            base.Reuse();
            _anims = null;
        }

        public override void OnSegmentTriggered()
        {
            _eraseFlow.animPlayer.AddAnim(_anims);
        }

        public override void OnSegmentEnd()
        {
        }
    }
}
