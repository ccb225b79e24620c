/*
 * Run receives the owning ZUserResLabel, its Text, and the start and end long values.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数字变化动画
/// </summary>
public interface ILabelUpdateAnim
{
    void Run(ZUserResLabel owner, Text label, long from, long to);
}
