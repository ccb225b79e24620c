using System;

namespace GameEvents
{
    /// <summary>
    /// callback gets whether a heart may still be sent today to the friend with this social id.
    /// </summary>
    public class CanSendHeartToFriend : FennoDorEventBase<CanSendHeartToFriend>
    {
        public string fbUserId;
        public Action<bool> callback;

        public static CanSendHeartToFriend Create(string fbUserId, Action<bool> callback)
        {
            var evt = Create();
            evt.fbUserId = fbUserId;
            evt.callback = callback;
            return evt;
        }
    }
}
