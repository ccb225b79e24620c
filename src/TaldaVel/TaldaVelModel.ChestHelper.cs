/*
 * Holds an icon name and display order, and every IconInfo reports the same fixed atlas path.
 */
using UnityEngine;
using TaldaVel;

namespace TaldaVel
{
    public class IconInfo
    {
        private const string ATLAS_PATH = "Assets/Arts/Match3/Texture";
        public string icon;
        public int displayOrder;

        /// <summary>
        /// Computed on each read and has no setter, so it cannot vary per instance.
        /// </summary>
        public string atlas
        {
            get
            {
                return IconInfo.ATLAS_PATH;
            }
        }
    }
}
