using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text label showing the player's coin count, kept in step through Coin change events.
/// </summary>
public class ZUserCoinLabel : ZUserResLabel
{
    Text label;

    /// <summary>
    /// Without a Text component on this object, nothing is initialised or listened to.
    /// </summary>
    void Start()
    {
        label = GetComponent<Text>();
        if (label != null)
        {
            Init();
            //register listener to be sync
            FennoDorEventComponent eventComp =  GetEventComp();
            eventComp.Listen<UserDataProps.Coin>(evt =>
            {
                Sync(label, evt.count);
            });

            // Applies a value captured before Start ran, after the listener is attached.
            if (_hasInitValue)
            {
                Sync(label, _initValue);
            }
        }
    }
    protected override ZUserData.ItemType GetItemType()
    {
        return ZUserData.ItemType.COIN;
    }
    public override void OnRunLabelSyncAnim()
    {
        base.OnRunLabelSyncAnim();
    }
}
