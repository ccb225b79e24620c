using UnityEngine.UI;

/// <summary>
/// Puts a picture from a URL (e.g. a Facebook avatar) on an Image, through the shared sprite
/// cache of GameUtils.OverrideSpriteByURL. Downloads run on this singleton, so they outlive the
/// dialog that asked.
/// </summary>
public class ZImageManager : Singleton<ZImageManager>
{
    public void GetImage(Image image, string url)
    {
        this.OverrideSpriteByURL(image, url);
    }
}
