/*
 * Animates a plane element's shadow. SetShadow builds a sequence that lasts duration in total. For
 * half a second the shadow slides 256 units below the main body and shrinks to 0.8. It then holds
 * for duration minus 1 second and returns over the last half second.
 */
using UnityEngine;
using TaldaVel;
using DG.Tweening;

public class ZErasePlaneElement : MonoBehaviour {

    public Transform shadow;
    public Transform main;

    public SpriteRenderer shadowSprite;

    public void SetShadow(float duration)
    {
        float _process = 0.0f;
        float stayDuration = 1.0f;
        Sequence _sequence = DOTween.Sequence();

        // Each update places the shadow relative to main's current position. During the hold it is
        // not updated, so it does not follow main then.
        Tween stayTween = DOTween.To(() => _process, (process) => {
            _process = process;
            Vector3 shadow_pos = main.position;
            shadow_pos.y -= (256f * _process);
            shadow.position = shadow_pos;

            float shdow_scale = 1 - (0.2f * _process);
            shadow.localScale = new Vector3(shdow_scale, shdow_scale, 1f);
        }, 1.0f, stayDuration / 2f);

        _sequence.Append(stayTween);
        // The two half-second tweens take 1 second together, so duration should be at least 1 for
        // the hold to be non-negative.
        _sequence.AppendInterval(duration - stayDuration);

        float _process1 = 1.0f;
        Tween upTween = DOTween.To(() => _process1, (process) => {
            _process1 = process;
            Vector3 shadow_pos = main.position;
            shadow_pos.y -= (256f * _process1);
            shadow.position = shadow_pos;

            float shdow_scale = 1 - (0.2f * _process1);
            shadow.localScale = new Vector3(shdow_scale, shdow_scale, 1f);
        }, 0f, stayDuration / 2f);

        _sequence.Append(upTween);
    }
}
