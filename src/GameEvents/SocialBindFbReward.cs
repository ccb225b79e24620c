namespace GameEvents
{
    /// <summary>
    /// Asks for the reward dialog for binding a Facebook account.
    /// </summary>
    public class SocialBindFbReward : FennoDorEventBase<SocialBindFbReward>
    {
    }
}
