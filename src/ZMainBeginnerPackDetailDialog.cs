/*
 * Binds beginner pack table entries to the item slots in order and hides the slots beyond the
 * entry count. The dialog closes itself once a purchase is verified, and closing sends
 * BeginnerPackDialogClosed before the base close.
 */
using UnityEngine;

public class ZMainBeginnerPackDetailDialog : FennoDorDialogBase
{
    public ZBeginnerPackItem[] items;

    private void Start()
    {
        var entries = FennoDorTableTools.GetBeginnerPackEntries();

        // Stops at the shorter of the two arrays, so extra entries get no slot.
        for(int i = 0; i < entries.Length && i < items.Length; ++i)
        {
            var entry = entries[i];
            var item = items[i];

            item.Init(entry, "pop_up");
        }

        // Starts from the entry count, so when there are more entries than slots this loop does
        // nothing.
        for(int i = entries.Length; i < items.Length; ++i)
        {
            items[i].gameObject.SetActive(false);
        }

        var eventComp = GetEventComp();
        eventComp.Listen<GameEvents.IAP_PurchaseVerified>(evt =>
        {
            if(gameObject != null)
            {
                OnClose();
            }
        });
    }

    public void Init()
    {
    }

    public override void OnClose()
    {
        GetEventComp().Send(GameEvents.BeginnerPackDialogClosed.Create());

        base.OnClose();
    }
}
