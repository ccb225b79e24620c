using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The icon that flies from where a reward was won to its counter. Coin, gem, ticket and beauty
/// prefabs carry their own art; the item prefab shows the item's icon.
/// </summary>
public class ZFlyResIcon : ZComponentBase
{
    public Image icon;
    public Text countLabel;

    public void Init(ZTableItem.Entry entry, int count)
    {
        if (icon != null)
        {
            icon.overrideSprite = ZResourceManager.Instance.CreateSync<Sprite>(entry.Icon);
        }
        if (countLabel != null)
        {
            countLabel.text = count.ToString();
        }
    }
}
