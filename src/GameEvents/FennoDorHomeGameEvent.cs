/*
 * Declares home-scene event types, each derived from FennoDorEventBase with itself as the type
 * argument. Events with a payload add a static Create overload that gets an instance from the
 * base's parameterless Create() and then fills its public fields. The remaining events have no
 * fields. Two events carry callbacks, so a handler can send data back to whoever raised the event.
 * The invisible/visible pair share the List<GameObject> type, so a list reported by one can be
 * handed to the other.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameEvents
{
    public class BeautyChangedDueToFurnitureGroupSelection : FennoDorEventBase<BeautyChangedDueToFurnitureGroupSelection>
    {
        /// <summary>
        /// Signed int, so a selection that lowers beauty arrives as a negative value and an
        /// unchanged one as zero.
        /// </summary>
        public int beautyValueDelta;

        /// <summary>
        /// Every payload Create here follows the same steps: take an instance from the base
        /// Create(), then assign fields; none of them check their arguments.
        /// </summary>
        public static BeautyChangedDueToFurnitureGroupSelection Create(int beautyValueDelta)
        {
            var ret = Create();
            ret.beautyValueDelta = beautyValueDelta;
            return ret;
        }
    }

    public class HideAllRoomUis : FennoDorEventBase<HideAllRoomUis>
    {
    }

    public class UpdateAllRoomUis : FennoDorEventBase<UpdateAllRoomUis>
    {
    }

    public class EnterFriendRoom : FennoDorEventBase<EnterFriendRoom>
    {
        public ZSocial.FriendInfo friendInfo;

        public static EnterFriendRoom Create(ZSocial.FriendInfo friendInfo)
        {
            var ret = Create();
            ret.friendInfo = friendInfo;
            return ret;
        }
    }

    public class IsInMySweetHome : FennoDorEventBase<IsInMySweetHome>
    {
        /// <summary>
        /// The answer comes back through this callback, as a bool plus the owned-houses data, and
        /// not as a return value; the event object itself holds no result.
        /// </summary>
        public System.Action<bool, ZOwnedHousesData> callback;

        public static IsInMySweetHome Create(System.Action<bool, ZOwnedHousesData> callback)
        {
            var ret = Create();
            ret.callback = callback;
            return ret;
        }
    }

    public class GoBackToMySweetHome : FennoDorEventBase<GoBackToMySweetHome>
    {
    }

    public class SetAllMainDialogUiElementInvisible : FennoDorEventBase<SetAllMainDialogUiElementInvisible>
    {
        /// <summary>
        /// A handler reports the GameObjects it hid by invoking this; that list has the type
        /// SetAllMainDialogUiElementVisible takes in movedGameObjects to restore them.
        /// </summary>
        public System.Action<List<GameObject>> getMovedGameObjects;

        public static SetAllMainDialogUiElementInvisible Create(System.Action<List<GameObject>> getMovedGameObjects)
        {
            var ret = Create();
            ret.getMovedGameObjects = getMovedGameObjects;
            return ret;
        }
    }

    public class SetAllMainDialogUiElementVisible : FennoDorEventBase<SetAllMainDialogUiElementVisible>
    {
        public List<GameObject> movedGameObjects;

        public static SetAllMainDialogUiElementVisible Create(List<GameObject> movedGameObjects)
        {
            var ret = Create();
            ret.movedGameObjects = movedGameObjects;
            return ret;
        }
    }

    public class HomeEnterViewMode : FennoDorEventBase<HomeEnterViewMode>
    {
    }

    public class HomeExitViewMode : FennoDorEventBase<HomeExitViewMode>
    {
    }

    public class PhotoCloseButtonShowUp : FennoDorEventBase<PhotoCloseButtonShowUp>
    {
    }

    public class ZGH_UnlockANewRoom : FennoDorEventBase<ZGH_UnlockANewRoom>
    {
        public int roomId;

        public static ZGH_UnlockANewRoom Create(int roomId)
        {
            var ret = Create();
            ret.roomId = roomId;
            return ret;
        }
    }

    public class ZGH_EnterMainRoomChapterDialog : FennoDorEventBase<ZGH_EnterMainRoomChapterDialog>
    {
        public int roomId;
        public bool isEnterFromEvent;
        /// <summary>
        /// The optional second argument defaults to false and is stored in isEnterFromEvent, so
        /// callers passing only roomId get false.
        /// </summary>
        public static ZGH_EnterMainRoomChapterDialog Create(int roomId, bool hasEventRoom = false)
        {
            var ret = Create();
            ret.roomId = roomId;
            ret.isEnterFromEvent = hasEventRoom;
            return ret;
        }
    }

    public class ZGH_NewRoomHintChanged : FennoDorEventBase<ZGH_NewRoomHintChanged>
    {
        public FennoDorHomeLogic.NewRoomHint newRoomHint;

        public static ZGH_NewRoomHintChanged Create(FennoDorHomeLogic.NewRoomHint newRoomHint)
        {
            var ret = Create();
            ret.newRoomHint = newRoomHint;
            return ret;
        }
    }
}
