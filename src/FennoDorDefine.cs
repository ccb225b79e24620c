/// <summary>
/// Z game define.
/// </summary>
public static class FennoDorDefine
{
    /// <summary>
    /// Energy is named two ways: this string id, and the numeric EnergyItemId below.
    /// </summary>
    public const string UnlimitEnergyItemId = "unlimited_energy";

    /// <summary>
    /// The type of the friend energy mail.
    /// </summary>
    public const string MailTypeFriendEnergy = "friend_energy";

    public const string MailTypeSystem = "system";

    /// <summary>
    /// Energy type in server
    /// </summary>
    public const int EnergyItemId = 3;
}
