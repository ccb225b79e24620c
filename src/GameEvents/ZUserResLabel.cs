/*
 * An event asks a resource label to sync one item type and carries a notify flag and an animation
 * strategy. Two strategies are defined: one writes the target value at once, the other tweens the
 * number from old to new with DOTween. Both report back through OnRunLabelSyncAnim.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameEvents
{
    public class UserResSyncAnim : FennoDorEventBase<UserResSyncAnim>
    {
        public ZUserData.ItemType type;
        public bool notify;
        public ILabelUpdateAnim animInfo;
        /// <summary>
        /// The generic overload creates a new T for each event; the other stores the strategy it is
        /// given, which can then be shared.
        /// </summary>
        public static UserResSyncAnim Create<T>(ZUserData.ItemType type, bool notify) where T : ILabelUpdateAnim, new()
        {
            UserResSyncAnim evt = Create();
            evt.type = type;
            evt.notify = notify;
            evt.animInfo = new T();
            return evt;
        }
        public static UserResSyncAnim Create(ZUserData.ItemType type, ILabelUpdateAnim anim, bool notify)
        {
            UserResSyncAnim evt = Create();
            evt.type = type;
            evt.notify = notify;
            evt.animInfo = anim;
            return evt;
        }
    }
}



public class LableUpdateAnimNone : ILabelUpdateAnim
{
    public void Run(ZUserResLabel owner, Text label, long from, long to)
    {
        label.text = GameUtils.ToLocalizedString(to, "F0");
        owner.OnRunLabelSyncAnim();
    }
}

public class LabelUpdateAnimCommon : ILabelUpdateAnim
{
    public float duration = 0.2f;
    Tweener _action;

    public void Run(ZUserResLabel owner, Text label, long from, long to)
    {
        label.text = GameUtils.ToLocalizedString(from, "F0");
        if (_action != null)
        {
            _action.Kill(false);
            _action = null;
        }
        // Tweens the long value over duration seconds, writing each step with F0. Any earlier
        // tween is killed first so that two never write the label at once.
        _action = DOTween.To(() => from, (x) => label.text = GameUtils.ToLocalizedString(x, "F0"), to, duration).SetTarget(label);
        _action.OnComplete(() => _action = null);
        _action.Play();
        if(owner != null)
            owner.OnRunLabelSyncAnim();
    }
}
