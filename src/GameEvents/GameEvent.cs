/*
 * Defines three event types on FennoDorEventBase: a dialog pop-condition event, a room-cache clear
 * event, and a payload-free decoration-select event; each Create overload fills its payload field
 * on an instance from the base's parameterless Create.
 */
using UnityEngine;

/*
 * message -> event-handler
 * event -> event-response
 */
namespace GameEvents
{
	public class PopCondition : FennoDorEventBase<PopCondition>
	{
		public ZPopDialogLogic.PopCondition condition;

		public static PopCondition Create(ZPopDialogLogic.PopCondition condition)
		{
			var e = Create();
			e.condition = condition;
			return e;
		}
	}

	public class ClearRoomCache : FennoDorEventBase<ClearRoomCache>
	{
		public int filterId;
		public static ClearRoomCache Create(int roomId)
		{

			var e = Create();
			// The roomId argument is stored in filterId.
			e.filterId = roomId;
			return e;
		}
	}

    public class MainDecorationSelectOpened : FennoDorEventBase<MainDecorationSelectOpened>
    {
    }
}
