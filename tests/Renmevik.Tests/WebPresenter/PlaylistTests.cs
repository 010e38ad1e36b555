/*
 * Creates a channel, a public collection, a match with one scene of two segments, and a static
 * playlist through the back end's admin calls, then signs in. A static playlist object then fills
 * itself from the server once its presenter context is set. The test waits for the Grown or
 * GrowFailed event before it checks the sections. It also checks that the sections' segments hang
 * off the same global cache the context owns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebPresenter;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.WebPresenter
{
    /// <summary>
    /// A static playlist of the server grows into the web presenter: one section per item, in the
    /// playlist's order, each sector showing the cached segment of its match.
    /// </summary>
    [Collection("BackEnd")]
    public class PlaylistTests
    {
        /// <summary>
        /// Upper bound for every wait on a completion source, so a missing event fails the test
        /// instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// The fixture is shared through the BackEnd collection, so every account and id created
        /// here lives in the same back end as the other tests of that collection.
        /// </summary>
        private readonly BackEndFixture m_backEnd;

        public PlaylistTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public async Task AStaticPlaylistGrowsWithASectionPerItemInItsOrder()
        {
            long channel = await m_backEnd.CreateAccountAsync("web-playlist@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Highlights", IsPublic = true }, "collectionId");
            var scenes = new[]
            {
                new { MediaPath = "http://127.0.0.1/v/a.mp4", CueIn = 0L, CueOut = 900L, Segments = new[] { new { Name = "Goal", CueIn = 500L, CueOut = 600L }, new { Name = "Save", CueIn = 100L, CueOut = 200L } } },
            };
            long match = await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = "Semi", Date = new DateTime(2026, 4, 1), Scenes = scenes }, "matchId");
            TestSessionContext session = m_backEnd.CreateSession();
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = "web-playlist@example.org", Password = "pw" }.Login));
            var context = new WebPresenterContext(session.SessionManager);
            // The segment ids follow the match's and scene's in the store.
            long goal = match + 2, save = match + 3;
            // The items put Save before Goal, the reverse of their cue order. The third points at
            // id 999999, which the test never created. The expected result keeps the playlist's
            // order and still gives the unknown item a section.
            long playlistId = await m_backEnd.AdminAsync("playlists", new { ChannelId = channel, Name = "Best of", Items = new[] { new { SegmentId = save, Name = "1. Save" }, new { SegmentId = goal, Name = "2. Goal" }, new { SegmentId = 999999L, Name = "Gone" } } }, "playlistId");

            var playlist = new PIStaticPlaylist(new PlayListBasicInfo { Id = playlistId, Name = "Best of" }) { PresenterContext = context };
            // RunContinuationsAsynchronously keeps the awaiting test code from running inline
            // inside the playlist's event callback.
            var grown = new TaskCompletionSource<List<IPlaylistSection>>(TaskCreationOptions.RunContinuationsAsynchronously);
            playlist.Grown += (p, sections, position) => grown.TrySetResult(sections);
            playlist.GrowFailed += p => grown.TrySetException(new Exception("grow failed"));
            // No sections exist right after construction; they only appear once the growth started
            // by the context completes.
            Assert.Null(playlist.SectionList);
            await grown.Task.WaitAsync(Timeout);

            // Each section holds exactly one sector, named after its playlist item, in the
            // playlist's order.
            Assert.Equal(new[] { "1. Save", "2. Goal", "Gone" }, playlist.PlaylistSectionList.Select(s => s.PlaylistSectorList.Single().Name));
            // The item whose segment does not exist still gets a section, but it is marked not
            // playable.
            Assert.Equal(new[] { true, true, false }, playlist.PlaylistSectionList.Select(s => s.PlaylistSectorList.Single().IsPlayable));
            IPresenterItem goalSegment = playlist.PlaylistSectionList[1].PlaylistSectorList[0].PresenterItem;
            // The goal segment's parent chain must end at the very match object the context's
            // global cache holds under the channel, collection and match reference.
            Assert.Same(context.GlobalCacheManager.PresenterDataGlobalCache.FindPresenterItem(new DCPReference(channel, collection, match)), ((IPresenterItemSegment)goalSegment).ParentScene.ParentMatch);
            // SectorCount includes the unplayable sector, giving three.
            Assert.Equal(3, playlist.SectorCount);
        }
    }
}
