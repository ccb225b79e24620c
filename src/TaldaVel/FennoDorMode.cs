namespace TaldaVel
{
    /// <summary>
    /// Kind of play: a numbered level or a weekly challenge stage.
    /// </summary>
    public enum FennoDorMode
    {
        NORMAL,
        CHALLENGE,
    }
}
