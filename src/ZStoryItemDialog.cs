/*
 * Fills an item popup with the icon looked up from the item id. The count label is hidden when the
 * count is one and shows the number otherwise.
 */
using UnityEngine;
using GameEvents;

public class ZStoryItemDialog : FennoDorDialogBase {
    public UnityEngine.UI.Image imgItem;
    public UnityEngine.UI.Text txtItemCount;

    public void Init(int itemId, int itemCount = 1)
    {
        string icon = FennoDorTableTools.GetItemIcon(itemId);

        UnityEngine.Sprite sp = ZResourceManager.Instance.CreateSync<UnityEngine.Sprite>(icon);
        imgItem.sprite = sp;

        // With the default itemCount of 1 the label is hidden and its text is left unchanged, so a
        // single item shows only the icon.
        if(itemCount == 1)
        {
            txtItemCount.gameObject.SetActive(false);
        }
        else
        {
            txtItemCount.text = itemCount.ToString();
        }
    }
}
