/*
 * Moves the child map layers sideways for parallax scrolling. Awake collects the
 * ZChallengeMapLayer children and the viewport size, and SetRatio stores a ratio and moves every
 * layer. Because of ExecuteInEditMode this also runs in the editor.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public  class ZChallengeMap : MonoBehaviour
{
    //! [0,1]
    [Range(0f, 1f)]
    public float moveRatio;

    public int mapWidth;

    private ZChallengeMapLayer[] _mapLayers;

    private Vector2 _viewportSize;

    public float viewWidth
    {
        get { return _viewportSize.x; }
    }


    void Awake()
    {
        _mapLayers = GetComponentsInChildren<ZChallengeMapLayer>();
        var rect = GetComponent<RectTransform>();
        // The viewport size is read only here, so later changes to the rect do not affect the
        // layout.
        _viewportSize = new Vector2(rect.rect.width, rect.rect.height);
        UpdateMap();
    }

    public void SetRatio(float value)
    {
        moveRatio = value;
        UpdateMap();
    }

    private void UpdateMap()
    {
        foreach (var layer in _mapLayers)
        {
            Vector3 p = Vector3.zero;
            // 移动距离 = (viewport - mapsize) * moveSpeed ; moveSpeed越小, map移动越慢 (默认为1, 如果/mapLayer 更慢一点，那么相较于它的difference就更大)
            p.x = Mathf.LerpUnclamped(0, _viewportSize.x - mapWidth, moveRatio * layer.moveSpeed) + layer.moveOffset;
            p.y = layer.transform.localPosition.y;
            
            layer.transform.localPosition = p;
        }
    }
}
