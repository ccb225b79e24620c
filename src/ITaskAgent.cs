/// <summary>
/// 任务代理接口，由ZTaskPool驱动
/// </summary>
public interface ITaskAgent<T> where T : ITask
{
    T Task { get; }

    void Initialize();

    void Update(float elapseSeconds, float realElapseSeconds);

    void Shutdown();

    /// <summary>
    /// Start hands the agent its task, which Task then exposes while the pool calls Update.
    /// </summary>
    void Start(T task);

    void Reset();
}
