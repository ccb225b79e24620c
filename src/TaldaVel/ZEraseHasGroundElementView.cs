/*
 * Element view with separate element and ground sprites, both on the element layer. The ground's
 * order comes from the element's table layer, looked up with the flag set to true.
 */
using UnityEngine;

namespace TaldaVel{
public class ZEraseHasGroundElementView : ZEraseElementView
{
    public SpriteRenderer elementImg;
    public SpriteRenderer groundImg;

    private void Awake()
    {
        elementImg.sortingLayerName = ZEraseDefine.VIEW_LAYER_ELEMENT;
        groundImg.sortingLayerName = ZEraseDefine.VIEW_LAYER_ELEMENT;
    }

    public override void InitElement(ZEraseElement element)
    {
        base.InitElement(element);
        SetElementImg(element, elementImg);

        ZTableM3Element.Entry entry = ZTableManager.Instance.GetM3ElementByID(element.name);
        groundImg.sortingOrder = ZEraseDefine.ElementLayerToOrder(entry.Layer, true);
    }
} 
}
