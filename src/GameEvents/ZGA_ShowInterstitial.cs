/*
 * Event naming an ad slot plus an optional completion callback; onFinish stays null when Create is
 * called without one, so a receiver invoking it must handle null.
 */
namespace GameEvents
{
  public class ZGA_ShowInterstitial : FennoDorEventBase<ZGA_ShowInterstitial>
  {
    public string adSlot;
    public System.Action onFinish;
    
    static public ZGA_ShowInterstitial Create(string adSlot, System.Action onFinish = null)
    {
      var instance = FennoDorEventBase<ZGA_ShowInterstitial>.Create();
      instance.adSlot = adSlot;
      instance.onFinish = onFinish;
      return instance;
    }
  }
}
