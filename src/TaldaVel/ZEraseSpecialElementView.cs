/*
 * Puts every child sprite renderer and particle renderer of a special element on the Element
 * sorting layer, offset by the element's table layer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TaldaVel
{
    public class ZEraseSpecialElementView : ZEraseElementView
    {
        private Dictionary<SpriteRenderer, int> initOrder;
        private SpriteRenderer[] sps;

        public override void InitElement(ZEraseElement element)
        {
            base.InitElement(element);

            var table = ZTableManager.Instance.GetM3ElementByID(element.name);
            // Each sprite's sorting order is captured only on the first init, including inactive
            // children, so repeated inits add the offset to the same base.
            if (sps == null)
            {
                sps = GetComponentsInChildren<SpriteRenderer>(true);
                initOrder = new Dictionary<SpriteRenderer, int>();
                foreach (var sprender in sps)
                {
                    initOrder.Add(sprender, sprender.sortingOrder);
                }
            }

            foreach (var sprender in sps)
            {
                sprender.sortingLayerName = "Element";
                sprender.sortingOrder = initOrder[sprender] + ZEraseDefine.ElementLayerToOrder(table.Layer, false);
            }

            // Particle renderers get the layer offset alone, with no saved base, and inactive ones
            // are not included.
            var ps = GetComponentsInChildren<ParticleSystemRenderer>();
            foreach (var sprender in ps)
            {
                sprender.sortingLayerName = "Element";
                sprender.sortingOrder =  ZEraseDefine.ElementLayerToOrder(table.Layer, false);

            }
        }

    }
}
