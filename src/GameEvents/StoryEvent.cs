/*
 * Declares the story events sent through FennoDorEventBase. Most carry no data. StoryNextStory
 * carries an option id. IsOpenDialogInStoryEnd carries a step number and a bool callback, so the
 * answer to its query comes back through the callback rather than on the event itself.
 */
using UnityEngine;

namespace GameEvents
{
    public class StoryNextStep : FennoDorEventBase<StoryNextStep>
    {
        
    }

    /// <summary>
    /// 切到新剧情
    /// </summary>
    public class StoryNextStory : FennoDorEventBase<StoryNextStory>
    {
        public int optId;
        /// <summary>
        /// Takes an instance from the base class's parameterless Create and sets its option id
        /// before returning it.
        /// </summary>
        public static StoryNextStory Create(int optId)
        {
            StoryNextStory param = Create();
            param.optId = optId;
            return param;
        }
    }

    

    /// <summary>
    /// 剧情跳过
    /// </summary>
    public class StorySkip : FennoDorEventBase<StorySkip>
    {
        
    }

    /// <summary>
    /// 强制结束统一剧情
    /// </summary>
    public class StoryForceFinishAll : FennoDorEventBase<StoryForceFinishAll>
    {
        
    }

    /// <summary>
    /// 直接跳到最后一步
    /// </summary>
    public class StoryJumpToLastStep : FennoDorEventBase<StoryJumpToLastStep>
    {
        
    }

    /// <summary>
    /// 关闭当前引导对话框
    /// </summary>
    public class StoryCloseCurrentDialog : FennoDorEventBase<StoryCloseCurrentDialog>
    {
        
    }

    /// <summary>
    /// 查询是否要开启对话框
    /// </summary>
    public class IsOpenDialogInStoryEnd : FennoDorEventBase<IsOpenDialogInStoryEnd>
    {
        public int currentStep;
        public System.Action<bool> callback;

        /// <summary>
        /// Takes an instance from the base Create and fills both fields. The bool answer for the
        /// given step goes back through callback, and there is no return value.
        /// </summary>
        public static IsOpenDialogInStoryEnd Create(int currentStep, System.Action<bool> callback)
        {
            IsOpenDialogInStoryEnd param = Create();
            param.currentStep = currentStep;
            param.callback = callback;
            return param;
        }
    }
}
