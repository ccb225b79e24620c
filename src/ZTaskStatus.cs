public enum ZTaskStatus
{
    /// <summary>
    /// 对应于开始资源加载UI界面提示文本见 ZSceneLoadReosurceManager `Firstly`
    /// </summary>
    Todo = -1,

    /// <summary>
    /// 任务前调用的一些接口
    /// </summary>
    Start = 0,

    /// <summary>
    /// 执行中
    /// </summary>
    Doing,

    /// <summary>
    /// 执行完结
    /// </summary>
    Done,

    /// <summary>
    /// 还好不是所有任务报错都停止，还能在其他任务里修正，对应于结束资源加载时候，UI界面提示文本见 ZSceneLoadReosurceManager `Finally`
    /// </summary>
    Error,

    /// <summary>
    /// Compared with by a caller from another version; no task is given it.
    /// </summary>
    None,
}
