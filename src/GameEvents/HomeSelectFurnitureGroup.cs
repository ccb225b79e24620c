/*
 * Event carrying the furniture group view the user selected; its Create overload fills the single
 * view field on an instance obtained from the inherited base factory.
 */
using UnityEngine;

namespace GameEvents
{
    public class HomeSelectFurnitureGroup : FennoDorEventBase<HomeSelectFurnitureGroup>
    {
        /// <summary>
        /// 选中的组件。
        /// </summary>
        public ZFurnitureGroupView view;

        /// <summary>
        /// 创建一个新包装器。
        /// </summary>
        /// <param name="view">用户看到的组件。</param>
        /// <returns>返回创建的包装器。</returns>
        public static HomeSelectFurnitureGroup Create(ZFurnitureGroupView view)
        {
            // 从底层创建事件包装器。
            HomeSelectFurnitureGroup args = Create();

            // 把重要数据放进类里，以保存状态。
            args.view = view;

            // 把事件对象返回给调用方。
            return args;
        }
    }
}
