/*
 * Lets raycasts hit this graphic everywhere except inside maskArea's screen rectangle; with no
 * maskArea set, every point counts as a hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class ZMaskArea : MonoBehaviour, ICanvasRaycastFilter {

    public RectTransform maskArea;

    void Awake()
    {
    }
    
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return maskArea == null || !RectTransformUtility.RectangleContainsScreenPoint(maskArea, sp, eventCamera);
    }
}
