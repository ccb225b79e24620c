/*
 * Event type that adds no fields or methods to its base.
 */
using UnityEngine;

namespace GameEvents
{
    public class ShareM3WinConstant : FennoDorEventBase<ShareM3WinConstant>
    {
    }
}
