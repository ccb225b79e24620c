/*
 * Event carrying the item id of a claimed monthly sign-in bonus, filled in through the base class
 * Create.
 */
namespace GameEvents
{
	public class MonthlySignInBonusClaimed: FennoDorEventBase<MonthlySignInBonusClaimed>
	{
		public int itemId ;
		public static MonthlySignInBonusClaimed Create(int itemId )
		{
			var evt = Create();
			evt.itemId= itemId; 
		    return evt;
		}
	}
}
