/*
 * Serializable set of a star's transform and its empty and full visuals.
 */
using UnityEngine;

namespace TaldaVel
{
    [System.Serializable]
    public class Star
    {
        public RectTransform root;
        public GameObject empty;
        public GameObject full;
    }
}
