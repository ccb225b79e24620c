/*
 * Base for labels that show a user resource count for the item type a subclass returns. Init
 * subscribes to pause and animation events for that type. Sync gets the new count from the
 * subclass. It skips one update after a pause, leaves an unchanged value alone, and otherwise
 * writes the count through the pending animation or directly.
 */
using UnityEngine;
using UnityEngine.UI;

// This class just listen to UserResSyncAnim event
// then run the sync logic
public class ZUserResLabel : ZUserResourceTarget
{
    protected bool _syncPause;
    protected bool _syncWaiting;
    protected bool _hasInitValue;
    protected long _initValue;
    protected ILabelUpdateAnim _anim;

    private long _currentDisplayCount;

    protected virtual ZUserData.ItemType GetItemType()
    {
        return ZUserData.ItemType.INVALID;
    }
    public void SetInitValue(long value)
    {
        _hasInitValue = true;
        _initValue = value;
    }
    protected void Init()
    {
        _syncPause = false;
        // Sentinel so that the first Sync normally differs from it and writes the label.
        _currentDisplayCount = -111111111;

        var ec = GetEventComp();
        ec.Listen<GameEvents.UserResSyncPause>(evt =>
        {
            if (evt.type == GetItemType())
            {
                // A pause makes the next Sync call do nothing; _syncWaiting stays true until a
                // later Sync gets through.
                _syncPause = true;
                _syncWaiting = true;
            }
        });
        ec.Listen<GameEvents.UserResSyncAnim>(evt =>
        {
            if (evt.type == GetItemType())
            {
                // Kept until a Sync changes the value, then used once.
                _anim = evt.animInfo;
                if (evt.notify)
                {
                    ec.Send(GameEvents.UserResNotify.Create(GetItemType()));
                }
            }
        });
    }
    protected void Sync(Text label, long count)
    {
        if (_syncPause)
        {
            _syncPause = false;
            return;
        }
        _syncWaiting = false;
        // same value do not animate
        if (_currentDisplayCount == count)
            return;

        long old = _currentDisplayCount;
        _currentDisplayCount = count;
        if (_anim != null)
        {
            _anim.Run(this, label, old, _currentDisplayCount);
        }
        else
        {
            // Without an animation the count is written with no decimals.
            label.text = GameUtils.ToLocalizedString(count, "F0");
        }
        // Reached only when the value changed, so an animation set before an unchanged Sync waits
        // for the next change.
        _anim = null;
    }
    public virtual void OnRunLabelSyncAnim()
    {

    }
}
