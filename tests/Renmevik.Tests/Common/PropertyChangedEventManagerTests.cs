/*
 * Checks that the weak PropertyChangedEventManager delivers only the property a listener
 * registered for, plus all-properties notifications, and nothing after the listener is removed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Xunit;

namespace Renmevik.Tests.Common
{
    public class PropertyChangedEventManagerTests
    {
        class Listener : IWeakEventListener
        {
            public List<string> Received = new List<string>();
            /// <summary>
            /// Returning true tells the manager the event was handled. The assertion confirms the
            /// event came through PropertyChangedEventManager.
            /// </summary>
            public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                Assert.Equal(typeof(PropertyChangedEventManager), managerType);
                Received.Add(((System.ComponentModel.PropertyChangedEventArgs)e).PropertyName);
                return true;
            }
        }

        [Fact]
        public void DeliversOnlyTheListenedPropertyUntilRemoved()
        {
            CommonTestSettings source = new CommonTestSettings();
            Listener listener = new Listener();
            PropertyChangedEventManager.AddListener(source, listener, "Name");
            source.Name = "a";
            // "Version" is filtered out, but the empty name means all properties changed, so it
            // reaches a "Name" listener.
            source.Raise("Version");
            source.Raise("");
            PropertyChangedEventManager.RemoveListener(source, listener, "Name");
            // After RemoveListener, this change is not delivered, so the list ends with "Name" and
            // "".
            source.Name = "b";
            Assert.Equal(new[] { "Name", "" }, listener.Received);
        }
    }
}
