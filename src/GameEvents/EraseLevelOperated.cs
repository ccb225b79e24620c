/*
 * Declares an event type with no payload on FennoDorEventBase.
 */
using UnityEngine;

namespace GameEvents
{
    public class EraseLevelOperated : FennoDorEventBase<EraseLevelOperated>
    {

    }
}
