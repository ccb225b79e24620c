/*
 * Event that records which chest type and chest id belonged to a chest dialog that was closed.
 */
namespace GameEvents
{
    public class ChestDialogClosed : FennoDorEventBase<ChestDialogClosed>
    {
        public ZChestType chestType;
        public int chestId;

        public static ChestDialogClosed Create(ZChestType chestType, int chestId)
        {
            var evt = Create();
            evt.chestType = chestType;
            evt.chestId = chestId;
            return evt;
        }
    }
}
