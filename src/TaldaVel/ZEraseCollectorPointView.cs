/*
 * Moves every sprite and particle renderer under this object onto the element sorting layer, one
 * order above sand, so collector-point visuals draw over sand. This is done only once, in Start,
 * so renderers added later keep their own settings.
 */
using UnityEngine;

namespace TaldaVel {
public class ZEraseCollectorPointView : MonoBehaviour {

    void Start()
    {
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer render in renderers)
        {
            render.sortingLayerName = ZEraseDefine.VIEW_LAYER_ELEMENT;
            render.sortingOrder = ZEraseDefine.ElementLayerToOrder(ZElementLayer.SAND, false) + 1;
        }

        ParticleSystemRenderer[] renderers1 = GetComponentsInChildren<ParticleSystemRenderer>();
        foreach (ParticleSystemRenderer render in renderers1)
        {
            render.sortingLayerName = ZEraseDefine.VIEW_LAYER_ELEMENT;
            render.sortingOrder = ZEraseDefine.ElementLayerToOrder(ZElementLayer.SAND, false) + 1;
        }
    }
}
}
