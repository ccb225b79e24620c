/*
 * Shows an energy bomb element together with its energy count. InitElement sets the icon. If the
 * element's table entry exists, it also finds the Num child, layers all renderers and shows the
 * current energy. EnergyChanged refreshes the number afterwards and does nothing until Num has
 * been found.
 */
using UnityEngine;

namespace TaldaVel
{
public class ZEraseEnergyBombView : ZEraseElementView {

    public SpriteRenderer icon;

    private ZEraseNumView numView;

    private string childName = "Num";

    public override void InitElement(ZEraseElement element)
    {
        base.InitElement(element);
        SetElementImg(element, icon);
        ZTableM3Element.Entry entry = ZTableManager.Instance.GetM3ElementByID(element.name);
        if (entry != null)
        {
            numView = transform.Find(childName).GetComponent<ZEraseNumView>();
            InitLayer(entry);
            EnergyChanged();
        }
    }

    private void InitLayer(ZTableM3Element.Entry entry)
    {
        int order = ZEraseDefine.ElementLayerToOrder(entry.Layer, false);
        Renderer[] renders = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].sortingLayerName = ZEraseDefine.VIEW_LAYER_ELEMENT;
            // Each renderer, taken in GetComponentsInChildren order, sits one order above the one
            // before it: a base of 20 gives 20, 21, 22.
            renders[i].sortingOrder = order + i;
        }
    }

    public void EnergyChanged()
    {
        if (numView != null)
        {
            numView.SetNum(_element.energy);
        }
    }
}
}
