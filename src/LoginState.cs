/// <summary>
/// None is 0, so a fresh state reads as login not yet run.
/// </summary>
public enum LoginState
{
    //登录未执行
    None,

    //登录成功
    Ok,

    //登录失败
    Fail,

    //被GM设置成无数据
    HasToken,
}
