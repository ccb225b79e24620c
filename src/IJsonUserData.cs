/*
 * Lets user data round-trip through JSONObject using ToJson and FromJson.
 */
using UnityEngine;

public interface IJsonUserData
{
    JSONObject ToJson();

    void FromJson(JSONObject json);

}
