//逻辑基类，由FennoDorRuntime按类型创建，激活时注册事件
public abstract class ZLogicBase : ZComponentBase
{
    /// <summary>
    /// A subclass that overrides Awake must call base, or registerEvents never runs.
    /// </summary>
    protected virtual void Awake()
    {
        registerEvents();
    }

    protected virtual void registerEvents()
    {
    }
}
