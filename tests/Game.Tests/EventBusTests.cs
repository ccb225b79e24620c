using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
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
            listener.GetEventComp().Listen<UserDataProps.Level>(e => levels.Add(e.level));

            sender.GetEventComp().Send(UserDataProps.Level.Create(3));
            Assert.Equal(new[] { 3 }, levels);

            Object.Destroy(listenerObject);
            PlayerLoopHost.Step();
            sender.GetEventComp().Send(UserDataProps.Level.Create(4));
            Assert.Equal(new[] { 3 }, levels);
        }

        [Fact]
        public void DefinedPropertyReachesNewListenersAndIsNotifiedAgain()
        {
            int value = 7;
            GameObject ownerObject = new GameObject("owner");
            ZComponentBase owner = ownerObject.AddComponent<ZComponentBase>();
            owner.GetEventComp().DefineProperty<UserDataProps.Level>(() => UserDataProps.Level.Create(value));

            ZComponentBase listener = new GameObject("listener").AddComponent<ZComponentBase>();
            List<int> levels = new List<int>();
            listener.GetEventComp().Listen<UserDataProps.Level>(e => levels.Add(e.level));
            Assert.Equal(new[] { 7 }, levels);

            value = 8;
            owner.GetEventComp().NotifyProperty<UserDataProps.Level>();
            Assert.Equal(new[] { 7, 8 }, levels);

            Object.Destroy(ownerObject);
            Object.Destroy(listener.gameObject);
            PlayerLoopHost.Step();
        }
    }
}
