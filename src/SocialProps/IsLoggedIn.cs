/*
 * A social-logic property telling whether the player is signed in. Create sets the flag on an
 * instance from the base class's Create.
 */
namespace SocialProps
{
    public class IsLoggedIn : FennoDorEventBase<IsLoggedIn>
    {
        public bool isLoggedIn;

        public static IsLoggedIn Create(bool isLoggedIn)
        {
            IsLoggedIn evt = IsLoggedIn.Create();
            evt.isLoggedIn = isLoggedIn;
            return evt;
        }
    }
}
