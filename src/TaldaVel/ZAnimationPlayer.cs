/*
 * Runs a set of IEraseAnim animations on a clock that each Unity frame advances. Each animation
 * starts once its delay has passed and ends once its delay plus play time has passed. AddAnim
 * stamps each animation with the elapsed time at the moment it is added, so delays count from that
 * moment, not from when the player was created. The finish callback fires once: right away if
 * nothing is pending when it is registered, otherwise on the frame the last animation is removed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace TaldaVel{
    public class ZAnimationPlayer : MonoBehaviour
    {
        struct AnimInfo
        {
            public float startTime;
            public bool isRunning;
        }
        float                           _elpasedTime;
        /// <summary>
        /// _anims and _animInfos are parallel lists in which index i of both describes the same
        /// animation, so they must always be added to and removed from together.
        /// </summary>
        List<IEraseAnim>                _anims;
        List<AnimInfo>                  _animInfos;
        Action                          _onFinish;

        public ZAnimationPlayer()
        {
            _elpasedTime = 0;
            _anims = new List<IEraseAnim>();
            _animInfos = new List<AnimInfo>();
        }

        void Update()
        {
            _elpasedTime += Time.deltaTime;
            UpdateAnims();
        }
        public bool isRunning
        {
            get
            {
                return _anims.Count>0;
            }
        }
        /// <summary>
        /// A null animation is ignored, so chained calls keep working.
        /// </summary>
        public ZAnimationPlayer AddAnim(IEraseAnim anim)
        {
            if (anim==null)
            {
                return this;
            }
            _anims.Add(anim);
            _animInfos.Add(new AnimInfo(){
                startTime=_elpasedTime,
                isRunning=false
            });
            return this;
        }
        public ZAnimationPlayer AddAnim(IEraseAnim[] anims)
        {
            foreach(var anim in anims)
            {
                AddAnim(anim);
            }
            return this;
        }
        
        /// <summary>
        /// Registering while nothing is queued fires the callback at once. This includes the case
        /// where the added animations were all null.
        /// </summary>
        public ZAnimationPlayer OnFinish(Action finish)
        {
            _onFinish = finish;
            // Because of this check, OnFinish should be called after the AddAnim calls; otherwise
            // the callback can fire before any animation is queued.
            if (!isRunning)
            {
                DoFinish();
            }
            return this;
        }

        void UpdateAnims()
        {
            if (_anims.Count<=0)
            {
                return;
            }
            List<int> endIndex = new List<int>();
            for (int i = 0; i < _anims.Count; ++i)
            {
                AnimInfo info = _animInfos[i];
                if (info.isRunning)
                {
                    // Only an animation already marked running can end, so it plays on one frame
                    // and ends on a later one. For example, startTime 1.0, delayTime 0.5 and
                    // animTime 2 give Play at elapsed time 1.5 or later and OnEnd at 3.5 or later.
                    if (_animInfos[i].startTime+_anims[i].delayTime+_anims[i].animTime<=_elpasedTime)
                    {
                        endIndex.Add(i);
                    }
                }
                else
                {
                    if (_animInfos[i].startTime+_anims[i].delayTime<=_elpasedTime)
                    {
                        _anims[i].Play();
                        // AnimInfo is a struct, so the list entry is copied, changed and written
                        // back; setting isRunning on the copy alone would leave the list
                        // unchanged.
                        var info2 = _animInfos[i];
                        info2.isRunning = true;
                        _animInfos[i] = info2;
                    } 
                }
            }
            // endIndex is filled in ascending order and walked backwards, so removing an entry
            // never shifts the indices that are still to be removed.
            for (int i = endIndex.Count-1; i >= 0; --i)
            {
                int index = endIndex[i];
                _anims[index].OnEnd();
                _anims.RemoveAt(index);
                _animInfos.RemoveAt(index);
            }
            if (!isRunning)
            {
                DoFinish();
            }
        }

        void DoFinish()
        {
            if (_onFinish!=null)
            {
                Action action = _onFinish;
                // The stored callback is cleared before it is invoked, so it can run only once,
                // and the callback itself may register a new one.
                _onFinish = null;
                action();
            }
        }
    }
}
