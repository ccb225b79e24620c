/*
 * A singleton that holds an erase map controller assigned from outside, exposes the UI camera as
 * the match-3 camera, and instantiates the map board prefab with a requested component attached.
 */
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseManager : Singleton<ZEraseManager>
    {

        private ZEraseMapController _eraseController;
        public ZEraseMapController eraseController
        {
            get { return _eraseController; }
            set { _eraseController = value; }
        }

        public Camera match3Camera
        {
            get { return Singleton<ZUICamera>.Instance.UICamera; }
        }

        /// <summary>
        /// Logs and returns null when the prefab cannot be loaded; otherwise it adds a new T to the
        /// fresh instance, not one already on the prefab.
        /// </summary>
        public T LoadMapBoard<T>() where T : MonoBehaviour
        {
            var resource = Resources.Load<GameObject>("Dialogs/Game_Map_Board");
            if (resource == null)
            {
                Debug.LogError("Load map Game_Map_Board failed!");
                return null;
            }

            var go = GameObject.Instantiate(resource);
            return go.AddComponent<T>();
        }
    }
}
