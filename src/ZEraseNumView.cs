/*
 * Shows a number with up to two digit sprites. Small numbers use one sprite centred at zero.
 * Larger ones split into tens and units, and the pair is centred using the texture widths.
 */
using UnityEngine;

public class ZEraseNumView : MonoBehaviour {
    public SpriteRenderer tenDigit;
    public SpriteRenderer unitDigit;

    public void SetNum(int num)
    {
        // Values below 11, 10 included, load one sprite named by the whole number. Negative values
        // show as 0.
        if(num<11)
        {
            tenDigit.gameObject.SetActive(false);
            if(num<0)
            {
                num = 0;
            }
            unitDigit.sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>("Match3/Texture/elements/m3_num_" + num, false);
            unitDigit.transform.localPosition = Vector3.zero;
        }
        else if(num>=11)
        {
            tenDigit.gameObject.SetActive(true);
            int unit = num % 10;
            int ten = num / 10;
            Sprite spr = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>("Match3/Texture/elements/m3_num_" + unit, false);
            Sprite spr1 = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>("Match3/Texture/elements/m3_num_" + ten, false);
            unitDigit.sprite = spr;
            tenDigit.sprite = spr1;

            float tenDigitWidth = spr1.texture.width * 1f;
            float unitDigitWidth = spr.texture.width * 1f;

            float totalWidth = tenDigitWidth + unitDigitWidth;
            float halfWidth = totalWidth / 2f;

            // For example, if the tens sprite is 40 wide and the units sprite 60, the total is 100
            // and half is 50, so the tens digit sits at -30 and the units digit at 20.
            float x1 = -halfWidth + (tenDigitWidth / 2f);
            float x2 = -halfWidth + tenDigitWidth + (unitDigitWidth / 2f);

            tenDigit.transform.localPosition = new Vector3(x1, 0, 0);
            unitDigit.transform.localPosition = new Vector3(x2, 0, 0);
        }

    }
}
