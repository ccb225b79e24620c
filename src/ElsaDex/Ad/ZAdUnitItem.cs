/*
 * Config record for one ad unit; KeyInAdUnitGroup joins partner and bidding flag, for example
 * "admob:False".
 */
using UnityEngine;

namespace ElsaDex.Ad
{
	public class ZAdUnitItem {
		public ZADTYPE AdType;
		public string Partner;
		public string AdUnit;
		public float Ecpm;
		public int RetryCount;
		public bool IsInitFloor;
		public bool IsBidding;
		public int CacheLimitation;

		public string KeyInAdUnitGroup {
			get { return Partner + ":" + IsBidding; }
		}
	} // ZAdUnitItem
}
