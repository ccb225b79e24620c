/*
 * Declares an empty event class that passes itself as FennoDorEventBase's type argument.
 */
using UnityEngine;

namespace IntroEvents
{
    public class Intro0_WelcomeFinished : FennoDorEventBase<Intro0_WelcomeFinished>{}
    
}
