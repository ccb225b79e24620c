/// <summary>
/// Kind of account credential; Device is 0 and the rest follow consecutively.
/// </summary>
public enum CredentialType
{
    Device = 0,
    Facebook,
    Firebase,
    WeChat,
}
