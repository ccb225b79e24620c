/// <summary>
/// Exception is 0, so a default-initialised value reads as Exception.
/// </summary>
public enum DisType
{
    //异常断开
    Exception = 0,

    //手动断开
    Disconnect,
}
