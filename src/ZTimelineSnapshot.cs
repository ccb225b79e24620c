/*
 * Holds a chapter number, a name, a background and foreground images for a timeline snapshot;
 * Snapshot returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ZTimelineSnapshot : MonoBehaviour
{
    public int Chapter;
    public string Name;

    public RawImage background;
    public List<Image> front = new List<Image>();

    public Texture Snapshot()
    {
        return null;
    }
}
