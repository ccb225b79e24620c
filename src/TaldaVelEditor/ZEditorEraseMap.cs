/*
 * Editor-side map that pairs each cell with a small extra record (drop generator index, collection
 * drop flag, collect point flag) and converts itself to and from ZEraseMapData. Save appends
 * generator and collection positions, then one entry per layer that holds any element. Load sets
 * the real size from the data, restores the extra records, then rebuilds cells and elements.
 * InitMap must have allocated the base cells and extra records at least as large as the real size
 * before Save, Load or the setters run, since they index those arrays directly.
 */
using System.Collections.Generic;
using TaldaVel;

namespace TaldaVelEditor
{
    /**
     * Extra information for a ZEraseCell.
     * 
     * ZEraseCell is too big and includes too much information used in runtime - inefficient
     */
    public class ZEditorEraseMap : ZEraseMapBase
    {
        /// <summary>
        /// Per-cell editor data kept apart from the runtime cell; Clean resets it to no generator
        /// and no flags.
        /// </summary>
        public class ZEditorCellExtraInfo
        {
            /// <summary>
            /// -1 means no drop generator; SaveGen skips it.
            /// </summary>
            public int dropIndex = -1;
            public bool collectionDrop = false;
            public bool collectPoint = false;
            public ZEditorCellExtraInfo()
            {
                Clean();
            }

            public void Clean()
            {
                dropIndex = -1;
                collectionDrop = false;
                collectPoint = false;
            }
        }

        // use two-dimentional array
        private ZEditorCellExtraInfo[,] _extraInfos;
        /// <summary>
        /// Size used for saving, loading and editor ground drawing; InitMap, SetRealSize and Load
        /// set it, but only InitMap reallocates the extra records.
        /// </summary>
        private int _realWidth = 0;
        private int _realHeight = 0;
        public ZEditorEraseMap()
        {
        }

        public int realWidth
        {
            get { return _realWidth; }
        }

        public int realHeight
        {
            get { return _realHeight; }
        }
        
        /// <summary>
        /// Calls the base first so the cells exist, then gives every cell a fresh extra record.
        /// </summary>
        public override void InitMap(int w, int h)
        {
            base.InitMap(w, h);

            // keep real w/h
            _realWidth = w;
            _realHeight = h;

            _extraInfos = new ZEditorCellExtraInfo[w, h];
            for (var i = 0; i < w; i++)
            {
                for (var j = 0; j < h; j++)
                {
                    _extraInfos[i, j] = new ZEditorCellExtraInfo();
                }
            }
        }
        /// <summary>
        /// No bounds check: co must lie within the size given to InitMap, as in the two setters
        /// below.
        /// </summary>
        public void SetDrop(ZCoordinate co, int index)
        {
            ZEditorCellExtraInfo info = _extraInfos[co.x, co.y];
            info.dropIndex = index;
        }

        public void SetCollectionDrop(ZCoordinate co, bool value)
        {
            ZEditorCellExtraInfo info = _extraInfos[co.x, co.y];
            info.collectionDrop = value;
        }

        public void SetCollectPoint(ZCoordinate co, bool value)
        {
            ZEditorCellExtraInfo info = _extraInfos[co.x, co.y];
            info.collectPoint = value;
        }

        /// <summary>
        /// Unlike the setters, returns null for coordinates that IsInside rejects.
        /// </summary>
        public ZEditorCellExtraInfo GetExtraInfo(ZCoordinate co)
        {
            if (!IsInside(co))
            {
                return null;
            }
            return _extraInfos[co.x, co.y];
        }

        /**
         * Generator pool
         */
        private void SaveGen(ZEraseMapData mapData)
        {
            // Appends to mapData's lists without clearing them. Each cell inside the map adds a
            // GenPos when it has a drop index, and adds its coordinate to the collection gen and
            // collect lists when those flags are set.
            for (var i = 0; i < this._realWidth; i++)
            {
                for (var j = 0; j < this._realHeight; j++)
                {
                    ZCoordinate coord = new ZCoordinate(i, j);
                    if (IsInside(coord))
                    {
                        ZEditorCellExtraInfo info = _extraInfos[i, j];
                        if (info.dropIndex != -1)
                        {
                            mapData.genPositions.Add(new ZEraseMapData.GenPos(i, j, info.dropIndex));
                        }
                        if (info.collectionDrop)
                        {
                            mapData.collectionTarget.genPos.Add(coord);
                        }
                        if (info.collectPoint)
                        {
                            mapData.collectionTarget.collectPos.Add(coord);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Reverses SaveGen, but it only sets values and never clears them, so records already set
        /// before the load remain.
        /// </summary>
        private void LoadGen(ZEraseMapData mapData)
        {
            List<ZEraseMapData.GenPos> genPositions = mapData.genPositions;
            for (var i = 0; i < genPositions.Count; i++)
            {
                ZEraseMapData.GenPos genPos = genPositions[i];
                ZCoordinate co = new ZCoordinate(genPos.x, genPos.y);
                SetDrop(co, genPos.creator);
            }
            List<ZCoordinate> collectionGenPos = mapData.collectionTarget.genPos;
            for (var i = 0; i < collectionGenPos.Count; i++)
            {
                SetCollectionDrop(collectionGenPos[i], true);
            }
            List<ZCoordinate> collectionCollectPos = mapData.collectionTarget.collectPos;
            for (var i = 0; i < collectionCollectPos.Count; i++)
            {
                SetCollectPoint(collectionCollectPos[i], true);
            }
        }

        
        /**
         * save data element
         */
        private void SaveLayers(ZEraseMapData mapData)
        {
            // Tries layers 1 to 7 by casting the integer to ZElementLayer.
            for (var i = 1; i < 8; i++)
            {
                ZElementLayer layer = (ZElementLayer)((uint) i);
                // Three slots per cell, one per shape, in row-major order with y as the row: with
                // real width 9, cell (2, 3) uses slots 87 to 89.
                int count = _realWidth * _realHeight * 3;
                string[] datas = new string[count];
                string[] extradatas = new string[count];
                // Set only by a real element, not by the EMPTY marks of missing cells, so a layer
                // holding only missing or NULL cells is not saved.
                bool hasElement = false;
                bool hasExtra = false;
                for (var j = 0; j < _realWidth; j++)
                {
                    for (var k = 0; k < _realHeight; k++)
                    {
                        // A null entry means no cell exists at that coordinate.
                        ZEraseCell cell = _cells[j, k];
                        int index = ((k * _realWidth) + j) * 3;
                        if (cell != null)
                        {
                            for (int l = 0; l < 3; l++)
                            {
                                ZEraseElement element = cell.Get(layer, (ZCellShape) ((uint) l));
                                if (element != null)
                                {
                                    datas[index + l] = element.name.ToString();
                                    hasElement = true;
                                    // A param is stored in the same slot as its element; an
                                    // element without one leaves null there.
                                    if (!string.IsNullOrEmpty(element.param))
                                    {
                                        extradatas[index + l] = element.param;
                                        hasExtra = true;
                                    }
                                }
                                else
                                {
                                    datas[index + l] = ZElementName.NULL.ToString();
                                }
                            }
                        }
                        else
                        {
                            // A cell with no ZEraseCell is marked EMPTY in all three shapes, which
                            // LoadLayers and the game read as no cell, unlike NULL used for a
                            // present cell with no element.
                            datas[index] = datas[index + 1] = datas[index + 2] = ZElementName.EMPTY.ToString();
                        }
                    }
                }
                // Only shape 0 of each cell is written out, taken from every third slot; params
                // are attached only when at least one element in the layer has a non-empty param.
                if (hasElement)
                {
                    ZEraseMapData.LayerData layerData = new ZEraseMapData.LayerData();
                    layerData.layer = layer.ToString();
                    string[] elements = new string[this._realWidth * this._realHeight];
                    string[] eleParams = new string[this._realWidth * this._realHeight];
                    for (var j = 0; j < this._realWidth; j++)
                    {
                        for (var k = 0; k < this._realHeight; k++)
                        {
                            elements[(k*_realWidth) + j] = datas[((k*_realWidth) + j)*3];
                            eleParams[(k*_realWidth) + j] = extradatas[((k*_realWidth) + j)*3];
                        }
                    }
                    layerData.elements = elements;
                    if (hasExtra)
                    {
                        layerData.eleParams = eleParams;
                    }
                    mapData.layers.Add(layerData);
                }
            }
        }

        /// <summary>
        /// Layers are applied in their stored order, and each entry is parsed as an enum name at
        /// index y * realWidth + x.
        /// </summary>
        private void LoadLayers(ZEraseMapData mapData)
        {
            var layers = mapData.layers;
            for (var i = 0; i < layers.Count; i++)
            {
                ZEraseMapData.LayerData layerData = layers[i];
                ZElementLayer layer =
                    GameUtils.ParseEnum<ZElementLayer>(layerData.layer);
                string[] datas = layerData.elements;
                for (var j = 0; j < this._realWidth; j++)
                {
                    for (var k = 0; k < this._realHeight; k++)
                    {
                        ZElementName element =
                            GameUtils.ParseEnum<ZElementName>(datas[k*_realWidth + j]);
                        ZCoordinate co = new ZCoordinate(j, k);
                        // On the OBJECT layer, EMPTY removes the cell itself; any other name
                        // creates an element only when GetElement finds no center element at co
                        // yet.
                        if (layer == ZElementLayer.OBJECT)
                        {
                            if (element == ZElementName.EMPTY)
                            {
                                RemoveCell(new ZCoordinate(j, k));
                                continue;
                            }
                            ZEraseElement oldEle = GetElement(co, layer, ZCellShape.CENTER);
                            if (oldEle == null)
                            {
                                var newElement = new ZEraseElement(element, ZCellShape.CENTER)
                                {
                                    // 有additional数组且数组的索引位置有数据返回此数据6 其他返回null
                                    param = (layerData.eleParams != null && layerData.eleParams.Length > 0)
                                        ? layerData.eleParams[k*_realWidth + j]
                                        : null
                                };
                                // The element is stored at each coordinate GetCoordinates returns,
                                // with the third argument true only for the first of them.
                                newElement.SetCoordinate(co);
                                ZCoordinate[] effectedCells = newElement.GetCoordinates();
                                for (var l = 0; l < effectedCells.Length; l++)
                                {
                                    SetElement(effectedCells[l], newElement, l == 0);
                                }
                            }
                        }
                        else if (ZEraseDefine.IsFixedElement(element))
                        {
                            // since fixed is before matchables.
                            ZEraseElement newElement = new ZEraseElement(element, ZCellShape.CENTER)
                            {
                                // 有additional数组且数组的索引位置有数据返回此数据6 其他返回null
                                param = (layerData.eleParams != null && layerData.eleParams.Length > 0)
                                ? layerData.eleParams[k*_realWidth + j]
                                : null
                            };
                            // On the other layers only names that IsFixedElement accepts are
                            // recreated, each at its own coordinate; other names there are not
                            // placed.
                            SetElement(co, newElement, true);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Changes only the sizes used for saving and loading; the extra records keep the size set
        /// by InitMap.
        /// </summary>
        public void SetRealSize(int w, int h)
        {
            _realWidth = w;
            _realHeight = h;
        }

        /// <summary>
        /// Always returns true; generators are written before layers.
        /// </summary>
        public bool Save(ZEraseMapData mapData)
        {
            /**
             * Generator
             */
            SaveGen(mapData);

            /**
             * save data element
             */
            SaveLayers(mapData);

            return true;
        }

        /// <summary>
        /// The real size must be set before LoadGen and LoadLayers, because both loop over it or
        /// index by it; always returns true.
        /// </summary>
        public bool Load(ZEraseMapData mapData)
        {
            this._realWidth = mapData.width;
            this._realHeight = mapData.height;

            /**
             * Generator pool
             */
            LoadGen(mapData);
            /**
             * elements
             */
            LoadLayers(mapData);
            return true;
        }

    }
}
