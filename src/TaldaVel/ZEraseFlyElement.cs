/*
 * Sets up a flying copy of an element. A main icon and a shadow icon share one sprite, loaded from
 * the element's resource name. FlyUpWithDuration lifts the main icon along a parabola, growing the
 * main icon and shrinking the shadow. Towels take a colour-specific sprite and first sort among
 * board objects. Every other element goes straight to the game UI layer.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace TaldaVel{
public class ZEraseFlyElement : MonoBehaviour {

    public SpriteRenderer mainIcon;
    public SpriteRenderer shadowIcon;

    private string IconPath = "Match3/Texture/elements/";

    void Start() {
    }

    public void SetElement(ZEraseElement e)
    {
        string res = e.resource;
        if (e.name == ZElementName.TOWEL)
        {
            int colorValue = e.GetCommonValue(ZEraseElement.CommonIntKey.COLOR);
            Array values = Enum.GetValues(typeof(RainBowColor));
            // The colour value indexes the RainBowColor enum values, and that value's name is
            // appended to the resource name. The towel sorting table is read at colorValue - 1.
            RainBowColor color = (RainBowColor)values.GetValue(colorValue);
            string colorName = color.ToString();
            res += colorName;

            int baseSorting = ZEraseDefine.ElementLayerToOrder(ZElementLayer.OBJECT, false);
            int towelSorting = ZEraseDefine.GetTowelColors()[colorValue - 1];
            SetSortingOrder(ZEraseDefine.VIEW_LAYER_ELEMENT, towelSorting + baseSorting);

            // After 0.15 seconds the towel moves to the game UI layer at order 1000, the same as
            // other flying elements.
            this.Delay(0.15f, () => 
            {
                SetSortingOrder(ZEraseDefine.VIEW_LAYER_GAME_UI, 1000);
            });
        }
        else
        {
            if (e.group == ZElementGroup.STATUE) {
                res = "STATUE_DIAMOND";
            }
            SetSortingOrder(ZEraseDefine.VIEW_LAYER_GAME_UI, 1000);
        }

        Sprite spr = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(IconPath + res, false);
        mainIcon.sprite = spr;
        shadowIcon.sprite = spr;
    }

    public void FlyUpWithDuration(float duration, float height, ZEraseMapBoard mapBoard)
    {
        float _process = 0.0f;
        // Progress tweens from 0 to 1, and posY = 4h·x(1−x) reaches height at x = 0.5. For
        // example, with height 200 the midpoint gives posY 200, main scale 1.2 and shadow scale
        // about 0.87.
        DOTween.To(() => _process, (process) => {
            _process = process;
            //y = -4h * x^2 + 4h * x
            float posY = -4f * height * _process * (_process - 1);
            float mainScale = 1 + (posY / 1000f);
            float shadowScale = 1 - (posY / 1500f);
            mainIcon.gameObject.transform.localScale = new Vector3(mainScale, mainScale);
            shadowIcon.gameObject.transform.localScale = new Vector3(shadowScale, shadowScale);
            mainIcon.gameObject.transform.localPosition = new Vector3(0,posY,0); 
        }, 1.0f, duration);
    }

    void SetSortingOrder(string layer, int order)
    {
        mainIcon.sortingLayerName = layer;
        mainIcon.sortingOrder = order;
        shadowIcon.sortingLayerName = layer;
        // The shadow sits one order below the main icon so it draws underneath.
        shadowIcon.sortingOrder = order - 1;
    }
}
}
