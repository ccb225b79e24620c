/*
 * Singleton holding shared UI sprites: club color backgrounds, club color icon backgrounds, and
 * club shadow sprites paired with names.
 */
using UnityEngine;
using System;

public class ZUICommonConfig : Singleton<ZUICommonConfig>
{
    [Serializable]
    public struct KeySprite
    {
        public string name;
        public Sprite image;
    }

    public Sprite[] _clubColorBgs = new Sprite[5];
    public Sprite[] _clubColorIconBgs = new Sprite[5];
    public KeySprite[] _clubShadows = new KeySprite[8];

    /// <summary>
    /// Linear search by exact name; returns the first match, or null when no name matches.
    /// </summary>
    public Sprite GetClubShadow(string type)
    {
        for(int i = 0; i < _clubShadows.Length; i++)
        {
            if(_clubShadows[i].name == type)
            {
                return _clubShadows[i].image;
            }
        }
        return null;
    }
}
