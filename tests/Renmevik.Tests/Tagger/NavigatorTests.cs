/*
 * Covers the navigator's view of a match stored through the local store and reopened through a
 * fresh presenter cache. The helper saves two scenes and three segments with known ids, cue points
 * and colours, so each test can predict the flattened item list. The tests drive selection by
 * sector id and by section, apply a filter mask, add a segment and delete one while watching the
 * navigator's events and sector counts. A last test uses a faked smart playlist to check when the
 * navigator asks its owner to grow the document.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    /// <summary>
    /// The tagger's match navigator over a stored match of two scenes: its list, selection,
    /// filtering and the segments added to and removed from the match.
    /// </summary>
    [Collection("LocalStore")]
    public class NavigatorTests : LocalStoreTestBase
    {
        /// <summary>
        /// A stored match: scene "first" with the still "a" and the clip "b", scene "second" with the
        /// clip "c"; its items carry their view models.
        /// </summary>
        internal static IPresenterItemMatch OpenStoredMatch(long matchId)
        {
            // The ids matter later: SelectSector picks segments by these ids. Segment a is zero
            // length (cue in and out both 100), which is the still; a and c are Red and b is Blue.
            var document = new Document { Id = matchId, Name = "Match", MediaRootDir = "match" + matchId };
            var first = new Scene { Id = 1, ReferenceId = 1, Name = "first", DeviceTracks = new DeviceTrackList() };
            var second = new Scene { Id = 2, ReferenceId = 2, Name = "second", DeviceTracks = new DeviceTrackList() };
            document.AddScene(first);
            document.AddScene(second);
            document.Segments.Add(new Segment { Id = 3, ReferenceId = 3, Name = "a", CueIn = 100, CueOut = 100, Color = "Red", Scene = first });
            document.Segments.Add(new Segment { Id = 4, ReferenceId = 4, Name = "b", CueIn = 200, CueOut = 300, Color = "Blue", Scene = first });
            document.Segments.Add(new Segment { Id = 5, ReferenceId = 5, Name = "c", CueIn = 400, CueOut = 500, Color = "Red", Scene = second });
            TxManager.Instance.SaveMatch(document, false);

            var context = new PresenterData("en-US", new string[0]);
            // The extension factory is set before the match is looked up, so each item it creates
            // carries a view model in Extension, the object IsSelected casts.
            context.GlobalCacheManager.PresenterItemFactory.PresenterItemExtensionFactory = new PresenterItemViewModelFactory();
            // The match is fetched from the store by its local reference, not taken from the
            // document object above.
            return (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, matchId));
        }

        static string[] Names(IEnumerable<IPresenterItem> items) => items.Select(i => i.Name).ToArray();

        static bool IsSelected(IPresenterItem item) => ((IPresenterItemViewModel)item.Extension).IsSelected;

        [Fact]
        public void TheNavigatorListsTheMatchAndSelectsItsItemsAsThePlayerMoves()
        {
            IPresenterItemMatch match = OpenStoredMatch(21);
            var navigator = new PresenterItemNavigatorViewModel { PresenterItemDocument = match };
            var contexts = new List<IPresenterItem>();
            navigator.PresenterItemContextChanged += (sender, e) => contexts.Add(e.PresentertItemContext);

            // The list is flattened with the match first and each scene followed by its segments
            // in stored order.
            Assert.Equal(new[] { "Match", "first", "a", "b", "second", "c" }, Names(navigator.PresenterItemList));
            Assert.True(navigator.HasEvents && navigator.HasStillshots && navigator.IsMultiSection);

            // Sector id 4 is b, which sits at index 3 in the list above (Match 0, first 1, a 2, b
            // 3).
            navigator.SelectSector(4);
            Assert.Equal("b", navigator.SelectedPresenterItem.Name);
            Assert.Equal(3, navigator.SelectedPresenterItemIndex);
            Assert.True(navigator.IsSelectedSector(4));
            // The item before b in the list is a, so the cue in returned is 100.
            Assert.Equal(100, navigator.GetPreviousItemCueInInList(navigator.SelectedPresenterItem));

            navigator.ClearPresenterItemSelection();
            navigator.UpdateSectionContext(match.SectionList[1]);
            Assert.Equal("second", navigator.SelectedPresenterItem.Name);
            Assert.True(IsSelected(match.SectionList[1]));
            Assert.False(IsSelected(match.SectionList[0].SectorList[1]));
            // The context events record b from the selection, null from clearing it, and then
            // second from the section update.
            Assert.Equal(new[] { "b", null, "second" }, contexts.Select(c => c == null ? null : c.Name));
        }

        [Fact]
        public void AFilterNarrowsTheShownListToTheSectorsThatPass()
        {
            var navigator = new PresenterItemNavigatorViewModel { PresenterItemDocument = OpenStoredMatch(22) };

            // With this mask the shown list keeps a and c, the two Red segments, and drops the
            // Blue b; both scenes and the match stay in the list.
            navigator.FilterStatsAndSearchViewModel.SetFilterMask(FilterMask.EventTypeMask | FilterMask.FilterByColor1);

            Assert.Equal(new[] { "Match", "first", "a", "second", "c" }, Names(navigator.FilteredPresenterItemList));
            // Filtering changes only FilteredPresenterItemList; the full list still holds all six
            // items.
            Assert.Equal(6, navigator.PresenterItemList.Count);
        }

        /// <summary>
        /// A segment from the shared session (isRemote true) is not selected, even with
        /// AutoSelectNewSector on; a local one is.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void ANewSegmentIsListedOnceAndSelectedUnlessItCameFromTheSharedSession(bool isRemote, bool selected)
        {
            IPresenterItemMatch match = OpenStoredMatch(23);
            var navigator = new PresenterItemNavigatorViewModel { PresenterItemDocument = match, AutoSelectNewSector = true };
            var added = new List<IPresenterItemSector>();
            navigator.SectorAdded += (sender, e) => added.Add(e.Sector);
            // The new segment d is zero length at 450 in scene second, so it belongs after c.
            IPresenterItemSegment segment = match.PresenterContext.GlobalCacheManager.PresenterItemFactory.CreateSegment(match.SceneList[1], 450, 450, "d");

            // The same segment is passed twice; the assertions expect one SectorAdded event and a
            // single d in the list.
            navigator.AddOrUpdatePresenterItem(segment, isRemote);
            navigator.AddOrUpdatePresenterItem(segment, isRemote);

            Assert.Same(segment, Assert.Single(added));
            Assert.Equal(new[] { "Match", "first", "a", "b", "second", "c", "d" }, Names(navigator.PresenterItemList));
            Assert.Equal(selected, navigator.SelectedPresenterItem == segment);
            // The count of 4 covers a, b, c and d.
            Assert.Equal(4, navigator.FilterStatsViewModel.SectorCount);
        }

        [Fact]
        public void ARemovedSelectedSegmentLeavesTheListAndItsSceneBecomesTheContext()
        {
            IPresenterItemMatch match = OpenStoredMatch(24);
            var navigator = new PresenterItemNavigatorViewModel { PresenterItemDocument = match };
            var deleted = new List<IPresenterItemSector>();
            navigator.SectorDeleted += (sender, e) => deleted.Add(e.Sector);
            navigator.CurrentSectionIndex = 0;
            // Selects a (id 3) in the first section, so that removing it hits the selected item.
            navigator.SelectSector(3);
            IPresenterItemSegment segment = match.SceneList[0].SegmentList[0];

            // The segment is removed through the scene model, not the navigator; the navigator has
            // to learn of it from the model.
            match.SceneList[0].RemoveSegment(segment);

            Assert.Same(segment, Assert.Single(deleted));
            Assert.Equal(new[] { "Match", "first", "b", "second", "c" }, Names(navigator.PresenterItemList));
            // With its selected segment gone, the selection falls back to the segment's scene,
            // first.
            Assert.Equal("first", navigator.SelectedPresenterItem.Name);
            // Only b and c remain as sectors.
            Assert.Equal(2, navigator.FilterStatsViewModel.SectorCount);
        }

        [Fact]
        public void GrowingIsAskedOfTheOwnerForAGrowablePlaylistWhileNotBusy()
        {
            // The playlist has no sections, and CanGrow answers true only for the End position.
            var playlist = Fake.Of<ISmartPlaylist>(new Dictionary<string, Func<object[], object>>
            {
                ["get_SectionList"] = a => new ReadOnlyObservableCollection<IPresenterItemSection>(new ObservableCollection<IPresenterItemSection>()),
                ["CanGrow"] = a => (PlaylistGrowPosition)a[0] == PlaylistGrowPosition.End,
            });
            var navigator = new PresenterItemNavigatorViewModel { PresenterItemDocument = playlist, ShowSectorsOnly = true };
            var requests = new List<PlaylistGrowPosition>();
            navigator.GrowDocumentRequested += position => requests.Add(position);

            // Start is refused because the playlist cannot grow there, and no request is raised.
            Assert.False(navigator.TryGrowDocument(PlaylistGrowPosition.Start));
            Assert.True(navigator.TryGrowDocument(PlaylistGrowPosition.End));
            navigator.IsBusy = true;
            // While busy, even a growable position is refused, so requests holds only the End from
            // the accepted call above.
            Assert.False(navigator.TryGrowDocument(PlaylistGrowPosition.End));
            Assert.Equal(new[] { PlaylistGrowPosition.End }, requests);
        }
    }
}
