/// <summary>
/// Marks the beauty value counter, where beauty flies to; ZCommonPromptLayer finds it as a fly target.
/// </summary>
public class ZBeautyValueComp : ZUserResourceTarget
{
}
