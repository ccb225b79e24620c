/// <summary>
/// Server verdict on an in-app purchase: valid, invalid or unknown.
/// </summary>
public enum ZIAPServerVerifyResult
{
    VALID = 0,
    INVALID,
    UNKNOWN
}
