using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Renmevik.Component.TaggingSession;
using TaggingSessionService;
using Xunit;

namespace Renmevik.Tests.TaggingSession
{
    /// <summary>
    /// The tagging session service started in-process on a free 127.0.0.1 port, shared by the
    /// tests of the collection; each test works in a session of its own.
    /// </summary>
    public sealed class TaggingSessionServer : IAsyncLifetime
    {
        private WebApplication m_app;

        /// <summary> "127.0.0.1:port" </summary>
        public string EndPoint { get; private set; }

        public async Task InitializeAsync()
        {
            m_app = Renmevik.TaggingSessionHost.TaggingSessionHost.Create(0);
            m_app.Services.GetRequiredService<TaggingSessionServiceImp>().Logger = null;
            await m_app.StartAsync();
            EndPoint = new Uri(m_app.Urls.First()).Authority;
        }

        public async Task DisposeAsync()
        {
            await m_app.StopAsync();
            await m_app.DisposeAsync();
        }

        /// <summary> A broker connected to the service </summary>
        public async Task<TaggingSessionBroker> ConnectAsync()
        {
            TaggingSessionBroker broker = new() { Logger = null };
            await broker.ConnectAsync(EndPoint);
            return broker;
        }

        /// <summary> A client joined to the session, with a clock synchronized to the service </summary>
        public static async Task<ITaggingSessionClient> JoinAsync(TaggingSessionBroker broker, string sessionId, string name, TestClock clock)
        {
            ITaggingSessionClient client = await broker.JoinSessionAsync(sessionId, name);
            client.Clock = clock;
            for (int i = 0; i < 500 && !client.IsSynchronized; i++)
                await Task.Delay(10);
            Assert.True(client.IsSynchronized);
            return client;
        }

        /// <summary> Waits for what a notification handler gives </summary>
        public static T Wait<T>(TaskCompletionSource<T> received)
        {
            Assert.True(received.Task.Wait(TimeSpan.FromSeconds(10)), "notification not received");
            return received.Task.Result;
        }
    }

    [CollectionDefinition("TaggingSessionServer")]
    public class TaggingSessionServerCollection : ICollectionFixture<TaggingSessionServer>
    {
    }

    /// <summary>
    /// A local clock in ticks (10,000,000 a second), counted from its creation
    /// </summary>
    public sealed class TestClock : IClock
    {
        private readonly DateTime m_start = DateTime.UtcNow.AddSeconds(-1);

        public long Time => (DateTime.UtcNow - m_start).Ticks;

        public long Scale => TimeSpan.TicksPerSecond;
    }
}
