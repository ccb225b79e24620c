/*
 * Defines the tutorial events sent through the FennoDor event system, each derived from
 * FennoDorEventBase<T>. The types that carry data add a static Create overload. It gets an
 * instance from the inherited parameterless Create() and fills its fields, so a sender builds a
 * ready event in one call.
 */
using System;
using UnityEngine;
using TaldaVel;
using Object = UnityEngine.Object;

namespace GameEvents
{
    #region Tutorial / 引导
    public class FteForceFinishAll : FennoDorEventBase<FteForceFinishAll>
    {
    }
    public class IntroEnable : FennoDorEventBase<IntroEnable>
    {
        public ZIntroManager.Group group;
        public bool enable;

        /// <summary>
        /// Builds the event through the base factory, then copies the group and the enable flag
        /// onto it before returning it.
        /// </summary>
        public static IntroEnable Create(ZIntroManager.Group group, bool enable)
        {
            var r = IntroEnable.Create();
            r.group = group;
            r.enable = enable;
            return r;
        }
    }

    public class IntroPause : FennoDorEventBase<IntroPause>
    {
        public bool clear;

        public static IntroPause Create(bool clear)
        {
            var r = IntroPause.Create();
            r.clear = clear;
            return r;
        }
    }

    public class IntroResume : FennoDorEventBase<IntroResume>
    {
    }

    public class ScreenFadeState : FennoDorEventBase<ScreenFadeState>
    {
        public bool hasScreenFade;

        public static ScreenFadeState Create(bool hasScreenFade)
        {
            var r = ScreenFadeState.Create();
            r.hasScreenFade = hasScreenFade;
            return r;
        }
    }
    #endregion

}
