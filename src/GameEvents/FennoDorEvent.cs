/*
 * Event data for merging user profiles. UserProfilesMergeConflict carries both the local and the
 * server ZUserData. UserProfileChosen has no fields, so only its type carries meaning.
 */
namespace GameEvents
{
	public class UserProfilesMergeConflict : FennoDorEventBase<UserProfilesMergeConflict>
	{
		public ZUserData localData;
		public ZUserData serverData;

		public static UserProfilesMergeConflict Create(ZUserData localData, ZUserData serverData){
			var eventData = FennoDorEventBase<UserProfilesMergeConflict>.Create();
			eventData.localData = localData;
			eventData.serverData = serverData;
			return eventData;
		}
	}

	public class UserProfileChosen : FennoDorEventBase<UserProfileChosen>
	{
		
	}
}
