namespace TaldaVel
{
    /// <summary>
    /// Shape of a match; NONE is 0. The lower-case name is the message it sends (see
    /// ZEraseDefine.MsgFromPattern).
    /// </summary>
    public enum PatternName
    {
        NONE = 0,
        THREE,
        FOUR_ONE_LINE_H,
        FOUR_ONE_LINE_V,
        FIVE_ONE_LINE,
        L_STYLE,
        T_STYLE,
        CROSS_STYLE,
        SQUARE,
    }
}
