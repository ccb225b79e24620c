/// <summary>
/// Asset loading callbacks, each given the asset name and the caller's userData. They report
/// dependency progress by counts, failure with status and message, success with duration, and
/// fractional progress.
/// </summary>
public delegate void LoadAssetDependencyAssetCallback(string assetName, string dependencyAssetName, int loadedCount, int totalCount, object userData);

public delegate void LoadAssetFailureCallback(string assetName, ZLoadResourceStatus status, string errorMessage, object userData);

public delegate void LoadAssetSuccessCallback(string assetName, object asset, float duration, object userData);

public delegate void LoadAssetUpdateCallback(string assetName, float progress, object userData);
