/// <summary>
/// Server result codes; None is 0, OK is 200 and GeneralError is 1000.
/// </summary>
public enum ServerErrCode
{
    None = 0,
    UnknownProject = 1,
    InvalidConfig = 2,
    LoginFailed = 3,
    UnsupportMethod = 4,
    FacebookVerifyFailed = 5,
    FacebookAlreadyBind = 6,
    SaveVerionConflict = 7,
    OK = 200,
    GeneralError = 1000,
}
