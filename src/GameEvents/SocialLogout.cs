namespace GameEvents
{
    /// <summary>
    /// Asks the social logic to sign out of the social account.
    /// </summary>
    public class SocialLogout : FennoDorEventBase<SocialLogout>
    {
    }
}
