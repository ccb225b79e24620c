/*
 * Serializable pair of a Uid string and a JSONObject Data payload.
 */
using System;

namespace ZJson
{
    [Serializable]
    public class UserBrief
    {
        public string Uid;
        public JSONObject Data;
    }
}
