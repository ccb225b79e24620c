/*
 * Wraps a DOTween tween as an IEraseAnim. The tween is paused on construction and runs only when
 * Play is called, and delayTime is always 0.
 */
using UnityEngine;
using DG.Tweening;

namespace TaldaVel
{
    public class ZTweenAnim : IEraseAnim
    { 
    
        public ZTweenAnim(Tween tween)
        {
            _tween = tween;
            _tween.Pause();
            _delayTime = 0;
            // Total time is the tween's delay plus its duration with loops counted.
            _animTime = _tween.Delay() + _tween.Duration(true);
        }

        private Tween _tween;
        private float _delayTime;
        private float _animTime;

        public float delayTime
        {
            get { return _delayTime; }
        }

        public float animTime
        {
            get { return _animTime; }
        }

        public void Play()
        {
            _tween.Play();
        }

        public void OnEnd()
        {

        }
    }
}
