namespace GameEvents
{
    /// <summary>
    /// Asks to invite friends through Messenger, or through an app request when Messenger is
    /// missing.
    /// </summary>
    public class ShareToFbMessenger : FennoDorEventBase<ShareToFbMessenger>
    {
    }
}
