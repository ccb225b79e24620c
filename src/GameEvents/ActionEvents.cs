/*
 * Adds two event types, HasStoryRunning and Coin, whose static Create overloads take an instance
 * from the parameterless Create and attach one payload: a bool callback or a coin count.
 */
using UnityEngine;
using UserDataProps;
using System;

namespace GameEvents
{
    public class HasStoryRunning : FennoDorEventBase<HasStoryRunning>
    {
        public Action<bool> callback = null;

        public static HasStoryRunning Create(Action<bool> callback)
        {
            HasStoryRunning evt = HasStoryRunning.Create();
            evt.callback = callback;
            return evt;
        }
    }
}


namespace UserDataProps
{
    public class Coin : FennoDorEventBase<Coin>
    {
        public long count;

        /// <summary>
        /// The long count allows totals beyond the int range.
        /// </summary>
        public static Coin Create(long count)
        {
            Coin evt = Coin.Create ();
            evt.count = count;
            return evt;
        }
    }
}
