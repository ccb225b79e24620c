/// <summary>
/// Screen orientation choice for a web view: Portrait (0) or LandScape (1).
/// </summary>
public enum UniWebViewOrientation
{
    Portrait = 0,
    LandScape = 1,
}
