/*
 * Declares two events built through static Create factories on top of the base Create. One asks
 * for an item to be added with an animation from a start position. The other pauses or resumes
 * music for a given source.
 */
using UnityEngine;
using GameEvents;

namespace GameEvents
{
public class UserAddItemWithAnim : FennoDorEventBase<UserAddItemWithAnim>
{
	public int itemId;
	public ZUserData.ItemType itemType;
	public int count;
	public string slot;
	public Vector3 startPos;
	public int offsetIndex;
    /// <summary>
    /// Sets itemType to INVALID. The type overload below sets itemId to 0 instead, so only one of
    /// the two identifies the item. startPos defaults to the zero vector, and neither overload sets
    /// offsetIndex.
    /// </summary>
    public static UserAddItemWithAnim Create(int itemId, int count, string slot, Vector3 startPos = default(Vector3))
    {
		var evt = Create();
		evt.itemId = itemId;
		evt.itemType = ZUserData.ItemType.INVALID;
		evt.count = count;
		evt.slot = slot;
		evt.startPos = startPos;
		return evt;
    }	
	
    public static UserAddItemWithAnim Create(ZUserData.ItemType itemType, int count, string slot, Vector3 startPos = default(Vector3))
    {
		var evt = Create();
		evt.itemType = itemType;
		evt.count = count;
		evt.slot = slot;
		evt.startPos = startPos;
		evt.itemId = 0;
		return evt;
    }
}

public class PauseMusic : FennoDorEventBase<PauseMusic>
{
	public bool pause;
    public ZAudioLogic.WhereSwitchMusic where;

	public static PauseMusic Create(bool pause, ZAudioLogic.WhereSwitchMusic where)
	{
		var evt = Create();
		evt.pause = pause;
        evt.where = where;
		return evt;
	}
}

} // namespace GameEvents
