/*
 * View for an erase-board element that shows colored towel sprites selected by a color bitmask and
 * packs the visible towels evenly from the first slot. It offsets every child sprite's sorting
 * order by the element's layer, and it plays per-color effects and named animations. Awake records
 * the base sorting orders and the towel spacing that the later calls rely on.
 */
using System;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseRainbowCakeView : ZEraseElementView
    {
        public new SpriteRenderer[] colorSprites;
        public ParticleSystem[] effects;
        public Transform towelParent;
        public new Animation animation;

        private SpriteRenderer[] renders;
        private int[] sortingOrders;

        private int childCount;
        private float beginX;
        private float step;

        protected override void Awake()
        {
            base.Awake();

            // The original sorting orders are saved so that InitElement adds the layer offset to
            // these base values, and repeated inits do not accumulate offsets.
            renders = GetComponentsInChildren<SpriteRenderer>();
            sortingOrders = new int[renders.Length];
            for (int i = 0; i < renders.Length; i++)
            {
                sortingOrders[i] = renders[i].sortingOrder;
            }
            childCount = towelParent.childCount;
            beginX = towelParent.GetChild(0).localPosition.x;
            var lastChildPos = towelParent.GetChild(childCount - 1).localPosition.x;
            // Spacing between the first and last towel slots; for example, a first slot at x 0 and
            // a last at x 3 with 4 children gives a step of 1.
            step = (lastChildPos - beginX) / (childCount - 1);
        }

        public override void InitElement(ZEraseElement element)
        {
            base.InitElement(element);

            var table = ZTableManager.Instance.GetM3ElementByID(element.name);
            int increase = ZEraseDefine.ElementLayerToOrder(table.Layer, false);
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].sortingOrder = sortingOrders[i] + increase;
            }

            UpdateColor(true);
        }

        public void UpdateColor(bool fixTowelPosition=false)
        {
            if (!string.IsNullOrEmpty(_element.param))
            {
                int curColor = _element.GetCommonValue(ZEraseElement.CommonIntKey.COLOR);
                var values = Enum.GetValues(typeof(RainBowColor));
                // A stored color of 0 means unset, so the param string is parsed as the bitmask
                // instead.
                if (curColor == 0)
                    curColor = int.Parse(_element.param);
                for (int i = 0; i < colorSprites.Length; i++)
                {
                    // Sprite i is tested against the enum's (i + 1)-th value, which skips the
                    // first value; any shared bit makes the sprite visible.
                    bool show = (curColor & (int)values.GetValue(i + 1)) > 0;
                    colorSprites[i].enabled = show;
                }
            }

            if(fixTowelPosition)
                FixTowelPosition();
        }

        /// <summary>
        /// Moves each enabled towel to the next slot from beginX, so hidden towels leave no gaps;
        /// for example, enabled children 0 and 2 land at beginX and beginX + step.
        /// </summary>
        void FixTowelPosition()
        {
            int index = 0;
            for (int i = 0; i < childCount; i++)
            {
                var sp = towelParent.GetChild(i).GetComponent<SpriteRenderer>();
                if (sp.enabled)
                {
                    sp.transform.localPosition = new Vector3(beginX + index * step, 0, 0);
                    index++;
                }
            }
        }

        public void PlayFx(int eraseColor)
        {
            // eraseColor is 1-based, so the effect and sprite arrays are read at index eraseColor
            // - 1.
            effects[eraseColor - 1].Play(true);
        }

        public Vector3 GetTowelPostion(int eraseColor)
        {
            return colorSprites[eraseColor - 1].transform.position;
        }

        public void PlayAniamtion(string animationName)
        {
            animation.Play(animationName, PlayMode.StopAll);
        }
    }
}
