/*
 * Builds the board's background: one tile per cell corner, chosen from 15 even/odd prefab pairs by
 * which of the four cells touching that corner exist, plus collector markers and numbered wormhole
 * markers. Init (runtime map data) or InitEditorMap (editor map) must run first, since they
 * allocate the tile and wormhole grids that the add, remove and clear methods index. Positions are
 * in 128-unit cells shifted by _offset, so the map is centered on this transform.
 */
using UnityEngine;
using System;


namespace TaldaVel
{
    public class ZEraseGroundView : MonoBehaviour
    {
        public GameObject _collectPoint;
        /// <summary>
        /// Shift that centers the grid: minus half the size in units on each axis, e.g. width 9
        /// gives x = -576.
        /// </summary>
        private Vector2 _offset;

        /// <summary>
        /// One slot per cell corner, so it is sized one larger than the map on each axis.
        /// </summary>
        private GameObject[,] _tiles;
        private GameObject[,] _wormHoles;
        private GameObject[] _bgPrefabEven;
        private GameObject[] _bgPrefabOdd;

        /// <summary>
        /// Loads the prefab pairs named 1 to 15 from Resources, the second of each with an _odd
        /// suffix; a missing asset leaves a null slot.
        /// </summary>
        void Awake()
        {
            _collectPoint.SetActive(false);
            int bgcount = 15;
            _bgPrefabEven = new GameObject[bgcount];
            _bgPrefabOdd = new GameObject[bgcount];

            for (var i = 0; i < bgcount; i++)
            {
                string path = "Match3/Prefabs/Background/" + (i+1).ToString();
                _bgPrefabEven[i] = Resources.Load<GameObject>(path);
                _bgPrefabOdd[i] = Resources.Load<GameObject>(path + "_odd");
            }
        }

        /// <summary>
        /// Four-bit mask of which cells meet at the corner shared by co, (x-1, y), (x-1, y-1) and
        /// (x, y-1): (x-1, y) adds 1, co itself 2, (x-1, y-1) 4 and (x, y-1) 8. E.g. with cells
        /// only at (2,2) and (3,2), co (3,2) yields 1 + 2 = 3.
        /// </summary>
        private int CalcPieceIndex(ZCoordinate co, ZEraseMapData mapData)
        {
            ZCoordinate left = new ZCoordinate(co.x - 1, co.y);
            ZCoordinate leftTop = co;
            ZCoordinate topLeft = new ZCoordinate(co.x - 1, co.y - 1);
            ZCoordinate top = new ZCoordinate(co.x, co.y - 1);
            int leftHas = ZEraseDefine.HasCell(mapData.GetElement(left)) ? 1 : 0;
            int leftTopHas = ZEraseDefine.HasCell(mapData.GetElement(leftTop)) ? 2 : 0;
            int topLeftHas = ZEraseDefine.HasCell(mapData.GetElement(topLeft)) ? 4 : 0;
            int topHas = ZEraseDefine.HasCell(mapData.GetElement(top)) ? 8 : 0;

            return leftHas + leftTopHas + topLeftHas + topHas;
        }

        /// <summary>
        /// Editor version of the cell test: false outside the real size, for a missing cell, or
        /// when the center OBJECT element is EMPTY.
        /// </summary>
        private bool isEditorHasCell(TaldaVelEditor.ZEditorEraseMap editorMap, ZCoordinate co)
        {
            if (co.x < 0 || co.y < 0 || co.x >= editorMap.realWidth || co.y >= editorMap.realHeight)
            {
                return false;
            }
            ZEraseCell cell = editorMap.GetCell(co);
            if (cell == null)
            {
                return false;
            }
            ZEraseElement element = editorMap.GetElement(co, ZElementLayer.OBJECT, ZCellShape.CENTER);
            if (element != null && element.name == ZElementName.EMPTY)
            {
                return false;
            }
            return true;
        }
        private int CalcPieceIndex(ZCoordinate co, TaldaVelEditor.ZEditorEraseMap editorMap)
        {
            ZCoordinate left = new ZCoordinate(co.x - 1, co.y);
            ZCoordinate leftTop = co;
            ZCoordinate topLeft = new ZCoordinate(co.x - 1, co.y - 1);
            ZCoordinate top = new ZCoordinate(co.x, co.y - 1);
            int leftHas = isEditorHasCell(editorMap, left) ? 1 : 0;
            int leftTopHas = isEditorHasCell(editorMap, leftTop) ? 2 : 0;
            int topLeftHas = isEditorHasCell(editorMap, topLeft) ? 4 : 0;
            int topHas = isEditorHasCell(editorMap, top) ? 8 : 0;

            return leftHas + leftTopHas + topLeftHas + topHas;
        }

        /// <summary>
        /// Mask 0 means no cell touches the corner and no tile is made; mask n loads prefab n
        /// through index n - 1, taking the _odd variant when x + y is odd. The -64 shifts on both
        /// axes move the tile from the cell center to the corner, so (3,2) with mask 3 gets the odd
        /// prefab 3.
        /// </summary>
        private void CreateGroudPiece(ZCoordinate co, int pieceIndex)
        {
            bool randColor = (co.x + co.y) % 2 != 0;
            if (pieceIndex > 0)
            {
                GameObject go = Instantiate(!randColor ? _bgPrefabEven[pieceIndex - 1] : _bgPrefabOdd[pieceIndex - 1], this.transform);
                float offset = 128 * 0.5f;
                PutItem(go.transform, co, -offset, -offset); 
                _tiles[co.x, co.y] = go;
            }
        }

        /// <summary>
        /// Places at the cell center plus _offset; the third argument is the y offset and the
        /// fourth the x offset.
        /// </summary>
        private void PutItem(Transform t, ZCoordinate co, float offsety = 0, float offestx = 0)
        {
            t.transform.localPosition =
                new Vector3((co.x + 0.5f) * 128f + _offset.x + offestx,
                    (co.y + 0.5f) * 128f + _offset.y +offsety, 0);
        }

        public void InitEditorMap(TaldaVelEditor.ZEditorEraseMap eraseMap)
        {
            _wormHoles = new GameObject[eraseMap.width,eraseMap.height];
            SyncEditorGround(eraseMap);
        }

        /// <summary>
        /// Destroys the previous tiles, then rebuilds for a fixed 11 by 9 editor area whatever the
        /// map's size, visiting corners 0..11 by 0..9; cells past the map's real size count as
        /// absent.
        /// </summary>
        public void SyncEditorGround(TaldaVelEditor.ZEditorEraseMap eraseMap)
        {
            if (_tiles != null)
            {
                for (var x = 0; x < _tiles.GetLength(0); x++)
                {
                    for (var y = 0; y < _tiles.GetLength(1); y++)
                    {
                        if (_tiles[x, y] != null)
                        {
                            Destroy(_tiles[x, y]);
                            _tiles[x, y] = null;
                        }
                    }
                }

            }
            int maxEditorMapWidth = 11; // 目前要屏幕右边底部不显示地块
            int maxEditorMapHeight = 9;

            _tiles = new GameObject[maxEditorMapWidth + 1, maxEditorMapWidth + 1];

            _offset.x = -maxEditorMapWidth * 128 * 0.5f;
            _offset.y = -maxEditorMapHeight * 128 * 0.5f;
            for (var x = 0; x <= maxEditorMapWidth; x++)
            {
                for (var y = 0; y <= maxEditorMapHeight; y++)
                {
                    ZCoordinate co = new ZCoordinate(x, y);
                    int pieceIndex = CalcPieceIndex(co, eraseMap);
                    CreateGroudPiece(co, pieceIndex);
                }
            }
        }

        /// <summary>
        /// Visits corners 0..width by 0..height, so the tiles along the far edges are also created.
        /// </summary>
        public void Init(ZEraseMapData mapData)
        {
            _tiles = new GameObject[mapData.width + 1, mapData.height + 1];
            _wormHoles = new GameObject[mapData.width, mapData.height];

            _offset.x = -mapData.width * 128 * 0.5f;
            _offset.y = -mapData.height * 128 * 0.5f;
            for (var x = 0; x <= mapData.width; x++)
            {
                for (var y = 0; y <= mapData.height; y++)
                {
                    ZCoordinate co = new ZCoordinate(x, y);
                    int pieceIndex = CalcPieceIndex(co, mapData);
                    CreateGroudPiece(co, pieceIndex);
                }
            }

            // Each collect position gets its own Collector instance, placed 51.2 units (0.8 of
            // half a cell) lower than the cell center.
            if (mapData.collectionTarget.collectPos != null && 
                mapData.collectionTarget.collectPos.Count > 0)
            {
                string prefabName = "Collector";

                GameObject item = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Match3/Prefabs/Element/" + prefabName);

                foreach (var co in mapData.collectionTarget.collectPos)
                {
                    GameObject go = Instantiate(item, this.transform);
                    go.SetActive(true);
                    PutItem(go.transform, co, -128 * 0.5f * 0.8f);
                }
            }
        }

        /// <summary>
        /// Any existing marker at co is destroyed first. Heads sit half a cell below the center and
        /// tails half a cell above; co must lie inside the wormhole grid.
        /// </summary>
        public void AddWormHole(ZCoordinate co, bool isHead)
        {
            RemoveWormHole(co);
            string prefabName = isHead ? "WORM_HOLE_HEAD" : "WORM_HOLE_TAIL";
            GameObject wormHole = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Match3/Prefabs/Element/" + prefabName, true);
            wormHole.transform.parent = transform;
            PutItem(wormHole.transform, co , isHead ? -128 * 0.5f : 128 * 0.5f);
            _wormHoles[co.x, co.y] = wormHole;
        }

        public void RemoveWormHole(ZCoordinate co)
        {
            GameObject wormHole = _wormHoles[co.x, co.y];
            if (wormHole != null)
            {
                GameObject.Destroy(wormHole);
            }
        }

        /// <summary>
        /// Shows index + 1 as a black label on the marker, adding a TextMesh child if it has none,
        /// so index 0 shows 1. Does nothing if no marker is at co.
        /// </summary>
        public void SetWormHoleColor(ZCoordinate co, int index)
        {
            GameObject wormHole = _wormHoles[co.x, co.y];
            if (wormHole != null)
            {
                TextMesh textmesh = wormHole.GetComponentInChildren<TextMesh>();
                if (textmesh == null)
                {
                    textmesh = CreateLabel(String.Empty, wormHole.transform, Vector2.zero);
                }
                textmesh.text = (index + 1).ToString();
            }
        }

        /// <summary>
        /// Label object on the UI layer, drawn on the Effect sorting layer at local z 20 and
        /// centered on position plus offset in y.
        /// </summary>
        TextMesh CreateLabel(string txt, Transform parent, Vector2 position, int offset = 0)
        {
            GameObject lbl = new GameObject(txt, typeof(TextMesh));
            lbl.layer = LayerMask.NameToLayer("UI");
            lbl.transform.parent = parent;
            lbl.transform.localPosition = new Vector3(position.x, position.y + offset, 20f);

            TextMesh t = lbl.GetComponent<TextMesh>();
            t.alignment = TextAlignment.Center;
            t.characterSize = 30;
            t.anchor = TextAnchor.MiddleCenter;
            t.color = Color.black;
            t.text = txt;

            lbl.GetComponent<MeshRenderer>().sortingLayerName = "Effect";
            return t;
        }

        /// <summary>
        /// Requires _tiles to have been allocated by Init or SyncEditorGround.
        /// </summary>
        public void ClearGroudPieces()
        {
            for (var x = 0; x < _tiles.GetLength(0); x++)
            {
                for (var y = 0; y < _tiles.GetLength(1); y++)
                {
                    if (_tiles[x, y] != null)
                    {
                        GameObject.Destroy(_tiles[x, y]);
                        _tiles[x, y] = null;
                    }
                }
            }
        }

        public void ClearWormWole()
        {
            for (var x = 0; x < _wormHoles.GetLength(0); x++)
            {
                for (var y = 0; y < _wormHoles.GetLength(1); y++)
                {
                    if (_wormHoles[x, y] != null)
                    {
                        GameObject.Destroy(_wormHoles[x, y]);
                        _wormHoles[x, y] = null;
                    }
                }
            }
        }
    }
}
