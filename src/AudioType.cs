/// <summary>
/// Audio category; None is -1, so Music is 0 and Sound is 1.
/// </summary>
public enum AudioType
{
    None = -1,
    Music,
    Sound,
}
