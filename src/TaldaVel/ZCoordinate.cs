/*
 * Integer grid coordinate with y increasing toward TOP. Supports vector arithmetic, stepping by a
 * ZDirection, 4-neighbour adjacency and bounds checks. It converts a cell to a map position and
 * derives a direction between two cells. It implements IEqualityComparer of itself with the same
 * equality and hash as its overrides, so collections using either route agree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
	[Serializable]
	public struct ZCoordinate : IEqualityComparer<ZCoordinate>
	{
		public int x;
		public int y;

		public static readonly ZCoordinate zero = new ZCoordinate(0, 0);
		/// <summary>
		/// Sentinel outside any box, since IsInBox requires non-negative components.
		/// </summary>
		public static readonly ZCoordinate invalid = new ZCoordinate(-1, -1);

		public ZCoordinate(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Half-open bounds check. With w=5, x=4 is inside and x=5 is outside.
		/// </summary>
		public bool IsInBox(int w, int h)
		{
			return x >= 0 && y >= 0 && x < w && y < h;
		}

		/// <summary>
		/// Counts only orthogonal neighbours. (2,3) connects to (2,4) but not to (3,4), and a cell
		/// does not connect to itself.
		/// </summary>
		public bool IsConnect(ZCoordinate co)
		{
			if (x == co.x)
			{
				return Math.Abs(y - co.y) == 1;
			}

			return y == co.y && Math.Abs(x - co.x) == 1;
		}

		/// <summary>
		/// Steps one cell: TOP adds 1 to y and BOTTOM subtracts 1. Any value not listed, such as
		/// NONE, returns co unchanged.
		/// </summary>
		public static ZCoordinate operator +(ZCoordinate co, ZDirection dir)
		{
			switch (dir)
			{
				case ZDirection.BOTTOM:
					return new ZCoordinate(co.x, co.y - 1);
				case ZDirection.TOP:
					return new ZCoordinate(co.x, co.y + 1);
				case ZDirection.LEFT_TOP:
					return new ZCoordinate(co.x - 1, co.y + 1);
				case ZDirection.RIGHT_TOP:
					return new ZCoordinate(co.x + 1, co.y + 1);
				case ZDirection.LEFT_BOTTOM:
					return new ZCoordinate(co.x - 1, co.y - 1);
				case ZDirection.RIGHT_BOTTOM:
					return new ZCoordinate(co.x + 1, co.y - 1);
				case ZDirection.LEFT:
					return new ZCoordinate(co.x - 1, co.y);
				case ZDirection.RIGHT:
					return new ZCoordinate(co.x + 1, co.y);
				default:
					return co;
			}
		}

		public static ZCoordinate operator +(ZCoordinate co1, ZCoordinate co2)
		{
			return new ZCoordinate(co1.x + co2.x, co1.y + co2.y);
		}

		public static bool operator ==(ZCoordinate co1, ZCoordinate co2)
		{
			return co1.x == co2.x && co1.y == co2.y;
		}

		public static bool operator !=(ZCoordinate co1, ZCoordinate co2)
		{
			return co1.x != co2.x || co1.y != co2.y;
		}

		public static ZCoordinate operator -(ZCoordinate l, ZCoordinate r)
		{
			return new ZCoordinate(l.x - r.x, l.y - r.y);
		}

		public static ZCoordinate operator *(ZCoordinate co1, int s)
		{
			return new ZCoordinate(co1.x * s, co1.y * s);
		}

		public override bool Equals(object obj)
		{
			if (obj is ZCoordinate)
			{
				return this == (ZCoordinate)obj;
			}

			return false;
		}

		/// <summary>
		/// Packs x above bit 10. For (1,2) this gives 1024|2 = 1026.
		/// </summary>
		public override int GetHashCode()
		{
			return x << 10 | y;
		}

		public override string ToString()
		{
			return string.Format("<{0},{1}>", x, y);
		}

		/// <summary>
		/// Mirrors the == operator and the override so comparer-based lookups match.
		/// </summary>
		public bool Equals(ZCoordinate a, ZCoordinate b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public int GetHashCode(ZCoordinate a)
		{
			return a.x << 10 | a.y;
		}

		/// <summary>
		/// Returns the centre of a 128-unit cell: (0,0) gives (64,64) and (2,1) gives (320,192).
		/// </summary>
		public Vector2 ToMapPosition()
		{
			return new Vector2((x + 0.5f) * 128f, (y + 0.5f) * 128f);
		}

		/// <summary>
		/// Combines each axis sign of co2 minus co1 with a bitwise OR. From (0,0) to (3,-2) the
		/// parts are RIGHT and BOTTOM. For equal coordinates both parts are NONE.
		/// </summary>
		public static ZDirection MakeDirection(ZCoordinate co1, ZCoordinate co2)
		{
			var delta = co2 - co1;

			var horizontal = ZDirection.NONE;
			if (delta.x < 0)
			{
				horizontal = ZDirection.LEFT;
			}
			else if (delta.x > 0)
			{
				horizontal = ZDirection.RIGHT;
			}

			var vertical = ZDirection.NONE;
			if (delta.y < 0)
			{
				vertical = ZDirection.BOTTOM;
			}
			else if (delta.y > 0)
			{
				vertical = ZDirection.TOP;
			}

			return horizontal | vertical;
		}
	}
}
