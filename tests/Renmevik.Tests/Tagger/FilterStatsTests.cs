/*
 * Checks that FilterStatsViewModel shows only the sectors its mask lets through, over a match read
 * back from the local store. FilterOverStoredMatch saves a match with three segments: a red still
 * whose cue in equals its cue out at 100, a red clip from 200 to 300, and a blue segment from 400
 * to 500 rated 5. It then loads that match through a new PresenterData by its local reference and
 * adds it to a new filter. Shown sorts the names of the filtered sectors, so the expectations do
 * not depend on order.
 */
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    /// <summary>
    /// The filter mask of the tagger's navigator over a stored match: sector kind, favourite and
    /// colour bits.
    /// </summary>
    [Collection("LocalStore")]
    public class FilterStatsTests : LocalStoreTestBase
    {
        static FilterStatsViewModel FilterOverStoredMatch()
        {
            var document = new Document { Id = 4, Name = "Match", MediaRootDir = "match4" };
            var scene = new Scene { Id = 1, ReferenceId = 1, Name = "rec", DeviceTracks = new DeviceTrackList() };
            document.AddScene(scene);
            document.Segments.Add(new Segment { Id = 2, ReferenceId = 2, Name = "still", CueIn = 100, CueOut = 100, Color = "Red", Scene = scene });
            document.Segments.Add(new Segment { Id = 3, ReferenceId = 3, Name = "clip", CueIn = 200, CueOut = 300, Color = "Red", Scene = scene });
            document.Segments.Add(new Segment { Id = 4, ReferenceId = 4, Name = "best", CueIn = 400, CueOut = 500, Color = "Blue", Scene = scene,
                Keywords = new KeywordList { new Keyword(new[] { "Rating", "5" }) } });
            // The match must be saved before the new presenter data looks it up by id.
            TxManager.Instance.SaveMatch(document, false);

            var context = new PresenterData("en-US", new string[0]);
            // The reference's last part, 4, is the id of the document saved above.
            var match = (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 4));
            var filter = new FilterStatsViewModel(null);
            filter.AddDocument(match);
            return filter;
        }

        static string[] Shown(FilterStatsViewModel filter) => filter.FilteredStats.FlatSectorMap.Keys.Select(s => s.Name).OrderBy(n => n).ToArray();

        /// <summary>
        /// Still shots with all colours keep only the still. Events keep the two clips, and adding
        /// favourites keeps only the rated one. All event types with the first colour bit keep the
        /// two red segments, and no filter keeps all three.
        /// </summary>
        [Theory]
        [InlineData(FilterMask.FilterByStillShots | FilterMask.ColorMask, new[] { "still" })]
        [InlineData(FilterMask.FilterByEvents | FilterMask.ColorMask, new[] { "best", "clip" })]
        [InlineData(FilterMask.FilterByEvents | FilterMask.ShowFavorites | FilterMask.ColorMask, new[] { "best" })]
        [InlineData(FilterMask.EventTypeMask | FilterMask.FilterByColor1, new[] { "clip", "still" })]
        [InlineData(FilterMask.NoFilter, new[] { "best", "clip", "still" })]
        public void TheMaskKeepsTheSectorsOfItsKindFavouriteAndColour(FilterMask mask, string[] shown)
        {
            FilterStatsViewModel filter = FilterOverStoredMatch();

            filter.SetFilterMask(mask);

            Assert.Equal(shown, Shown(filter));
        }
    }
}
