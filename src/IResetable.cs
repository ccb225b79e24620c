/// <summary>
/// 实现本接口的类可智能循环使用，减少创建
/// </summary>
public interface IResetable
{
    /// <summary>
    /// Reset returns the object to a reusable state before its next use.
    /// </summary>
    void Reset();
}
