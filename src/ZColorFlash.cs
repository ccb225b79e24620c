/*
 * Pulses a UI graphic between two colors on a sine wave. It gives the graphic its own material
 * copy, so other graphics on the shared material are untouched, and sets that copy's color every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class ZColorFlash : MonoBehaviour
{
    public Color color1 = new Color(1, 1, 1, 1);
    public Color color2 = new Color(1, 1, 1, 0);

    // second
    public float interval = 1;

    Material _material;

    void Start()
    {
        var graphic = GetComponent<Graphic>();
        _material = _material = Instantiate(graphic.material);
        graphic.material = _material;

        LateUpdate();
    }

    void LateUpdate()
    {
        // t runs from 0 to 1 with a period of interval seconds: at time 0 it is 0.5, and a quarter
        // period later it is 1, fully color2.
        float t = (Mathf.Sin(2 * Mathf.PI * Time.time / interval) + 1) * 0.5f;
        Color color = Color.Lerp(color1, color2, t);
        _material.color = color;
    }
}
