/*
 * An event that carries one text string; the static Create overload gets an instance from the base
 * class Create and sets its text.
 */
using UnityEngine;

namespace GameEvents
{
    public class PromptShowTip : FennoDorEventBase<PromptShowTip>
    {
        public string text;

        public static PromptShowTip Create(string text)
        {
            PromptShowTip gameEvent = Create();
            gameEvent.text = text;
            return gameEvent;
        }
    }
}
