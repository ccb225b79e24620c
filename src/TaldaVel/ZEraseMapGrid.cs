/*
 * Scene-side container for the board. Awake finds the ground view and creates element, effect and
 * ground-layer roots. Init sizes the ground and shifts the roots so the map is centered, and
 * FullFillMap then creates a pooled view for each element a logical map returns, plus its wormhole
 * markers. Views with the same ground layer name share one ZEraseSpliceElementLayer, cached per
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseMapGrid : MonoBehaviour
    {
        // 地面
        protected int _width = 0;
        protected int _height = 0;
        protected Transform _element_root = null;
        protected Transform _ground_layer_root = null;
        protected Transform _effect_root = null;
        protected ZEraseGroundView _groundView;
        /// <summary>
        /// Ground layers created so far, keyed by the element's groundLayer name and filled lazily
        /// in CreateElement.
        /// </summary>
        protected Dictionary<string, ZEraseSpliceElementLayer> _elementGroundLayer = null;
        
        public int width
        {
            get { return _width; }
        }

        public int height
        {
            get { return _height; }
        }

        public Transform elementRoot
        {
            get { return _element_root; }
        }

        public Transform effectRoot
        {
            get { return _effect_root; }
        }

        public ZEraseGroundView groundView
        {
            get { return _groundView; }
        }
        
        public virtual void Awake()
        {
            _groundView = GetComponentInChildren<ZEraseGroundView>();
            _element_root = CreateRootNode("elementRoot").transform;
            _effect_root = CreateRootNode("effectRoot").transform;
            _ground_layer_root = CreateRootNode("groundLayerRoot").transform;
            _elementGroundLayer = new Dictionary<string, ZEraseSpliceElementLayer>();
        }

        /// <summary>
        /// Child on the board's layer at this transform's origin; InitRoot moves it later.
        /// </summary>
        GameObject CreateRootNode(string name)
        {
            var obj = new GameObject(name);
            obj.layer = ZEraseDefine.M3_Layer;
            obj.transform.parent = this.transform;
            obj.transform.localPosition = Vector3.zero;
            return obj;
        }

        public void Init(ZEraseMapData mapData)
        {
            _groundView.Init(mapData);
            InitRoot(mapData.width, mapData.height);
        }

        /// <summary>
        /// Shifts the roots by half the map size so cell centers match the ground view's, e.g. w 9
        /// puts the roots at x -576 and cell 0's center at -512. Must run before CreateElement,
        /// which sizes new ground layers from _width and _height.
        /// </summary>
        public void InitRoot(int w, int h)
        {
            _width = w;
            _height = h;
            Vector3 position = new Vector3();
            position.x = w * 128 * -0.5f;
            position.y = h * 128 * -0.5f;
            _element_root.transform.localPosition = position;
            _effect_root.transform.localPosition = position;
            _ground_layer_root.transform.localPosition = position;
        }

        /// <summary>
        /// Goes layer by layer in eraseMap.mapLayers order and reads only the CENTER shape of each
        /// cell. An element returned at several coordinates is added to the list each time, but it
        /// gets one view, because CreateElement returns element.view once it is set.
        /// </summary>
        public List<ZEraseElement> FullFillMap(ZEraseMap eraseMap)
        {
            List<ZElementLayer> layers = eraseMap.mapLayers;
            List<ZEraseElement> eraseElements = new List<ZEraseElement>();
            foreach (var layer in layers)
            {
                for (var x = 0; x < eraseMap.width; x++)
                {
                    for (var y = 0; y < eraseMap.height; y++)
                    {
                        ZCoordinate co = new ZCoordinate(x, y);
                        ZEraseElement element = eraseMap.GetElement(co, layer, ZCellShape.CENTER);
                        
                        if (element != null)
                        {
                            CreateElement(element);
                            eraseElements.Add(element);
                        }
                    }
                }
            }
            if (eraseMap.hasWormHole)
            {
                Dictionary<ZCoordinate, ZCoordinate> wormHoleConnect = eraseMap.wormHoleConnect;
                // Each pair places a head marker at the value coordinate and a tail marker at the
                // key coordinate.
                foreach (var pair in wormHoleConnect)
                {
                    groundView.AddWormHole(pair.Value, true);
                    groundView.AddWormHole(pair.Key, false);
                }
            }
            return eraseElements;
        }

        /// <summary>
        /// Null gives null, and an element that already has a view gets that view back unchanged,
        /// so repeated calls return the same view. With an empty groundLayer name the view gets a
        /// null layer, and its ground-layer updates do nothing.
        /// </summary>
        public ZEraseElementView CreateElement(ZEraseElement element)
        {
            if (element == null)
            {
                return null;
            }
            if (element.view != null)
            {
                return element.view;
            }
            ZEraseElementView view = Singleton<ZEraseElementPool>.Instance.Get(element.prefab, _element_root);
            view.InitElement(element);
            // 名字
            view.gameObject.name = element.name.ToString();
            view.SetPosition(element.coordinate);

            // 贴接图层
            string groundLayer = element.groundLayer;
            ZEraseSpliceElementLayer elementGroundLayer = null;
            if (!string.IsNullOrEmpty(groundLayer) && 
                !_elementGroundLayer.TryGetValue(groundLayer, out elementGroundLayer))
            {
                elementGroundLayer = Singleton<ZEraseElementPool>.Instance.GetElementGroundLayer(
                    groundLayer, _ground_layer_root);
                elementGroundLayer.Init(_width, _height, element.layer);
                _elementGroundLayer.Add(groundLayer, elementGroundLayer);
            }
            view.SetGroundLayer(elementGroundLayer);
            element.view = view;
            return view;
        }
    }
}
