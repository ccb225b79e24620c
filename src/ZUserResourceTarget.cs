using UnityEngine;

/// <summary>
/// A counter that flying resource icons head for. ZCommonPromptLayer looks the enabled, active
/// ones flagged isTarget up under the UI manager and plays the add effect on arrival.
/// </summary>
public class ZUserResourceTarget : ZComponentBase
{
    public bool isTarget = true;
    public AnimationClip addAnimation;

    public GameObject GetFlyTarget()
    {
        return gameObject;
    }

    public virtual void PlayAddEffect(Vector3 position)
    {
        if (addAnimation != null)
        {
            PlayAnimation(addAnimation.name);
        }
    }
}
