/*
 * Per-layer settings that ZChallengeMap reads. moveSpeed scales how far the layer travels for a
 * given ratio, and moveOffset is added afterwards.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class ZChallengeMapLayer : MonoBehaviour
{
    //! 作为对移动距离的偏移量(后置处理，超出边界部分可被偏移处理截断的部分)
    [Range(-2000f, 2000f)]
    public int moveOffset;

    //! [0,1.5] 0.9 for wave, 1.1 for scroll
    [Range(0f, 1.5f)]
    public float moveSpeed = 1f;
}
