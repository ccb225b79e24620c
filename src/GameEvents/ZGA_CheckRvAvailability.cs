/*
 * Event pairing an RvType with a bool callback; Create fills both fields on an instance from the
 * base Create, and a receiver can report back by invoking the callback.
 */
namespace GameEvents
{
  public class ZGA_CheckRvAvailability : FennoDorEventBase<ZGA_CheckRvAvailability>
  {
    public ZAdLogic.RvType rvType;
    public System.Action<bool> handleAvailability;
    
    static public ZGA_CheckRvAvailability Create(ZAdLogic.RvType rvType, System.Action<bool> handleAvailability)
    {
      var instance = FennoDorEventBase<ZGA_CheckRvAvailability>.Create();
      instance.rvType = rvType;
      instance.handleAvailability = handleAvailability;
      return instance;
    }
  }
}
