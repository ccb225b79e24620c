/*
 * Defines the events that drive ZIntroManager and related first-run flows. IntroTrigger carries a
 * ZIntroManager.Trigger value, an optional info string and a group. Each named factory fixes the
 * trigger and, where it takes an argument, stores that argument in info. Handlers therefore switch
 * on trigger and read info for the name or id. FteTriggerNextOne, GameLevelPageStarted and
 * EraseBoosterItemExpanded are separate event types with a single string payload or none.
 */
using UnityEngine;
using TaldaVel;

namespace GameEvents
{
	public class IntroTrigger : FennoDorEventBase<IntroTrigger>
	{
		/// <summary>
		/// Only StepFinished assigns group. Every other factory leaves it as the base Create
		/// returns it, so read it only for StepFinished events.
		/// </summary>
		public ZIntroManager.Trigger trigger;
		public ZIntroManager.Group group;
		public string info;

		/// <summary>
		/// Generic form for any trigger value. info defaults to null and group is not set here.
		/// </summary>
		public static IntroTrigger Create(ZIntroManager.Trigger t, string info = null)
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = t;
			ev.info = info;

			return ev;
		}

		/// <summary>
		/// The dialog name goes into info. Handlers match the trigger and then compare info.
		/// </summary>
		public static IntroTrigger DialogPush(string name)
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.DialogPush;
			ev.info = name;

			return ev;
		}

		public static IntroTrigger BridgeTriggered(string name)
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.BridgeTriggered;
			ev.info = name;

			return ev;
		}

		/// <summary>
		/// The only factory that fills both info (the step name) and group.
		/// </summary>
		public static IntroTrigger StepFinished(string name, ZIntroManager.Group gp)
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.StepFinished;
			ev.info = name;
			ev.group = gp;

			return ev;
		}

		/// <summary>
		/// No argument, so info is not assigned. The same applies to the other parameterless
		/// factories below.
		/// </summary>
		public static IntroTrigger RoomLoaded()
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.RoomLoaded;

			return ev;
		}

		/// <summary>
		/// info holds the page id here rather than a name.
		/// </summary>
		public static IntroTrigger GamePageEntered(string pageId)
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.GamePageEntered;
			ev.info = pageId;

			return ev;
		}

		public static IntroTrigger PhotoButtonShown()
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.PhotoButtonShown;

			return ev;
		}

		public static IntroTrigger BoosterItemExpanded()
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.BoosterItemExpanded;

			return ev;
		}

		public static IntroTrigger HomeAnimDone()
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.HomeAnimDone;

			return ev;
		}

		public static IntroTrigger FurnitureUpdated()
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.FurnitureUpdated;

			return ev;
		}

		public static IntroTrigger BeautyValueAchieved()
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.BeautyValueAchieved;

			return ev;
		}

		/// <summary>
		/// The group is passed by name as a string in info. The Group-typed group field stays
		/// unassigned.
		/// </summary>
		public static IntroTrigger GroupFinished(string groupName)
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.GroupFinished;
			ev.info = groupName;

			return ev;
		}

		public static IntroTrigger MainDecorationSelectOpened()
		{
			var ev = FennoDorEventBase<IntroTrigger>.Create();
			ev.trigger = ZIntroManager.Trigger.MainDecorationSelectOpened;

			return ev;
		}
	}

	public class FteTriggerNextOne : FennoDorEventBase<FteTriggerNextOne>
	{
		public string fteName;

		/// <summary>
		/// Wraps a single name for the next-one request. The event has no trigger enum.
		/// </summary>
		public static FteTriggerNextOne Create(string fteName)
		{
			var ev = FennoDorEventBase<FteTriggerNextOne>.Create();
			ev.fteName = fteName;

			return ev;
		}
	}

	public class GameLevelPageStarted : FennoDorEventBase<GameLevelPageStarted>
	{
		public string levelPageId;

		public static GameLevelPageStarted Create(string id)
		{
			var ev = FennoDorEventBase<GameLevelPageStarted>.Create();
			ev.levelPageId = id;

			return ev;
		}
	}

	public class EraseBoosterItemExpanded : FennoDorEventBase<EraseBoosterItemExpanded>
	{
	}
}
