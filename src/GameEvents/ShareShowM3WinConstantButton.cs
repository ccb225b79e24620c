/*
 * Event type that adds no fields or methods to its base class.
 */
using UnityEngine;

namespace GameEvents
{
    public class ShareShowM3WinConstantButton : FennoDorEventBase<ShareShowM3WinConstantButton>
    {
    }
}
