/*
 * Two payload-free event types; raising either type is the signal.
 */
using GameEvents;

namespace GameEvents
{
	public class MonthlySignIn : FennoDorEventBase<MonthlySignIn>
	{
	}

	public class ClaimMonthlySignInBonus : FennoDorEventBase<ClaimMonthlySignInBonus>
	{
	}
}
