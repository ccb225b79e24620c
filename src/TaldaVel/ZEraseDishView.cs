/*
 * Draws a dish element. InitElement looks up the element's table layer and puts the dish at that
 * sorting order. Every child sprite goes one order above the dish and is switched on. ActiveChild
 * then hides or shows a single child.
 */
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseDishView : ZEraseElementView
    {
        public SpriteRenderer dish;
        public SpriteRenderer[] child;

        /// <summary>
        /// Stores the element itself and never calls base.InitElement, so all layering happens
        /// here.
        /// </summary>
        public override void InitElement (ZEraseElement element) {
            _element = element;

            ZTableM3Element.Entry entry = ZTableManager.Instance.GetM3ElementByID(element.name);

            int order = ZEraseDefine.ElementLayerToOrder(entry.Layer, false);

            dish.sortingLayerName = ZEraseDefine.VIEW_LAYER_ELEMENT;
            dish.sortingOrder = order;

            for (int j = 0; j < child.Length; j++)
            {
                child[j].sortingLayerName = ZEraseDefine.VIEW_LAYER_ELEMENT;
                child[j].sortingOrder = order + 1;
                child[j].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// level indexes child directly, so it must be between 0 and child.Length - 1.
        /// </summary>
        public void ActiveChild(int level, bool active)
        {
            child[level].gameObject.SetActive(active);
        }
    }
}
