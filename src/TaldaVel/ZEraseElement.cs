/*
 * Represents one board piece. Each instance gets a unique id from a static counter, and the table
 * entry looked up by name supplies its group, layer, size and behaviour flags. Changing state
 * lives in an integer array keyed by CommonIntKey. SetCoordinate records the piece's position and
 * its multi-cell footprint. HandleMsg keeps a small ring of recent message group ids, so a grouped
 * message is handled once per element.
 */
using System.Collections.Generic;

namespace TaldaVel
{
public class ZEraseElement
{
	/// <summary>
	/// Equality and hashing use only the id, so two instances are equal only if they share the
	/// counter value.
	/// </summary>
	public class ZEraseElementEqualComparer : IEqualityComparer<ZEraseElement>
	{
		public bool Equals(ZEraseElement a, ZEraseElement b)
		{
			return a.id == b.id;
		}

		public int GetHashCode(ZEraseElement e)
		{
			return e.id;
		}
	}

	public static readonly ZEraseElementEqualComparer EqualityComparer = new ZEraseElementEqualComparer();

	public ZEraseElementView view;

	/// <summary>
	/// This is incremented by every constructor call, so ids start at 0 and follow creation order.
	/// </summary>
	private static int _Id = 0;
	private int _id;

	/// <summary>
	/// Up to 10 recent message group ids are remembered per element; 0 marks an empty slot.
	/// </summary>
	private const int MSG_BUFFER_COUNT = 10;
	private uint[] _msgGroupIdBuffer;
	private int _energy;
	public enum CommonIntKey
	{
		OPERATED,
		PARTTEN_CHECK_TURN, 
		MATCHING,
		PASS_MSG,
		FALLING, //isFalling
		GENERATED_THIS_TURN, //gen turn
		FALL_ENDED, //falling end

		LEVEL, 
		FALLING_SPEED,
		FALLING_LEN,

		COLOR,
	};

	private ZElementName _elementName;
	private ZTableM3Element.Entry _data;
	private ZCoordinate _coordinate;
	private ZCoordinate[] _coordinates;
	private ZCellShape _shape;
	private ZDropInfo _dropInfo;
	private bool _isInCell;
	private int[] _commonInValues;

	private string _param;
	
	public ZEraseElement(ZElementName name, ZCellShape shape = ZCellShape.CENTER)
	{
		_id = _Id++;
		_energy = ZTableManager.Instance.GetGameConfigByID(1).M3EnergyBombCapacity;
		_elementName = name;
		_shape = shape;

		_data = ZTableManager.Instance.GetM3ElementByID(name);
		_commonInValues = new int[System.Enum.GetValues(typeof(CommonIntKey)).Length];
		_msgGroupIdBuffer = new uint[MSG_BUFFER_COUNT];
		// This must follow the _data lookup, because level reads the table entry.
		SetCommonValue(CommonIntKey.LEVEL, level);
		_dropInfo = new ZDropInfo();
		_param = null;
	}

	public int GetCommonValue(CommonIntKey key)
	{
		return _commonInValues[(int)key];
	}
	public void SetCommonValue(CommonIntKey key, int value)
	{
		_commonInValues[(int)key] = value;
		// The FALLING key also tints the attached view, if there is one: black while the value is
		// above 0, white otherwise.
		if( key == CommonIntKey.FALLING)
		{
			if(view)
			{
				if(value > 0)
					view.DebugColor(UnityEngine.Color.black);
				else
					view.DebugColor(UnityEngine.Color.white);
			}
		}
	}

	public bool isInCell
	{
		get { return _isInCell; }
		set { _isInCell = value; }
	}
	
	public int id
	{
		get { return _id; }
	}

	public ZElementName name
	{
		get { return _elementName; }
	}
	
	public ZCoordinate coordinate
	{
		get { return _coordinate; }
	}

	public int color
	{
		get { return _data.EraseColor; }
	}

	public ZElementGroup group
	{
		get { return _data.Group; }
	}

	public string GetGroupString()
	{
		return ZEraseDefine.GetGroupString(_data.Group);
	}

	public ZElementLayer layer
	{
		get { return _data.Layer; }
	}

	public int level
	{
		get { return _data.Level; }
	}
	
	public int width
	{
		get { return _data.Width; }
	}
	
	public int height
	{
		get { return _data.Height; }
	}
	
	public bool canDrop
	{
		get { return _data.CanDrop == 1; }
	}

	public bool canSwap
	{
		get { return _data.CanSwap == 1;; }
	}

	public bool canShuffle
	{
		get { return _data.CanShuffle == 1;; }
	}

	public int exploreBlock
	{
		get { return _data.ExploreBlock; }
	}

	public bool forzen
	{
		get { return _data.Frozen == 1;; }
	}

	public string resource
	{
		get { return _data.Resource; }
	}

	public string prefab
	{
		get { return _data.Prefab; }
	}

	public string groundLayer
	{
		get { return _data.GroundLayer; }
	}

	public ZCellShape shape
	{
		get { return _shape; }
	}

	public bool hide_object
	{
		get { return _data.HideObject == 1; }
	}

	public bool pass_same_level_msg
	{
		get { return _data.PassSameLevelMsg == 1; }
	}

	public bool pass_neighbor_msg
	{
		get { return _data.PassNeighborMsg == 1; }
	}

	public int energy
	{
		get { return _energy; }
		set { _energy = value; }
	}

	public string param
	{
		get { return _param; }
		set { _param = value; }
	}
	

	public void SetCoordinate(ZCoordinate co)
	{
		_coordinate = co;
		// The footprint is stored column by column at index x*height+y. A 2×2 piece at (3,5)
		// yields (3,5), (3,6), (4,5), (4,6). GetCoordinates returns null until this has been
		// called.
		_coordinates = new ZCoordinate[width*height];
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				ref ZCoordinate c = ref _coordinates[x * height + y];
				c = new ZCoordinate(coordinate.x + x, coordinate.y + y);
			}
		}
	}

	public ZCoordinate[] GetCoordinates()
	{
		return _coordinates;
	}
	
	

	public ZDropInfo dropInfo
	{
		get { return _dropInfo; }
	}
	

	/// <summary>
	/// Id, energy, param and the common values such as LEVEL keep what they held. Only the name and
	/// table data change, and the view is detached.
	/// </summary>
	public void ReplaceElement(ZElementName newNm)
	{
		if(newNm == this.name) return;
		_elementName = newNm;
		_data = ZTableManager.Instance.GetM3ElementByID(newNm);
		view = null;
	}

	/// <summary>
	/// Returns true if the element should handle the message. A group id of 0 can't be buffered
	/// because 0 marks empty slots, so ungrouped messages always pass.
	/// </summary>
	public bool HandleMsg(ZEraseMsg msg)
	{
		if(msg.group_id <= 0) return true; // no group

		for (int n = 0; n < MSG_BUFFER_COUNT; n++)
		{
			// The first empty slot stores a new id. An id already in the buffer before that slot
			// means this group was already handled.
			if (_msgGroupIdBuffer[n] == 0)
			{
				_msgGroupIdBuffer[n] = msg.group_id;
				return true;
			}
			if (_msgGroupIdBuffer[n] == msg.group_id)
			{
				return false;
			}
		}
		
		// With all 10 slots full and no match, the oldest id is dropped by shifting left and the
		// new id is appended. A group pushed out this way would be accepted again.
		for (int n = 1; n < MSG_BUFFER_COUNT; n++)
		{
			_msgGroupIdBuffer[n - 1] = _msgGroupIdBuffer[n]; 
		}
		_msgGroupIdBuffer[MSG_BUFFER_COUNT -1] =  msg.group_id; 
		return true;
	}
}
}
