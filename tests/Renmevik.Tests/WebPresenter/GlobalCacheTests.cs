/*
 * Exercises the presenter data global cache with no session and a factory built from nulls. Match
 * summaries are merged into one cached item per id. Scenes and segments are linked to their cached
 * parents whichever of them arrives first. Each test builds its own cache, so no state carries
 * over between tests.
 */
using System;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebPresenter;
using Xunit;

namespace Renmevik.Tests.WebPresenter
{
    public class GlobalCacheTests
    {
        /// <summary>
        /// Every summary uses the same id, pool and collection (30, 1, 2), so repeated calls
        /// address the same cached match; only the name and the day of the modification date vary.
        /// </summary>
        private static MatchBasic Summary(string name, int day)
        {
            return new MatchBasic { Id = 30, ContentPoolId = 1, CollectionId = 2, Name = name, ModifiedDate = new DateTime(2026, 5, day) };
        }

        /// <summary>
        /// With day 2 the second summary's modification date is later than the first's (day 1), so
        /// the cached match takes the name Renamed; with day 1 the dates are equal and the name
        /// stays First. In both cases the very same instance comes back.
        /// </summary>
        [Theory]
        [InlineData(2, "Renamed")] // a newer summary refreshes the cached match
        [InlineData(1, "First")]   // one of the same date does not
        public void ACachedMatchIsKeptAndRefreshedOnlyByANewerSummary(int day, string expectedName)
        {
            var cache = new PresenterDataGlobalCache(null, new Renmevik.Model.WebPresenter.PresenterItemFactory(null, null, null));
            IPresenterItemMatch first = cache.UpdateOrCreatePresenterItemMatchList(new[] { Summary("First", 1) }).Single();

            IPresenterItemMatch again = cache.UpdateOrCreatePresenterItemMatchList(new[] { Summary("Renamed", day) }).Single();

            Assert.Same(first, again);
            Assert.Equal(expectedName, again.Name);
        }

        [Fact]
        public void ScenesAndSegmentsJoinTheirCachedParentsWhicheverComesFirst()
        {
            var cache = new PresenterDataGlobalCache(null, new Renmevik.Model.WebPresenter.PresenterItemFactory(null, null, null));
            // The segment arrives before its scene and match exist; its document id 30 and scene
            // id 40 name parents that are only created afterwards.
            IPresenterItemSegment segment = cache.UpdateOrCreatePresenterItemSegmentList(new[] { new SegmentBasic { Id = 50, DocumentId = 30, SceneId = 40, Name = "Goal" } }, 1, 2).Single();
            IPresenterItemMatch match = cache.UpdateOrCreatePresenterItemMatchList(new[] { Summary("Final", 1) }).Single();

            IPresenterItemScene scene = cache.UpdateOrCreatePresenterItemSceneList(new[] { new SceneBasic { Id = 40 } }, 1, 2, 30).Single();
            // Sending the segment again once its scene is cached is what links it; the first
            // segment object stays the cached one, as the assertions below show.
            cache.UpdateOrCreatePresenterItemSegmentList(new[] { new SegmentBasic { Id = 50, DocumentId = 30, SceneId = 40, Name = "Goal" } }, 1, 2);

            Assert.Same(match, scene.ParentMatch);
            Assert.Same(scene, segment.ParentScene);
            // The five-part reference reuses the ids from above (1, 2, 30, 40, 50), so the lookup
            // must resolve to the segment object cached first.
            Assert.Same(segment, cache.FindPresenterItem(new DCPReference(1, 2, 30, 40, 50)));
        }
    }
}
