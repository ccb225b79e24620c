/*
 * Event carrying one watchAgain flag, set by Create on an instance produced by the base Create.
 */
namespace GameEvents
{
  public class ZGA_ClaimRvGemRewards : FennoDorEventBase<ZGA_ClaimRvGemRewards>
  {
    public bool watchAgain;
    
    static public ZGA_ClaimRvGemRewards Create(bool watchAgain)
    {
      var instance = FennoDorEventBase<ZGA_ClaimRvGemRewards>.Create();
      instance.watchAgain = watchAgain;
      return instance;
    }
  }
}
