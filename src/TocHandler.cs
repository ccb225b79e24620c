/// <summary>
/// Callback that receives a single untyped data object.
/// </summary>
public delegate void TocHandler(object data);
