/// <summary>
/// Kinds of user identifier, numbered 0 to 3 in declaration order.
/// </summary>
public enum IdType
{
    USERID,
    NUMUSERID,
    FACEBOOKID,
    WXOPENID,
}
