/*
 * Counts how many times each client has changed the user data, keyed by client id, and compares
 * two such maps to decide whether the local or the server copy wins. IncreaseVersion bumps the
 * current client's counter, GetMergeResult classifies a pair of maps, and ResolveConflict lifts
 * every counter above both; FromJson and ToJson carry the counters as a JSON object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZUserVersionMap : IJsonUserData
{
    public enum RecordMergeResult
    {
        None,
        UseServer,
        UseLocal,
        Conflict
    }

    private ZUserDataSerializer<ZUserVersionMap> _serializer;

    private ZUserData _userData;

    [ZUserDataField]
    private Dictionary<string, int> _records = new Dictionary<string, int>();

    public ZUserVersionMap(ZUserData userData)
    {
        _userData = userData;
        _serializer = new ZUserDataSerializer<ZUserVersionMap>();
    }

    public void IncreaseVersion()
    {
        string clientId = _userData.GetClientId();
        if (clientId == null)
        {
            return;
        }

        if (!_records.ContainsKey(clientId))
        {
            // A client's first increase stores 0 and then increments it, so its first version is
            // 1.
            _records.Add(clientId, 0);
        }

        _records[clientId]++;
    }

    public RecordMergeResult GetMergeResult(ZUserVersionMap other)
    {
        string clientId = _userData.GetClientId();
        // Local counts as ahead only on this client's own counter, the server on any client's
        // counter; local {A:3,B:1} against server {A:2,B:2} for client A gives Conflict, and equal
        // maps give UseLocal.
        bool localIsHigher = GetVersion(clientId) > other.GetVersion(clientId);
        bool serverIsHigher = false;
        foreach (var key in other._records.Keys)
        {
            if (GetVersion(key) < other.GetVersion(key))
            {
                serverIsHigher = true;
                break;
            }
        }

        if (localIsHigher && serverIsHigher)
        {
            return RecordMergeResult.Conflict;
        }

        if (serverIsHigher)
        {
            return RecordMergeResult.UseServer;
        }

        return RecordMergeResult.UseLocal;
    }

    public void ResolveConflict(ZUserVersionMap other)
    {
        int ver = 0;

        List<string> keys = new List<string>();
        foreach (var key in _records.Keys)
        {
            ver = Mathf.Max(ver, _records[key]);
            keys.Add(key);
        }

        foreach (var key in other._records.Keys)
        {
            ver = Mathf.Max(ver, other._records[key]);
            keys.Add(key);
        }

        // This is one above the highest counter in either map, so once it is written to every key
        // from both maps, this map is ahead of both.
        ver++;

        foreach (var key in keys)
        {
            _records[key] = ver;
        }
    }

    private int GetVersion(string key)
    {
        if (_records.ContainsKey(key))
        {
            return _records[key];
        }

        return 0;
    }

    public void FromJson(JSONObject json)
    {
        _records = new Dictionary<string, int>();

        // A JSON null yields an empty map.
        if (json.ToString() == "null")
        {
            return;
        }

        foreach (string key in json.keys)
        {
            int val = 0;
            json.GetField(ref val, key);
            _records.Add(key, val);
        }
    }

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject();
        foreach (var pair in _records)
        {
            // Counters are written as long and read back into int by FromJson.
            json.SetField(pair.Key, (long)pair.Value);
        }

        return json;
    }

    public void ClearVersions()
    {
        _records.Clear();
    }
}
