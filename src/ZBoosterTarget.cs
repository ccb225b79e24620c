/// <summary>
/// Marks the node that boosters fly to; ZCommonPromptLayer finds it as a fly target.
/// </summary>
public class ZBoosterTarget : ZUserResourceTarget
{
}
