/*
 * Event carrying the claimed sign-in day and the item it gave; Create sets both fields on an
 * instance obtained from the base factory.
 */
namespace GameEvents
{
	public class MonthlySignInDataClaimed: FennoDorEventBase<MonthlySignInDataClaimed>
	{
		public int claimedDay ;
		public int itemId ;
		public static MonthlySignInDataClaimed Create(int claimedDay ,int itemId )
		{
			var evt = Create();
			evt.claimedDay= claimedDay; 
			evt.itemId= itemId; 
		    return evt;
		}
	}
}
