//按钮音效定义
public enum ButtonSound
{
    None = -1,
    Open = 1,
    /// <summary>
    /// Close is 2 and Button is 3 by increment; 4 has no name.
    /// </summary>
    Close,
    Button,      //常规点击
    Invalid = 5, //不生效点击

    Switch = 2015,
}
