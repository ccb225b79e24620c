/*
 * Event carrying an RvType and an untyped extra object; Create stores both as given, so receivers
 * must cast extra to the type they expect.
 */
namespace GameEvents
{
  public class ZGA_TryShowRv : FennoDorEventBase<ZGA_TryShowRv>
  {
    public ZAdLogic.RvType rvType;
    public object extra;
    
    static public ZGA_TryShowRv Create(ZAdLogic.RvType rvType, object extra)
    {
      var instance = FennoDorEventBase<ZGA_TryShowRv>.Create();
      instance.rvType = rvType;
      instance.extra = extra;
      return instance;
    }
  }
}
