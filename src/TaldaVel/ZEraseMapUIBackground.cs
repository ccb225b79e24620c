/*
 * Sizes the attached Image once in Start so its texture keeps its aspect ratio while filling the
 * object named Canvas, overflowing on one axis rather than leaving gaps. Later canvas resizes are
 * not followed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TaldaVel
{
    [RequireComponent(typeof(Image))]
    public class ZEraseMapUIBackground : MonoBehaviour
    {
        public ZEraseMapUIBackground()
        {

        }

        void Start()
        {
            // Without an object named Canvas the size is left unchanged.
            GameObject canvasObj = GameObject.Find("Canvas");
            if (canvasObj == null)
            {
                return;
            }

            RectTransform parentRectTransform = canvasObj.GetComponent<RectTransform>();

            Image image = GetComponent<Image>();

            float texureProportion = ((float)image.mainTexture.width / (float)image.mainTexture.height);
            float parentProportion = (parentRectTransform.rect.width / parentRectTransform.rect.height);

            RectTransform trans = GetComponent<RectTransform>();
            // A texture wider than the canvas matches its height and lets the width overflow: a
            // 2.0 texture on a 1.78 canvas of height 1080 gives width 2160.
            if (texureProportion > parentProportion)
            {
                trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentRectTransform.rect.height);
                trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRectTransform.rect.height * texureProportion);
            }
            else
            {
                trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRectTransform.rect.width);
                trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentRectTransform.rect.width / texureProportion);

            }
        }

    }
}
