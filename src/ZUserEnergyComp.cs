/// <summary>
/// Marks the energy counter, where energy and unlimited energy fly to; ZCommonPromptLayer finds it as a fly target.
/// </summary>
public class ZUserEnergyComp : ZUserResourceTarget
{
}
