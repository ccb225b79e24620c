/*
 * Checks that the event component delivers what one component sends to the listeners on another
 * component. The first test shows that a listener stops getting events once its GameObject is
 * destroyed and a frame has passed. The second test shows that a defined property is handed to a
 * listener the moment it starts listening, and handed again on each NotifyProperty. Both tests run
 * on the booted game shared through the "World" collection.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// An event of the tests' own, so the game's listeners and properties stay out of the way.
    public class TestValue : FennoDorEventBase<TestValue>
    {
        public int value;

        /// <summary>
        /// Takes a fresh event from the base class's own Create and stamps the number on it, so
        /// each send carries its own value.
        /// </summary>
        public static TestValue Create(int value)
        {
            TestValue evt = Create();
            evt.value = value;
            return evt;
        }
    }

    /// <summary>
    /// Joining "World" hands the tests the shared GameWorld and keeps them from running alongside
    /// the other world tests.
    /// </summary>
    [Collection("World")]
    public class EventBusTests
    {
        [Fact]
        public void ListenersGetWhatIsSentAndGoWithTheirObject()
        {
            GameObject listenerObject = new GameObject("listener");
            ZComponentBase listener = listenerObject.AddComponent<ZComponentBase>();
            ZComponentBase sender = new GameObject("sender").AddComponent<ZComponentBase>();
            List<int> levels = new List<int>();
            listener.GetEventComp().Listen<TestValue>(e => levels.Add(e.value));

            sender.GetEventComp().Send(TestValue.Create(3));
            Assert.Equal(new[] { 3 }, levels);

            Object.Destroy(listenerObject);
            // Destroy only takes effect at the end of a frame, so one step is needed before the
            // send of 4 can show that the listener is gone.
            PlayerLoopHost.Step();
            sender.GetEventComp().Send(TestValue.Create(4));
            Assert.Equal(new[] { 3 }, levels);
        }

        [Fact]
        public void DefinedPropertyReachesNewListenersAndIsNotifiedAgain()
        {
            int value = 7;
            GameObject ownerObject = new GameObject("owner");
            ZComponentBase owner = ownerObject.AddComponent<ZComponentBase>();
            // The lambda reads value each time it is called, so listeners see 7 first and 8 after
            // the change.
            owner.GetEventComp().DefineProperty<TestValue>(() => TestValue.Create(value));

            ZComponentBase listener = new GameObject("listener").AddComponent<ZComponentBase>();
            List<int> levels = new List<int>();
            listener.GetEventComp().Listen<TestValue>(e => levels.Add(e.value));
            Assert.Equal(new[] { 7 }, levels);

            value = 8;
            owner.GetEventComp().NotifyProperty<TestValue>();
            Assert.Equal(new[] { 7, 8 }, levels);

            Object.Destroy(ownerObject);
            // Both objects are taken away so the shared world keeps no leftovers.
            Object.Destroy(listener.gameObject);
            PlayerLoopHost.Step();
        }
    }
}
