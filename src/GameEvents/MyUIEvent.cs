/*
 * Declares payload classes for the game's event system. Each class derives from
 * FennoDorEventBase<T> and adds a static Create overload. That overload gets an instance from the
 * base Create(), copies its arguments into public fields and returns it. A sender passes the
 * result to an event component's Send, and a listener reads the fields. Several payloads carry
 * delegates, so the listener can answer the sender or report progress back to it.
 */
using System;

namespace GameEvents
{
    #region Zen's Home

    /// <summary>
    /// Carries no fields, so the type itself is the whole message.
    /// </summary>
    public class KickToFirstRoom : FennoDorEventBase<KickToFirstRoom>
    {

    }
    
    public class GoToRoomForId : FennoDorEventBase<GoToRoomForId>
    {
        public int roomId;
        public bool showFade;
        public bool showWaiting;
        public System.Action onCovered;
        public System.Action onFinished;
        public System.Action<ZRoomView> onLoadFinished;
        /// <summary>
        /// showWaiting defaults to true and showFade to false, so Create(roomId) alone, as the
        /// festival dialog sends it, asks for the waiting indicator and no fade. All three
        /// callbacks default to null, so a listener has to null-check them before invoking.
        /// </summary>
        public static GoToRoomForId Create(int roomId, bool showWaiting = true, bool showFade = false, System.Action onCovered = null, System.Action onFinished = null, System.Action<ZRoomView> onLoadFinished = null)
        {
            var evt = Create();
            evt.roomId = roomId;
            evt.showFade = showFade;
            evt.showWaiting = showWaiting;
            evt.onCovered = onCovered;
            evt.onFinished = onFinished;
            evt.onLoadFinished = onLoadFinished;
            return evt;
        }
    }

    public class CheckRoomBundleIsReadyForId : FennoDorEventBase<CheckRoomBundleIsReadyForId>
    {
        public int roomId;
        /// <summary>
        /// Receives whether the room's bundle is ready. The festival dialog sends GoToRoomForId on
        /// true and shows a downloading tip on false.
        /// </summary>
        public System.Action<bool> callBack;
        public static CheckRoomBundleIsReadyForId Create(int roomId, System.Action<bool> callBack)
        {
            var evt = Create();
            evt.roomId = roomId;
            evt.callBack = callBack;
            return evt;
        }
    }

    #endregion


    // 家具组件工具
    // 处理某些特殊工具
    public class ProcessFurnitureGroupSpecialWay : FennoDorEventBase<ProcessFurnitureGroupSpecialWay>
    {
        public string specialType;
        public int specialParam;
        public Action<bool> callback;
        /// <summary>
        /// The argument is stored in specialParam, and the callback reports a bool result to the
        /// sender.
        /// </summary>
        public static ProcessFurnitureGroupSpecialWay Create(string specialType, int speicalParam, Action<bool> callback)
        {
            var evt = Create();
            evt.specialType = specialType;
            evt.specialParam = speicalParam;
            evt.callback = callback;
            return evt;
        }
    }

    // 来自消除的一些东西
    public class EraseExitGame : FennoDorEventBase<EraseExitGame>
    {
        public TaldaVel.ZEraseRuntimeData runtime;

        public static EraseExitGame Create(TaldaVel.ZEraseRuntimeData runtime)
        {
            var evt = Create();
            evt.runtime = runtime;
            return evt;
        }
    }

    // 进入或退出某个场景
    public class PopEnterOrExitCondition : FennoDorEventBase<PopEnterOrExitCondition>
    {
        public ZPopDialogLogic.PopCondition condition;
        public bool isEnter; // 如果为fasle那就是退出场景

        public static PopEnterOrExitCondition Create(ZPopDialogLogic.PopCondition condition, bool isEnter)
        {
            var evt = Create();
            evt.condition = condition;
            evt.isEnter = isEnter;
            return evt;
        }
    }

    // 打开特价包的对话框
    public class OpenDialogIfPackageIsOnSale : FennoDorEventBase<OpenDialogIfPackageIsOnSale>
    {
        public int packId;

        public static OpenDialogIfPackageIsOnSale Create(int id)
        {
            var create = Create();
            create.packId = id;
            return create;
        }
    }
}
