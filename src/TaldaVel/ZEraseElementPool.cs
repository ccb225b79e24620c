/*
 * Pools match-3 element views and effect objects by prefab name so they can be reused instead of
 * reloaded. Get and GetFx take an object from the name's queue when one is there, or else load a
 * new one through ZResourceManager. Put and PutFx park the object under the pool's own transform,
 * switch it off and add it to that name's queue. Callers must return an object under the same name
 * they fetched it with, because the name alone picks the queue. Clear destroys only the objects
 * that are parked in the pool.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseElementPool : Singleton<ZEraseElementPool>
    {
        /// <summary>
        /// Parked element views, one FIFO queue per prefab name; a queue is created the first time
        /// Put sees its name.
        /// </summary>
        Dictionary<string, Queue<ZEraseElementView>> _elementCache;
        /// <summary>
        /// Parked effect objects per effect name; Clear empties these queues but keeps their keys.
        /// </summary>
        Dictionary<string, Queue<GameObject>> _fxCache;
        readonly string FX_PATH = "Match3/Effects/FX/";

        public ZEraseElementPool()
        {
            _elementCache = new Dictionary<string, Queue<ZEraseElementView>>();
            _fxCache = new Dictionary<string, Queue<GameObject>>();
        }

        /// <summary>
        /// A reused view may carry the scale and active state it had before, so both are reset on
        /// either path; a name with no queue or an empty queue falls through to a fresh load.
        /// </summary>
        public ZEraseElementView Get(string prefabName, Transform parent)
        {

            ZEraseElementView view = null;
            Queue<ZEraseElementView> queue;
            if (_elementCache.TryGetValue(prefabName, out queue) && queue.Count > 0)
            {
                view = queue.Dequeue();
                view.transform.parent = parent;
            }
            if (view == null)
            {

                var go = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Match3/Prefabs/Element/" + prefabName, true);
                view = go.GetComponent<ZEraseElementView>();
                view.transform.parent = parent;
            }
            view.gameObject.SetActive(true);
            view.gameObject.transform.localScale = Vector3.one;
            return view;
        }

        public void Put(ZEraseElementView view, string prefabName)
        {

            // The body is reset before parking so a view taken out again by Get starts from a
            // neutral body state.
            var body = view.body;
            if (body != null)
            {
                body.Reset();
            }
            view.transform.SetParent(transform);
            // Parking it at x = 10000 under the pool keeps a deactivated view well away from the
            // board even if something turns it back on before Get reparents it.
            view.transform.localPosition = new Vector3(10000, 0, 0);
            view.gameObject.SetActive(false);
            Queue<ZEraseElementView> queue;
            if (_elementCache.TryGetValue(prefabName, out queue))
            {
                queue.Enqueue(view);
            }
            else
            {
                queue = new Queue<ZEraseElementView>();
                queue.Enqueue(view);
                _elementCache.Add(prefabName, queue);
            }
        }

        /// <summary>
        /// Layers are not pooled: each call loads a new instance and snaps it to the parent's
        /// origin at unit scale.
        /// </summary>
        public ZEraseSpliceElementLayer GetElementGroundLayer(string prefabName, Transform parent)
        {
            var go = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Match3/Prefabs/Layer/" + prefabName, true);
            ZEraseSpliceElementLayer layer = go.GetComponent<ZEraseSpliceElementLayer>();
            go.transform.parent = parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            return layer;
        }

        public GameObject GetFx(string fxName, Transform parent)
        {
            Queue<GameObject> queue;
            GameObject fxObj;
            if (_fxCache.TryGetValue(fxName, out queue) && queue.Count > 0)
            {
                fxObj = queue.Dequeue();
                // Only a reused effect needs activating, since PutFx switched it off; a freshly
                // loaded one is used as it loads.
                fxObj.SetActive(true);
            }
            else
            {
                fxObj = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>(FX_PATH + fxName, true);
            }
            fxObj.transform.parent = parent;
            fxObj.transform.localScale = Vector3.one;
            return fxObj;
        }

        public void PutFx(string fxName, GameObject fxObj)
        {
            // A null effect is ignored, so it never reaches a queue where a later GetFx would
            // dequeue it.
            if (fxObj == null)
            {
                return;
            }
            ParticleSystem pfx = fxObj.GetComponent<ParticleSystem>();
            if (pfx != null)
            {
                // Stop(true) also stops child particle systems, so nothing keeps emitting while
                // the object sits parked.
                pfx.Stop(true);
            }
            Queue<GameObject> queue;
            if (_fxCache.TryGetValue(fxName, out queue))
            {
                queue.Enqueue(fxObj);
            }
            else
            {
                queue = new Queue<GameObject>();
                queue.Enqueue(fxObj);
                _fxCache.Add(fxName, queue);
            }
            fxObj.transform.parent = transform;
            fxObj.transform.localScale = Vector3.one;
            fxObj.transform.localRotation = Quaternion.identity;
            fxObj.SetActive(false);
        }

        /// <summary>
        /// Views and effects still held by callers are not touched; only parked ones are destroyed.
        /// </summary>
        public void Clear()
        {
            foreach (var item in _elementCache)
            {
                foreach (var item1 in item.Value)
                {
                    GameObject.Destroy(item1.gameObject);
                }
            }
            _elementCache.Clear();

            foreach (var item in _fxCache)
            {
                foreach (var item1 in item.Value)
                {
                    GameObject.Destroy(item1);
                }
                item.Value.Clear();
            }
        }
    }

}
