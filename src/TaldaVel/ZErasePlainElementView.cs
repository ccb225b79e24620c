/*
 * Single-icon element view. Awake puts the icon on the element layer, and InitElement fills in its
 * sprite.
 */
using UnityEngine;

namespace TaldaVel{
public class ZErasePlainElementView : ZEraseElementView
{
    public SpriteRenderer icon;

    protected override void Awake() {
        base.Awake();

        icon.sortingLayerName = ZEraseDefine.VIEW_LAYER_ELEMENT;
    }

    public override void InitElement(ZEraseElement element)
    {
        base.InitElement(element);

        SetElementImg(element, icon);
    }
}
}
