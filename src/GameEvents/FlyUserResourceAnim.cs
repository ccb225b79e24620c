/*
 * Two event types built on the shared event base. DebugNormalTimeUpdated carries no data.
 * FlyUserResourceAnim describes an item icon that flies from a start position, with its item id,
 * count, direction flag and an optional callback for when it finishes.
 */
using System;
using UnityEngine;

namespace GameEvents
{
    /// <summary>
    /// Has no fields, so listeners react only to the event being sent.
    /// </summary>
    public class DebugNormalTimeUpdated : FennoDorEventBase<DebugNormalTimeUpdated>
    {
    }
    public class FlyUserResourceAnim : FennoDorEventBase<FlyUserResourceAnim>
    {
        public Vector3 fromPos;
        public int itemId;
        public Action onFinish;
        public int count;
        public FlyCurveType curveType;
        public bool isReverse;

        public static FlyUserResourceAnim Create(int itemId, Vector3 fromPos, long count, Action onFinish, bool isReverse = false)
        {
            FlyUserResourceAnim props = FennoDorEventBase<FlyUserResourceAnim>.Create();
            props.fromPos = fromPos;
            props.itemId = itemId;
            props.onFinish = onFinish;
            // Create always sets the curve to Bezier, so callers cannot choose the curve here.
            props.curveType = FlyCurveType.Bezier;
            props.itemId = itemId;
            // The count parameter is a long but is narrowed to int.
            props.count = (int)count;
            props.isReverse = isReverse;
            return props;
        }
    }
}
