/*
 * Event carrying a callback action, set through Create on an instance from the base factory.
 */
namespace GameEvents
{
	public class PopQueryPrevent: FennoDorEventBase<PopQueryPrevent>
	{
		public System.Action prevent ;
		public static PopQueryPrevent Create(System.Action prevent)
		{
			var evt = Create();
			evt.prevent= prevent; 
		    return evt;
		}
	}
}
