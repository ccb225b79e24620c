/*
 * Keeps an editable erase-board map in step with its on-screen board: nearly every edit writes to
 * the ZEditorEraseMap model and then tells the ZEditorEraseMapBoard to redraw the same cell. Three
 * per-cell integer grids (item boosters, cell weights, collection weights) and a grid of
 * pre-placed elements are held here rather than in the model. InitMap must run before any edit;
 * the constructor calls it, and Load calls it again so that every load starts from a fresh model
 * and board. Save writes the model and then turns grid values 1 and 2 into the special1 and
 * special2 cell lists of a ZEraseMapData, and Load reads that same shape back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TaldaVel;
using Object = UnityEngine.Object;
namespace TaldaVelEditor
{
	public class ZEditorEraseMapController
	{
		public enum Mode
		{
			Edit,
			Play,
			
		}
		private ZEditorEraseMap _eraseMap ;
		private ZEditorEraseMapBoard _eraseMapBoard;
		private int _editWidth;
		private int _editHeight;
		/// <summary>
		/// Indexed by column and stack depth, not by board cell: slot (x, l) is drawn at (x, l +
		/// _editHeight), above the playfield.
		/// </summary>
		private ZMapUtil<ZEraseElement> _prePlacedItems;
		private RectTransform _mapArea;
		/// <summary>
		/// Each grid cell defaults to 0; Save exports only the values 1 and 2, so any other value
		/// is not written out.
		/// </summary>
		public ZMapUtil<int> _itemBoosters;
		public ZMapUtil<int> _cellWeights;
		public ZMapUtil<int> _collectionWeights;
		public ZEditorEraseMapController(RectTransform mapArea)
		{
			_mapArea = mapArea;
			InitMap();
		}
		public ZEditorEraseMapBoard eraseMapBoard
		{
			get { return _eraseMapBoard; }
		}
		
		/// <summary>
		/// Resets to an 11 by 9 map and destroys any existing board GameObject at once, so two
		/// boards never coexist. It then loads a new board, binds it to the model and fits it into
		/// _mapArea. The four grids are rebuilt, so all earlier weights and pre-placed entries are
		/// dropped.
		/// </summary>
		public void InitMap()
		{
			_editWidth = 11;
			_editHeight = 9;
			_eraseMap = new ZEditorEraseMap();
			_eraseMap.InitMap(_editWidth, _editHeight);
			if (_eraseMapBoard != null)
			{
				Object.DestroyImmediate(_eraseMapBoard.gameObject);
				_eraseMapBoard = null;
			}
			_eraseMapBoard = ZEraseManager.Instance.LoadMapBoard<ZEditorEraseMapBoard>();
			_eraseMapBoard.InitMap(_eraseMap);
			_eraseMapBoard.FixBoardIntoRect(_mapArea);
			_itemBoosters = new ZMapUtil<int>(_editWidth, _editHeight, 0); 
			_cellWeights = new ZMapUtil<int>(_editWidth, _editHeight, 0); 
			_collectionWeights = new ZMapUtil<int>(_editWidth, _editHeight, 0); 
			_prePlacedItems = new ZMapUtil<ZEraseElement>(_editWidth, _editHeight, null);
		}
		
		/// <summary>
		/// Every cell gets RANDOM, and only the row with the largest y gets drop index 0. That is
		/// the same side on which pre-placed items are drawn.
		/// </summary>
		public void FillDefaultMap()
		{
			for (int x = 0; x < _editWidth; x++)
			{
				for (int y = 0; y < _editHeight; y++)
				{
					var co = new ZCoordinate(x, y);
					SetElement(co, ZElementName.RANDOM);
					if (y == _editHeight - 1)
					{
						SetDrop(co, 0);
					} 
				}
			}
		}
		/// <summary>
		/// The loop always covers the 11 by 9 area that InitMap creates, whatever w and h are. It
		/// clears elements, drops and collect flags only outside the new box; for example, w = 8
		/// and h = 9 clears columns 8 to 10.
		/// </summary>
		public void SetMapSize(int w, int h)
		{
			_editWidth = w;
			_editHeight = h;
			_eraseMap.SetRealSize(w, h);
			_eraseMapBoard.SyncMapSize(_eraseMap);
			for (int x = 0; x < 11; x++)
			{
				for (int y = 0; y < 9; y++)
				{
					var co = new ZCoordinate(x, y);
					if (!co.IsInBox(w, h))
					{
						RemoveAllElement(co);
						RemoveDrop(co);
						RemoveCollectPoint(co);
						RemoveCollectionDrop(co);
					}
				}
			}
		}
		/// <summary>
		/// Any entry already at co is replaced. The view is placed _editHeight rows higher, so with
		/// a height of 9, slot (2,0) is drawn at (2,9).
		/// </summary>
		public void SetPrePlaceElement(ZCoordinate co, ZElementName name)
		{
			RemovePrePlaceElement(co);
			var element = new ZEraseElement(name);
			element.SetCoordinate(new ZCoordinate(co.x, co.y + _editHeight));
			_eraseMapBoard.CreateElement(element);
			_prePlacedItems.Set(co.x, co.y, element);
		}
		/// <summary>
		/// Does nothing if the slot is empty; otherwise clears the slot and releases the view so
		/// that no stale view stays on the board.
		/// </summary>
		public void RemovePrePlaceElement(ZCoordinate co)
		{
			var element = _prePlacedItems.Get(co.x, co.y);
			if (element != null)
			{
				_prePlacedItems.Set(co.x, co.y, null);
				if (element.view != null)
				{
					element.view.Release();
					element.view = null;
				}
			}
		}
		/// <summary>
		/// The model hands back the removed element, so its view can be released here; null means
		/// nothing was on that layer.
		/// </summary>
		public void RemoveElement(ZElementLayer layer, ZCoordinate co, ZCellShape shape = ZCellShape.CENTER)
		{
			var ele = _eraseMap.RemoveElement(co, layer, shape);
			if (ele == null)
			{
				return;
			}
			if (ele.view != null)
			{
				ele.view.Release();
				ele.view = null;
			}
		}
		
		/// <summary>
		/// Inside the box, NONE deletes the whole cell, while AIR first clears every layer and is
		/// then placed like any other element. A shaped element is placed only if all of its
		/// coordinates fit in the box. Each covered cell has that layer cleared, is added to the
		/// model if missing (and the ground is resynced), and gets the same element, with the first
		/// coordinate flagged. Only one view is created. A coordinate above the box becomes a
		/// pre-place slot: with a height of 9, (3,10) maps to (3,1).
		/// </summary>
		public void SetElement(ZCoordinate co, ZElementName name, string param = null, ZCellShape shape = ZCellShape.CENTER)
		{
			if (co.IsInBox(_editWidth, _editHeight))
			{
				if (name == ZElementName.NONE)
				{
					RemoveCell(co);
					return;
				} 
				if (name == ZElementName.AIR)
				{
					RemoveAllElement(co);
				}
				var element = new ZEraseElement(name, shape);
				element.param = param;
				element.SetCoordinate(co);
				var coordinates = element.GetCoordinates();
				bool isShapeValid = true;
				foreach (var coordinate in coordinates)
				{
					if (!coordinate.IsInBox(_editWidth, _editHeight))
					{
						isShapeValid = false;
					}
				}
				if (isShapeValid)
				{
					for (int i = 0; i < coordinates.Length; i++)
					{
						var coordinate = coordinates[i];
						RemoveElement(element.layer, coordinate);
						if (!_eraseMap.IsInside(coordinate))
						{
							_eraseMap.AddCell(coordinate);
							_eraseMapBoard.currentMapGrid.groundView.SyncEditorGround(_eraseMap);
						}
						_eraseMap.SetElement(coordinate, element, i == 0);
					}
					_eraseMapBoard.CreateElement(element);
				}
			}
			else
			{
				var preCo = new ZCoordinate(co.x, co.y - _editHeight);
				SetPrePlaceElement(preCo, name);
			}
		}
		/// <summary>
		/// Casts 0 to 7 to ZElementLayer, so every layer at co is cleared.
		/// </summary>
		public void RemoveAllElement(ZCoordinate co)
		{
			for (int i = 0; i < 8; i++)
			{
				var ele = _eraseMap.RemoveElement(co, (ZElementLayer) i);
				if (ele != null)
				{
					if (ele.view != null)
					{
						ele.view.Release();
						ele.view = null;
					}
				}
			}
		}
		/// <summary>
		/// Elements are removed before the cell itself, so their views are released before the
		/// ground view is resynced.
		/// </summary>
		public void RemoveCell(ZCoordinate co)
		{
			RemoveAllElement(co);
			_eraseMap.RemoveCell(co);
			_eraseMapBoard.currentMapGrid.groundView.SyncEditorGround(_eraseMap);
		}
		public void SetDrop(ZCoordinate co, int index)
		{
			_eraseMap.SetDrop(co, index);
			_eraseMapBoard.SetDrop(co, index);
		}
		/// <summary>
		/// A drop index of -1 is how both the model and the board clear a drop.
		/// </summary>
		public void RemoveDrop(ZCoordinate co)
		{
			_eraseMap.SetDrop(co, -1);
			_eraseMapBoard.SetDrop(co, -1);
		}
		public void SetCollectionDrop(ZCoordinate co)
		{
			_eraseMap.SetCollectionDrop(co, true);
			_eraseMapBoard.SetCollectionDrop(co, true);
		}
		public void RemoveCollectionDrop(ZCoordinate co)
		{
			_eraseMap.SetCollectionDrop(co, false);
			_eraseMapBoard.SetCollectionDrop(co, false);
		}
		public void SetCollectPoint(ZCoordinate co)
		{
			_eraseMap.SetCollectPoint(co, true);
			_eraseMapBoard.SetCollectPoint(co, true);
		}
		public void RemoveCollectPoint(ZCoordinate co)
		{
			_eraseMap.SetCollectPoint(co, false);
			_eraseMapBoard.SetCollectPoint(co, false);
		}
		/// <summary>
		/// Wormholes are drawn only on the ground view; this class does not record them in
		/// _eraseMap or in any grid.
		/// </summary>
		public void AddWormHole(ZCoordinate co, bool isHead, int index)
		{
			_eraseMapBoard.currentMapGrid.groundView.AddWormHole(co, isHead);
			_eraseMapBoard.currentMapGrid.groundView.SetWormHoleColor(co, index);
		}
		public void RemoveWormHole(ZCoordinate co)
		{
			_eraseMapBoard.currentMapGrid.groundView.RemoveWormHole(co);
		}
		public void SetItemBoosterType(ZCoordinate co, int type)
		{
			_itemBoosters.Set(co.x, co.y, type);
			_eraseMapBoard.SetItemBoosterType(co, type);
		}
		public void SetCellWeightType(ZCoordinate co, int type)
		{
			_cellWeights.Set(co.x, co.y, type);
			_eraseMapBoard.SetCellWeightType(co, type);
		}
		public void SetCollectionWeightType(ZCoordinate co, int type)
		{
			_collectionWeights.Set(co.x, co.y, type);
			_eraseMapBoard.SetCollectionWeightType(co, type);
		}
		public void SetCellWeightDisplay(bool value)
		{
			_eraseMapBoard.SetCellWeightDisplay(value);
		}
		public void SetItemBoosterDisplay(bool value)
		{
			_eraseMapBoard.SetItemBoosterDisplay(value);
		}
		public void SetCollectionWeightDisplay(bool value)
		{
			_eraseMapBoard.SetCollectionWeightDisplay(value);
		}
		public void UpdateOffset(ZCoordinate offset)
		{
			_eraseMapBoard.UpdateOffset(offset);
		}
		/// <summary>
		/// The model saves first; the weight cells are then appended to lists that mapData must
		/// already hold. For example, a cell weight of 2 at (4,2) adds (4,2) to
		/// cellWeightConfig.special2Cells. Pre-placed items give one PrePlaceList per column, read
		/// upward from depth 0 until the first empty slot. A column with items at depths 0, 1 and 3
		/// therefore saves two names.
		/// </summary>
		public void Save(ZEraseMapData mapData)
		{
			_eraseMap.Save(mapData);
			var special1Cells = mapData.cellWeightConfig.special1Cells;
			var special2Cells = mapData.cellWeightConfig.special2Cells;
			for (int x = 0; x < _editWidth; x++)
			{
				for (int y = 0; y < _editHeight; y++)
				{
					int weight = _cellWeights.Get(x, y);
					if (weight == 1)
					{
						special1Cells.Add(new ZCoordinate(x, y));
					}
					else if (weight == 2)
					{
						special2Cells.Add(new ZCoordinate(x, y));
					}
				}
			}
			special1Cells = mapData.itemBoosterConfig.special1Cells;
			special2Cells = mapData.itemBoosterConfig.special2Cells;
			for (int x = 0; x < _editWidth; x++)
			{
				for (int y = 0; y < _editHeight; y++)
				{
					int weight = _itemBoosters.Get(x, y);
					if (weight == 1)
					{
						special1Cells.Add(new ZCoordinate(x, y));
					}
					else if (weight == 2)
					{
						special2Cells.Add(new ZCoordinate(x, y));
					}
				}
			}
			special1Cells = mapData.collectionWeightConfig.special1Cells;
			special2Cells = mapData.collectionWeightConfig.special2Cells;
			for (int x = 0; x < _editWidth; x++)
			{
				for (int y = 0; y < _editHeight; y++)
				{
					int weight = _collectionWeights.Get(x, y);
					if (weight == 1)
					{
						special1Cells.Add(new ZCoordinate(x, y));
					}
					else if (weight == 2)
					{
						special2Cells.Add(new ZCoordinate(x, y));
					}
				}
			}
			var list = mapData.prePlacedElement;
			for (int i = 0; i < _editWidth; i++)
			{
				var layerList = new List<string>();
				for (int l = 0; l < _editHeight; l++)
				{
					var ele = _prePlacedItems.Get(i, l);
					if (ele != null)
					{
						layerList.Add(ele.name.ToString());
					}
					else
					{
						break;
					}
				}
				list.Add(new ZEraseMapData.PrePlaceList(layerList.ToArray()));
			}
		}
		/// <summary>
		/// InitMap resets everything; the width and height are then taken from mapData before the
		/// model loads. Cells inside the model get views for their elements, and their drop and
		/// collect flags go through the public setters so the board updates. Cells not inside are
		/// removed. Weights and pre-placed stacks are reapplied after that, and columns at or
		/// beyond _editWidth are ignored.
		/// </summary>
		public void Load(ZEraseMapData mapData)
		{
			InitMap();
			_editWidth = mapData.width;
			_editHeight = mapData.height;
			_eraseMap.Load(mapData);
			
			_eraseMapBoard.SyncMapSize(_eraseMap);
			for (int x = 0; x < _eraseMap.width; x++)
			{
				for (int y = 0; y < _eraseMap.height; y++)
				{
					var co = new ZCoordinate(x, y);
					if (_eraseMap.IsInside(co))
					{
						// Only layers 1 to 7 get a view here; layer 0 is not drawn in this loop.
						for (int i = 1; i < 8; i++)
						{
							var element = _eraseMap.GetElement(co, (ZElementLayer) i);
							if (element != null)
							{
								_eraseMapBoard.CreateElement(element);
							}
						}
						var info = _eraseMap.GetExtraInfo(co);
						SetDrop(co, info.dropIndex);
						if (info.collectPoint)
						{
							SetCollectPoint(co);
						}
						if (info.collectionDrop)
						{
							SetCollectionDrop(co);
						}
					}
					else
					{
						RemoveCell(co);
					} 
				}
			}
			foreach (var cell in mapData.cellWeightConfig.special1Cells)
			{
				SetCellWeightType(cell, 1);
			}
			foreach (var cell in mapData.cellWeightConfig.special2Cells)
			{
				SetCellWeightType(cell, 2);
			}
			foreach (var cell in mapData.itemBoosterConfig.special1Cells)
			{
				SetItemBoosterType(cell, 1);
			}
			foreach (var cell in mapData.itemBoosterConfig.special2Cells)
			{
				SetItemBoosterType(cell, 2);
			}
			foreach (var cell in mapData.collectionWeightConfig.special1Cells)
			{
				SetCollectionWeightType(cell, 1);
			}
			foreach (var cell in mapData.collectionWeightConfig.special2Cells)
			{
				SetCollectionWeightType(cell, 2);
			}
			for (int i = 0; i < mapData.prePlacedElement.Count; i++)
			{
				if (i >= _editWidth)
				{
					break;
				}
				var layerList = mapData.prePlacedElement[i].GetElements();
				for (int l = 0; l < layerList.Length; l++)
				{
					SetPrePlaceElement(new ZCoordinate(i, l), layerList[l]);
				}
			}
		}
		public ZEditorEraseMap GetMap()
		{
			return _eraseMap;
		}

		/// <summary>
		/// Counts in-box cells whose OBJECT layer holds anything other than NONE or AIR, skipping
		/// any cell whose SAND layer is JAM.
		/// </summary>
		public int CountCellWithoutJamInMap()
		{
			int count = 0;
			for (int x = 0; x < _editWidth; x++)
			{
				for (int y = 0; y < _editHeight; y++)
				{
					var co = new ZCoordinate(x, y);
					if (!_eraseMap.IsInside(co))
					{
						continue;
					}
					var cell = _eraseMap.GetCell(co);
					if (cell == null)
					{
						continue;
					}
					var sand = cell.Get(ZElementLayer.SAND);
					if (sand != null && sand.name == ZElementName.JAM)
					{
						continue;
					}
					var obj = _eraseMap.GetElement(co, ZElementLayer.OBJECT);
					if (obj != null && obj.name != ZElementName.NONE && obj.name != ZElementName.AIR)
					{
						count++;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// An element counts only at its own coordinate, so one spanning several cells counts once.
		/// For PLANT, a DISH adds its level. Otherwise a matching target adds 1. For TOWEL, a
		/// RAINBOW_CAKE's param is read as an integer bit mask, and each RainBowColor other than
		/// None whose bits are all set adds 1.
		/// </summary>
		public int CountTargetInMap(ZElementLayer layer, ZLvTarget target)
		{
			int count = 0;
			for (int x = 0; x < _editWidth; x++)
			{
				for (int y = 0; y < _editHeight; y++)
				{
					var co = new ZCoordinate(x, y);
					if (!_eraseMap.IsInside(co))
					{
						continue;
					}
					var ele = _eraseMap.GetElement(co, layer);
					if (ele != null && co == ele.coordinate)
					{
						if (target == ZLvTarget.PLANT && ele.name == ZElementName.DISH)
						{
							count += ele.level;
							continue;
						}
						if (ZTargetHelper.GetTarget(ele.name) == target)
						{
							count ++;
							continue;
						}
						if (target == ZLvTarget.TOWEL && ele.name == ZElementName.RAINBOW_CAKE)
						{
							int param = int.Parse(ele.param);
							foreach (var rainBowColor in Enum.GetValues(typeof(RainBowColor)))
							{
								if ((RainBowColor)rainBowColor != RainBowColor.None)
								{
									var newvalue = (int)rainBowColor;
									if ((param & newvalue) == newvalue)
									{
										count ++;
									}
								}
							}
						}
					}
					
				}
			}
			return count;
		}
		/// <summary>
		/// Checks only the OBJECT layer and stops at the first GIFT_BOX1, GIFT_BOX2 or GIFT_BOX3 it
		/// finds.
		/// </summary>
		public bool HaveGiftBox()
		{
			for (int x = 0; x < _editWidth; x++)
			{
				for (int y = 0; y < _editHeight; y++)
				{
					var co = new ZCoordinate(x, y);
					if (!_eraseMap.IsInside(co))
					{
						continue;
					}
					var ele = _eraseMap.GetElement(co, ZElementLayer.OBJECT);
					if (ele != null)
					{
						if (ele.name == ZElementName.GIFT_BOX1 || ele.name == ZElementName.GIFT_BOX2 || ele.name == ZElementName.GIFT_BOX3)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
