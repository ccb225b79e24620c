// Test-facing control of the Unity IAP stand-in (UnityEngine.Purchasing), written for this project; not part of Unity's API.
namespace UnityEngine.Purchasing
{
	/// <summary>Purchases are declined unless a test approves the next one here.</summary>
	public static class PurchasingStandIn
	{
		static bool _approveNext;

		/// <summary>The next InitiatePurchase succeeds and reaches the listener's ProcessPurchase.</summary>
		public static void ApproveNextPurchase() { _approveNext = true; }

		internal static bool TakeApproval()
		{
			bool approved = _approveNext;
			_approveNext = false;
			return approved;
		}
	}
}
