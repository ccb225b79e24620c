/*
 * Shows the shared "you got a reward" dialog for one item and a count. The item-type overload
 * resolves the type to a table entry and forwards to the entry overload, which pushes the dialog
 * through the UI manager and fills it in. Pressing the button runs the caller's callback,
 * announces the item with an add-item animation event and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZCommonGetRewardDialog : FennoDorDialogBase
{
    public Text titleLabel;
    public Text messageLabel;
    public Text buttonLabel;
    public Text countLabel;
    public Image itemIcon;

    private ZTableItem.Entry _entry;
    private System.Action _callback;

    static public ZCommonGetRewardDialog Show(ZUserData.ItemType itemType, int count, bool overrideIcon, System.Action callback = null)
    {
        var itemId = FennoDorTableTools.GetItemIdOfType(itemType);
        var itemCfg = ZTableManager.Instance.GetItemByID(itemId);
        if (itemCfg != null)
        {
            return Show(itemCfg, count, overrideIcon, callback);
        }

        // No table entry for the type means no dialog is pushed and callers get null.
        return null;
    }

    static public ZCommonGetRewardDialog Show(ZTableItem.Entry itemEntry, int count, bool overrideIcon, System.Action callback = null)
    {
        var dialog = ZUIManager.Instance.PushDialog("Common_Get_Reward_Dialog") as ZCommonGetRewardDialog;

        dialog._callback = callback;
        dialog._entry = itemEntry;
        // A count of 5 shows as "x5".
        dialog.countLabel.text = "x" + count;
        // Without overrideIcon the icon keeps whatever sprite the prefab already has; with it the
        // icon is loaded from the entry and resized to the sprite's native size.
        if (overrideIcon)
        {
            dialog.itemIcon.overrideSprite = ZResourceManager.Instance.CreateSync<Sprite>(itemEntry.Icon);
            dialog.itemIcon.SetNativeSize();
        }

        return dialog;
    }

    public void OnButton()
    {
        if (_callback != null)
        {
            // The callback runs before the add-item event and before the dialog closes.
            _callback();
        }

        // Only the item id goes into the event; the zero, empty string and zero vector fill the
        // event's other parameters.
        GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(_entry.Id, 0, string.Empty, Vector3.zero));

        OnClose();
    }
}
