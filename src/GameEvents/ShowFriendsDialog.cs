/*
 * Declares an event type that has no payload fields.
 */
namespace GameEvents
{
    public class ShowFriendsDialog : FennoDorEventBase<ShowFriendsDialog>
    {
    }
}
