/*
 * Defines event argument types for furniture-group purchase, room-data clearing, decoration
 * selection, showing the settings dialog and group unlocking, each deriving from FennoDorEventBase
 * parameterized on its own type. Types that carry data add a static Create overload that takes an
 * instance from the base class's parameterless Create and fills its public fields, so a sender
 * builds the payload in one call. ClearCurrentRoomData and ShowSettingDialog have no fields and no
 * Create overload of their own.
 */
namespace GameEvents
{
    // 这个事件类型定义了用户点击购买家具组的按钮的操作。
    public class TryBuyFurnitureGroup: FennoDorEventBase<TryBuyFurnitureGroup>
    {
        // 是否已经确认消费。
        public bool confirmed;

        public ZFurnitureGroupView furnitureGroupView;

        public static TryBuyFurnitureGroup Create(bool confirmed, ZFurnitureGroupView furnitureGroupView)
        {
            // Create() with no arguments resolves to the inherited base factory rather than this
            // overload, so the call does not recurse.
            TryBuyFurnitureGroup args = Create();
            args.confirmed = confirmed;
            args.furnitureGroupView = furnitureGroupView;

            return args;
        }
    }

    // 清空当前的房间数据事件。
    public class ClearCurrentRoomData : FennoDorEventBase<ClearCurrentRoomData>
    {
    }

    // 装饰选择完成的事件。
    public class FinishDecorationSelect : FennoDorEventBase<FinishDecorationSelect>
    {
        public bool confirmed;
        public ZFurnitureGroupView furnitureGroupView;
        public int selectShowId;
        public UnityEngine.GameObject panel;
        public static FinishDecorationSelect Create(bool confirmed,
            ZFurnitureGroupView furnitureGroupView, int selectShowId,
            UnityEngine.GameObject panel)
        {
            // The base factory supplies the instance; every field is then assigned, so nothing is
            // carried over from the instance's earlier contents.
            FinishDecorationSelect args = Create();
            args.confirmed = confirmed;
            args.furnitureGroupView = furnitureGroupView;
            args.selectShowId = selectShowId;
            args.panel = panel;

            return args;
        }
    }

    // 显示设置 Dialog。
    public class ShowSettingDialog: FennoDorEventBase<ShowSettingDialog>
    {

    }

    // 家具组解锁的事件。
    public class FurnitureGroupUnlocked : FennoDorEventBase<FurnitureGroupUnlocked>
    {
        public ZFurnitureGroupData furnitureGroupData;
        public static FurnitureGroupUnlocked Create(ZFurnitureGroupData furnitureGroupData)
        {
            FurnitureGroupUnlocked args = Create();
            args.furnitureGroupData = furnitureGroupData;

            return args;
        }
    }
}
