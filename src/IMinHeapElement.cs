using UnityEngine;

/// <summary>
/// 小根堆中元素接口
/// </summary>
public interface IMinHeapElement
{
    /// <summary>
    /// The min-heap ordering depends on Compare, so it must be consistent between any two elements.
    /// </summary>
    int Compare(IMinHeapElement other);
}
