using System;
using UnityEngine;

/// <summary>
/// Shown when every furniture group of a room is decorated ("Main_Room_Completed_Dialog"). It is
/// pushed twice: first for the all-unlocked effect, then again for the closing animation; each
/// time it closes itself when its animation ends.
/// </summary>
public class ZMainAllUnlockingDialog : FennoDorDialogBase
{
    public AnimationClip allUnlockAnimation;
    public AnimationClip doneAnimation;

    public void PlayAllUnlockEffect(Action callback)
    {
        PlayThenClose(allUnlockAnimation, callback);
    }

    public void PlayAnimDone(Action callback)
    {
        PlayThenClose(doneAnimation, callback);
    }

    /// <summary>
    /// Without the clip the dialog still waits a frame, so the push that opened it has finished.
    /// </summary>
    private void PlayThenClose(AnimationClip clip, Action callback)
    {
        Action finish = () =>
        {
            CloseDialog();
            if (callback != null)
            {
                callback();
            }
        };
        if (clip == null)
        {
            this.Delay(0f, finish);
            return;
        }
        PlayAnimation(clip.name, finish);
    }
}
