/*
 * Stores two serialized integer lists, group ids and furniture ids, and decides whether enough of
 * the listed furniture falls in a listed group or a default group. FromJson and ToJson hand both
 * lists to a generic serializer, which reads the fields marked ZUserDataField.
 */
using System.Collections.Generic;

public class ZFurnitureUnlockExtraInfo : IJsonUserData
{
    public ZFurnitureUnlockExtraInfo()
    {
        _serializer = new ZUserDataSerializer<ZFurnitureUnlockExtraInfo>();
    }

    public List<int> furnitureGroupIds
    {
        get { return _furnitureGroupIds;}
    }

    public List<int> furnitureIds
    {
        get { return _furnitureIds; }
    }

    public void FromJson(JSONObject json)
    {
        // A null object leaves both lists as they are.
        if (null == json)
        {
            return;
        }

        _serializer.FromJson(this, json);
    }

    public JSONObject ToJson()
    {
        return _serializer.ToJson(this, null);
    }

    public bool MatchCondition(int unlockCount)
    {
        // Having fewer furniture ids than unlockCount can never succeed, so the loop is skipped.
        // Example: ids [5, 7] with unlockCount 2 pass only if both ids map to an accepted group.
        if (this._furnitureIds.Count >= unlockCount)
        {
            int matchCount = 0;
            foreach (int furnitureId in _furnitureIds)
            {
                ZTableFurnitureGroup.Entry group = FennoDorTableTools.FindGroupForFurniture(furnitureId);
                if (_furnitureGroupIds.Contains(group.Id) || FennoDorTableTools.IsFurnitureGroupDefault(group.Id))
                {
                    ++matchCount;
                }
            }

            if (matchCount >= unlockCount)
            {
                return true;
            }
        }

        return false;
    }

    private ZUserDataSerializer<ZFurnitureUnlockExtraInfo> _serializer;

    [ZUserDataField]
    private List<int> _furnitureGroupIds = new List<int>();

    [ZUserDataField]
    private List<int> _furnitureIds = new List<int>();
}
