/// <summary>
/// Adds no members; it is a ZUserResourceTarget under its own type name.
/// </summary>
public class ZFestivalCurrencyTarget : ZUserResourceTarget
{
}
