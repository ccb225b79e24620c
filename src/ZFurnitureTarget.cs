/// <summary>
/// Marks the node that furniture and furniture groups fly to; ZCommonPromptLayer finds it as a fly target.
/// </summary>
public class ZFurnitureTarget : ZUserResourceTarget
{
}
