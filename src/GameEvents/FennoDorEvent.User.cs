/*
 * Event data types built through the base class's Create and then filled in. UserLoadRemote
 * carries the merge result and a conflict flag for data pulled from the server. DebugSetValue
 * carries a key/value pair as strings.
 */
using UnityEngine;

namespace GameEvents
{
	/// <summary>
	/// 从服务器拉取的数据是否和本地的冲突
	/// </summary>
	public class UserLoadRemote : FennoDorEventBase<UserLoadRemote>
	{
		public ZUserVersionMap.RecordMergeResult userChoice;
		public bool isConflict;

		public static UserLoadRemote Create(ZUserVersionMap.RecordMergeResult userChoice, bool isConflict)
		{
			var eventData = FennoDorEventBase<UserLoadRemote>.Create();
			eventData.userChoice = userChoice;
			eventData.isConflict = isConflict;
			return eventData;
		}
	}

	/// <summary>
	/// 调试器设置一个值
	/// </summary>
	public class DebugSetValue : FennoDorEventBase<DebugSetValue>
	{
		public string key;
		public string value;

		/// <summary>
		/// Both values are stored as given. ZUserDataUtils.GetRandomName sends one with the key
		/// "name col" and the column number as text.
		/// </summary>
		public static DebugSetValue Create(string key, string value){
			var eventData = FennoDorEventBase<DebugSetValue>.Create();
			eventData.key = key;
			eventData.value = value;
			return eventData;
		}
	}
}
