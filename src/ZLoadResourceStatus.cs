public enum ZLoadResourceStatus
{
    /// <summary>
    /// Ok is 0 and the default; every other value names a distinct load outcome.
    /// </summary>
    Ok=0,
    NotReady,//资源文件加载未完成异常	
    NotExist,//资源配表中找不到	
    DependencyError,//突然查无依赖资源配置异常	
    TypeError,//出了依赖资源，类型不对异常	
    ChildAssetError,//出了依赖资源，类型不对异常	
    SceneAssetError,//从streaming道asset中获取场景异常	
    InResource,
}
