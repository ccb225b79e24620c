using UnityEngine;
/// <summary>
/// 任务接口
/// <para>1、加载资源的时候要用到</para>
/// </summary>
public interface ITask
{
    /// <summary>
    /// A task is identified by SerialId, ranked by Priority and finished when Done.
    /// </summary>
    int SerialId { get; }
    int Priority { get; }
    bool Done { get; }
}
