/*
 * Runs two tagging session clients, A and B, each through its own broker, against a shared
 * TaggingSessionServer collection fixture. InitializeAsync connects both brokers, has A create one
 * session and joins A and B to it with the same TestClock, so every test starts with both clients
 * subscribed. Most tests act through one client and watch the other client's events. The first
 * matching notification becomes a TaskCompletionSource result, which TaggingSessionServer.Wait
 * returns. The lifecycle tests pin down which calls fail and with which ErrorCode. DisposeAsync
 * leaves the session, closes it and disconnects both brokers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Component.TaggingSession;
using Xunit;

namespace Renmevik.Tests.TaggingSession
{
    /// <summary>
    /// Two clients joined through the real broker and client to the service on loopback.
    /// </summary>
    [Collection("TaggingSessionServer")]
    public class TaggingSessionTests : IAsyncLifetime
    {
        /// <summary>
        /// 10,000,000 ticks. Cue times, tolerances and clock offsets are all expressed in these
        /// ticks.
        /// </summary>
        private const long Second = TimeSpan.TicksPerSecond;
        private readonly TaggingSessionServer m_server;
        /// <summary>
        /// One clock serves both clients, so times read from it are comparable across A and B.
        /// </summary>
        private readonly TestClock m_clock = new();
        private TaggingSessionBroker m_brokerA, m_brokerB;
        private string m_sessionId;
        private ITaggingSessionClient m_a, m_b;

        public TaggingSessionTests(TaggingSessionServer server)
        {
            // The server comes from the TaggingSessionServer collection and is shared by its
            // tests. xUnit builds a new instance of this class for each test, so every test gets
            // new brokers and a new session.
            m_server = server;
        }

        public async Task InitializeAsync()
        {
            m_brokerA = await m_server.ConnectAsync();
            m_brokerB = await m_server.ConnectAsync();
            // A creates the session, and B reaches it only through the returned id.
            m_sessionId = await m_brokerA.CreateTaggingSessionAsync(new TaggingSessionInformation() { Title = "Match", Description = "Home - Away" });
            m_a = await TaggingSessionServer.JoinAsync(m_brokerA, m_sessionId, "A", m_clock);
            m_b = await TaggingSessionServer.JoinAsync(m_brokerB, m_sessionId, "B", m_clock);
        }

        public async Task DisposeAsync()
        {
            await m_a.LeaveSessionAsync();
            await m_b.LeaveSessionAsync();
            // Closed through A's broker, which created the session.
            await m_brokerA.CloseTaggingSessionAsync(m_sessionId);
            await m_brokerA.DisconnectAsync();
            await m_brokerB.DisconnectAsync();
        }

        private static async Task<ErrorCode> FailureOf(Func<Task> call)
        {
            // Fails the test if the call completes or throws any other exception type; otherwise
            // it hands back the code for the caller to compare.
            TaggingSessionException ex = await Assert.ThrowsAsync<TaggingSessionException>(call);
            return ex.ErrorCode;
        }

        [Fact]
        public async Task ClientsSeeTheSessionListAndEachOther()
        {
            var listed = new TaskCompletionSource<List<TaggingSessionInformation>>();
            m_brokerB.SessionListChanged += (sender, sessions) =>
            {
                // The list can change several times, so only a notification that already contains
                // the new session completes the task, and TrySetResult ignores any later ones.
                if (sessions.Any(s => s.Title == "Cup final"))
                    listed.TrySetResult(sessions.ToList());
            };
            var clients = new TaskCompletionSource<List<ISessionClient>>();
            m_a.SessionClientsChanged += (sender, list) =>
            {
                // Waits for the notification that carries B's activity, not for the first change A
                // happens to see.
                if (list.Any(c => c.Activity == ActivityReport.Recording))
                    clients.TrySetResult(list);
            };

            string otherId = await m_brokerA.CreateTaggingSessionAsync(new TaggingSessionInformation() { Title = "Cup final" });
            await m_b.ReportActivityAsync(ActivityReport.Recording);

            Assert.Contains(TaggingSessionServer.Wait(listed), s => s.Id == otherId && s.Title == "Cup final");
            List<ISessionClient> seen = TaggingSessionServer.Wait(clients);
            Assert.Equal(new[] { "A", "B" }, seen.Select(c => c.Name).OrderBy(n => n));
            Assert.Equal(ActivityReport.Recording, seen.Single(c => c.Name == "B").Activity);
            // Both clients joined in InitializeAsync are subscribed.
            Assert.All(seen, c => Assert.True(c.IsSubscribed));
            // Closed here so the extra session does not stay open after the test.
            await m_brokerA.CloseTaggingSessionAsync(otherId);
        }

        [Fact]
        public async Task TaggingEventsAreSharedWithTheOtherClient()
        {
            var added = new TaskCompletionSource<(string, EventDescription)>();
            var updated = new TaskCompletionSource<(string, EventDescription)>();
            var removed = new TaskCompletionSource<string>();
            m_b.TaggingEventAdded += (sender, id, description) => added.TrySetResult((id, description));
            m_b.TaggingEventUpdated += (sender, id, description) => updated.TrySetResult((id, description));
            m_b.TaggingEventRemoved += (sender, id) => removed.TrySetResult(id);
            long cueIn = m_clock.Time;
            // A single keyword entry made of the pair "Player" and "9".
            EventDescription goal = new() { Label = "Goal", Color = "Red", CueIn = cueIn, CueOut = cueIn + 2 * Second, Keywords = new() { new() { "Player", "9" } } };

            string id = await m_a.AddTaggingEventAsync(goal);
            (string addedId, EventDescription seen) = TaggingSessionServer.Wait(added);
            Assert.Equal(id, addedId);
            Assert.Equal("Goal", seen.Label);
            Assert.Equal("Red", seen.Color);
            Assert.Equal(new[] { "Player", "9" }, seen.Keywords.Single());
            // The cue in only has to land within a tenth of a second of the value sent, and the
            // length within 10 ticks of two seconds.
            Assert.InRange(seen.CueIn, cueIn - Second / 10, cueIn + Second / 10);
            Assert.InRange(seen.CueOut - seen.CueIn, 2 * Second - 10, 2 * Second + 10);

            goal.Label = "Own goal";
            // The same description object is sent again, with only its label changed.
            await m_a.UpdateTaggingEventAsync(id, goal);
            (string updatedId, EventDescription update) = TaggingSessionServer.Wait(updated);
            Assert.Equal(id, updatedId);
            Assert.Equal("Own goal", update.Label);
            Assert.Equal("Own goal", (await m_b.GetTaggingEventAsync(id)).Label);

            await m_a.RemoveTaggingEventAsync(id);
            Assert.Equal(id, TaggingSessionServer.Wait(removed));
            // A removed event is unknown to the service, so reading it gives InvalidArgument.
            Assert.Equal(ErrorCode.InvalidArgument, await FailureOf(() => m_b.GetTaggingEventAsync(id)));
        }

        [Fact]
        public async Task EventRulesRefuseUnknownEventsAndListByStartTime()
        {
            long now = m_clock.Time;
            // Early lies entirely before now − 10 s, starting 60 s and ending 50 s before now,
            // while Late starts at now.
            string early = await m_a.AddTaggingEventAsync(new EventDescription() { Label = "Early", CueIn = now - 60 * Second, CueOut = now - 50 * Second });
            string late = await m_a.AddTaggingEventAsync(new EventDescription() { Label = "Late", CueIn = now, CueOut = now + Second });

            // With a time given, only Late comes back; without one, both do.
            IDictionary<string, EventDescription> events = await m_b.GetTaggingEventsAsync(now - 10 * Second);
            Assert.Equal(new[] { late }, events.Keys);
            Assert.Equal(2, (await m_b.GetTaggingEventsAsync()).Count);
            // Updating an id the session never issued fails with InvalidArgument.
            Assert.Equal(ErrorCode.InvalidArgument, await FailureOf(() => m_b.UpdateTaggingEventAsync(Guid.NewGuid().ToString(), new EventDescription() { Label = "None" })));
        }

        [Fact]
        public async Task GamesPeriodsAndGameTimeAreSharedWithTheOtherClient()
        {
            var gameStarted = new TaskCompletionSource<(string, long)>();
            var gameEnded = new TaskCompletionSource<string>();
            var periodStarted = new TaskCompletionSource<IPeriodId>();
            var periodEnded = new TaskCompletionSource<IPeriodId>();
            var annotated = new TaskCompletionSource<IMetadata>();
            var gameTime = new TaskCompletionSource<(GameTimeState, GameTimePoint)>();
            m_b.GameInitiated += (sender, gameId, time) => gameStarted.TrySetResult((gameId, time));
            m_b.GameEnded += (sender, gameId, time) => gameEnded.TrySetResult(gameId);
            m_b.PeriodInitiated += (sender, periodId, time) => periodStarted.TrySetResult(periodId);
            m_b.PeriodEnded += (sender, periodId, time) => periodEnded.TrySetResult(periodId);
            m_b.GameAnnotated += (sender, gameId, metadata) => annotated.TrySetResult(metadata);
            m_b.GameTimeTransitioned += (sender, id, state, point) => gameTime.TrySetResult((state, point));
            long start = m_clock.Time;

            string gameId = await m_a.InitiateGameAsync(start);
            (string seenGame, long seenStart) = TaggingSessionServer.Wait(gameStarted);
            Assert.Equal(gameId, seenGame);
            Assert.InRange(seenStart, start - Second / 10, start + Second / 10);
            // B sees the game as running once A has initiated it.
            Assert.Equal(gameId, await m_b.GetRunningGameIdAsync());

            IPeriodId periodId = await m_a.InitiatePeriodAsync(start + Second);
            Assert.Equal(periodId.Id, TaggingSessionServer.Wait(periodStarted).Id);
            // A period started during a running game belongs to that game.
            Assert.Equal(gameId, periodId.ParentGameId);

            await m_a.AnnotateGameAsync(gameId, new Metadata() { ["Home"] = "Lions" });
            Assert.Equal("Lions", TaggingSessionServer.Wait(annotated)["Home"]);

            // A count-up game time that starts from 0 one second in.
            await m_a.StartGameTimeAsync(GameTimeType.CountUp, 1000, start + Second, 0);
            (GameTimeState state, GameTimePoint point) = TaggingSessionServer.Wait(gameTime);
            Assert.Equal(GameTimeState.Started, state);
            Assert.Equal(0, point.GameTime);

            // Ending the game at 3 s also ends the period that is still running, and B is told
            // about both.
            await m_a.EndGameAsync(start + 3 * Second);
            Assert.Equal(periodId.Id, TaggingSessionServer.Wait(periodEnded).Id);
            Assert.Equal(gameId, TaggingSessionServer.Wait(gameEnded));
            Assert.Null(await m_b.GetRunningGameIdAsync());
        }

        [Fact]
        public async Task GameAndPeriodLifeCycleRules()
        {
            long start = m_clock.Time;
            // With no game running, ending a game or starting a period is an invalid operation.
            Assert.Equal(ErrorCode.InvalidOperation, await FailureOf(() => m_a.EndGameAsync(start)));
            Assert.Equal(ErrorCode.InvalidOperation, await FailureOf(() => m_a.InitiatePeriodAsync(start)));

            string gameId = await m_a.InitiateGameAsync(start);
            // Games are shared by the whole session, so B cannot start a second game while A's
            // runs, yet B can start periods in it.
            Assert.Equal(ErrorCode.InvalidOperation, await FailureOf(() => m_b.InitiateGameAsync(start + Second)));
            // A period cannot start before its game.
            Assert.Equal(ErrorCode.InvalidArgument, await FailureOf(() => m_b.InitiatePeriodAsync(start - Second)));
            IPeriodId first = await m_b.InitiatePeriodAsync(start + Second);
            // Only one period runs at a time.
            Assert.Equal(ErrorCode.InvalidOperation, await FailureOf(() => m_a.InitiatePeriodAsync(start + 2 * Second)));
            await m_a.EndPeriodAsync(start + 5 * Second);
            // Starting at 4 s would overlap the first period, which ended at 5 s.
            Assert.Equal(ErrorCode.InvalidArgument, await FailureOf(() => m_a.InitiatePeriodAsync(start + 4 * Second)));
            IPeriodId second = await m_a.InitiatePeriodAsync(start + 6 * Second);

            // Ending the game ends its running period at the same time
            await m_a.EndGameAsync(start + 8 * Second);
            IGame game = await m_b.GetGameAsync(gameId);
            Assert.Equal(new[] { first.Id, second.Id }, game.Periods.Select(p => p.Id.Id));
            // The period that was still running ends together with the game.
            Assert.Equal(game.CueOut, game.Periods[1].CueOut);
            Assert.InRange(game.CueOut - game.CueIn, 8 * Second - 10, 8 * Second + 10);
            Assert.Equal(game.CueOut, (await m_b.GetPeriodAsync(second)).CueOut);

            // A new game cannot start at 7 s, inside the game that ended at 8 s, but it can start
            // at 9 s.
            Assert.Equal(ErrorCode.InvalidArgument, await FailureOf(() => m_a.InitiateGameAsync(start + 7 * Second)));
            Assert.NotNull(await m_a.InitiateGameAsync(start + 9 * Second));
        }

        [Fact]
        public async Task GameTimeLifeCycleRules()
        {
            long start = m_clock.Time;
            // Pausing when no game time has been started is an invalid operation.
            Assert.Equal(ErrorCode.InvalidOperation, await FailureOf(() => m_a.PauseGameTimeAsync(start, 0)));

            string id = await m_a.StartGameTimeAsync(GameTimeType.CountDown, 1000, start, 90000);
            // Only one game time may run at a time, and a game time that is running cannot be
            // resumed.
            Assert.Equal(ErrorCode.InvalidOperation, await FailureOf(() => m_a.StartGameTimeAsync(GameTimeType.CountDown, 1000, start, 0)));
            Assert.Equal(ErrorCode.InvalidOperation, await FailureOf(() => m_b.ResumeGameTimeAsync(start + Second)));
            // A count-down from 90000, paused 10 s later, is given 80000, which is 10 s less in
            // milliseconds.
            await m_b.PauseGameTimeAsync(start + 10 * Second, 80000);
            // Resuming at 5 s would come before the pause at 10 s.
            Assert.Equal(ErrorCode.InvalidArgument, await FailureOf(() => m_a.ResumeGameTimeAsync(start + 5 * Second)));
            await m_a.ResumeGameTimeAsync(start + 20 * Second);
            Assert.Equal(id, await m_b.GetCurrentGameTimeIdAsync());
            // Resumed at 20 s and run for 10 s, the count-down reaches 80000 − 10000 = 70000 when
            // it stops.
            await m_a.StopGameTimeAsync(start + 30 * Second, 70000);

            Assert.Null(await m_b.GetCurrentGameTimeIdAsync());
            IGameTime gameTime = await m_b.GetGameTimeAsync(id);
            Assert.Equal(GameTimeState.Stopped, gameTime.State);
            Assert.Equal(GameTimeType.CountDown, gameTime.Type);
            // There is one point each for start, pause, resume and stop, and the resume point
            // keeps the paused value of 80000.
            Assert.Equal(new long[] { 90000, 80000, 80000, 70000 }, gameTime.GameTimePoints.Select(p => p.GameTime));
        }

        [Fact]
        public async Task APausedGameTimeCorrectedByHalfASecondMovesByHalfASecond()
        {
            long start = m_clock.Time;
            string id = await m_a.StartGameTimeAsync(GameTimeType.CountUp, 1000, start, 0);
            await m_a.PauseGameTimeAsync(start + 10 * Second, 10000);

            // Half a second in ticks.
            await m_a.CorrectGameTimeAsync(Second / 2);

            IGameTime gameTime = await m_b.GetGameTimeAsync(id);
            // The paused point moves from 10000 to 10500, so half a second adds 500 and game time
            // is kept in milliseconds.
            Assert.Equal(10500, gameTime.GameTimePoints.Last().GameTime);
        }

        [Fact]
        public async Task LeavingRemovesTheClientFromTheSession()
        {
            var clients = new TaskCompletionSource<List<ISessionClient>>();
            m_a.SessionClientsChanged += (sender, list) =>
            {
                // Waits for the list that has dropped to a single client and ignores earlier
                // notifications.
                if (list.Count == 1)
                    clients.TrySetResult(list);
            };

            await m_b.LeaveSessionAsync();

            // Leaving disconnects B itself as well as removing it from A's list.
            Assert.Equal(ConnectionState.Disconnected, m_b.ConnectionState);
            Assert.Equal("A", TaggingSessionServer.Wait(clients).Single().Name);
            Assert.Equal("A", (await m_a.GetSessionClientsAsync()).Single().Name);
        }

        [Fact]
        public async Task ClosedOrUnknownSessionsCanNotBeJoined()
        {
            var closed = new TaskCompletionSource<bool>();
            m_b.SessionClosed += sender => closed.TrySetResult(true);

            await m_brokerA.CloseTaggingSessionAsync(m_sessionId);

            // B is told when A's broker closes the session B is in.
            Assert.True(TaggingSessionServer.Wait(closed));
            Assert.DoesNotContain(await m_brokerB.GetAvailableTaggingSessionsAsync(), s => s.Id == m_sessionId);
            // A closed session and a session that was never created both fail to join with
            // InvalidArgument.
            TaggingSessionException ex = await Assert.ThrowsAsync<TaggingSessionException>(() => m_brokerB.JoinSessionAsync(m_sessionId, "C"));
            Assert.Equal(ErrorCode.InvalidArgument, ex.ErrorCode);
            ex = await Assert.ThrowsAsync<TaggingSessionException>(() => m_brokerB.JoinSessionAsync(Guid.NewGuid().ToString(), "C"));
            Assert.Equal(ErrorCode.InvalidArgument, ex.ErrorCode);
        }
    }
}
