/*
 * Marker component carrying one flag, pixelClick, which defaults to true.
 */
using UnityEngine;

public class ZFurnitureTag : MonoBehaviour
{
    public bool pixelClick = true;
}
