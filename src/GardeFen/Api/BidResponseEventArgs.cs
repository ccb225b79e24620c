/*
 * Event arguments that carry one BidResponse to handlers.
 */
using System;

namespace GardeFen.Api
{
    public class BidResponseEventArgs : EventArgs
    {
        public BidResponseEventArgs() {}

        public BidResponse Response { get; set; }
    }
}
