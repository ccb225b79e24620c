using UnityEngine;
using UnityEngine.UI;

namespace TaldaVel
{
    /// <summary>
    /// One goal slot of a match-3 dialog. displayNum is the count the game HUD shows, which may
    /// lag behind the goal while pieces fly to it.
    /// </summary>
    [System.Serializable]
    public struct M3Target
    {
        public GameObject root;
        public Image icon;
        public Text num;
        public GameObject reach;
        public int displayNum;
    }
}
