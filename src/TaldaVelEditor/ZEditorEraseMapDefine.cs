/*
 * Plain data holders for the editor UI. GuiList keeps a list of display names in step with a list
 * of items, so an index chosen from the names maps back to an item's id, value and selected flag.
 * The other types hold editable settings, mostly as strings.
 */
using System.Collections.Generic;
using UnityEngine;
using TaldaVel;

namespace TaldaVelEditor
{
	public class GuiList<T>
	{
		public int currentIndex;
		public List<string> names = new List<string>();
		public List<Item> items = new List<Item>();
		/// <summary>
		/// Appends to both lists together, so each index in names matches the same index in items.
		/// </summary>
		public void Add(string name, T id, bool selected = false, string value = "")
		{
			names.Add(name);
			var item = new Item();
			item.name = name;
			item.id = id;
			item.value = value;
			item.selected = selected;
			items.Add(item);
		}
		public T GetId(int index)
		{
			return items[index].id;
		}

		public bool IsSelected(int index)
		{
			return items[index].selected;
		}

		public string GetValue(int index)
		{
			return items[index].value;
		}

		/// <summary>
		/// Reads the item at currentIndex, which nothing here keeps in range; an index outside the
		/// list makes the List indexer throw.
		/// </summary>
		public T GetId()
		{
			return items[currentIndex].id;
		}
		public Item GetItem(int index)
		{
			return items[index];
		}
		public int count
		{
			get { return items.Count; }
		}
		public class Item
		{
			public string name;
			public string value; 
			public bool selected;
			public T id;
		}
	}

	public class EditorItemBooster
	{
		public int selectedIndex = 0;
		/// <summary>
		/// Weights are stored as the text typed in, not as numbers.
		/// </summary>
		public string normalWeight = "1";
		public string special1Weight = "10";
		public string special2Weight = "0";
	}

	public struct DropCfgItem
	{
		public string name;
		public ZElementName type;
		public string weight;
		public DropCfgItem(string name, ZElementName type, string weight)
		{
			this.name = name;
			this.type = type;
			this.weight = weight;
		}
	}
	public class EditorCollectionTarget
	{
		public bool collection1 = false;
		public bool collection2 = false;
		public bool collection3 = false;
		/// <summary>
		/// Stored as strings; nothing here checks that they parse as numbers.
		/// </summary>
		public string total = "0";
		public string min = "0";
	}
}
