/*
 * Scales a sprite background at start so that it covers the Canvas's world-space rectangle.
 */
using UnityEngine;

namespace TaldaVel
{
public class ZEraseMapBackground : MonoBehaviour {

	void Start () {
        GameObject go = GameObject.Find("Canvas");
        if (go == null)
        {
            return;
        }
        RectTransform rectTransform = go.GetComponent<RectTransform>();
        Vector3[] position = new Vector3[4];
        rectTransform.GetWorldCorners(position);
        Vector2 groupUISize = new Vector2(position[2].x - position[0].x, position[2].y - position[0].y);

        SpriteRenderer render = GetComponent<SpriteRenderer>();
        Vector3 spriteSize = render.sprite.bounds.size;
        // Taking the larger ratio makes the sprite cover both axes, possibly overflowing one of
        // them; for example, a 10x20 area over a 5x5 sprite gives a scale of 4.
        float num = System.Math.Max(groupUISize.x / spriteSize.x, groupUISize.y / spriteSize.y);
        transform.localScale = new Vector3(num, num, num);
	}
}
}
