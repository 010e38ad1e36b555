using System.Linq;
using Renmevik.Application.EasyCapture;
using Renmevik.Common;
using Renmevik.Host;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// Events tagged in the tagger over a stored video and the match navigator that lists them,
    /// begun behind the licence gate at the organizer, which opens the tagger for the match.
    /// </summary>
    [Collection("BackEnd")]
    public class TaggerNavigatorTests
    {
        readonly BackEndFixture m_backEnd;

        public TaggerNavigatorTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>
        /// Taps the tagger's event button (the sector button: a key position at the playhead, the
        /// sector editor open on it), leaves the editor with back and waits for the segment's images.
        /// </summary>
        static void TagEvent(AppHost host, ITaggerViewModel tagger)
        {
            Assert.Equal("tapped SectorEditorButton", host.Execute("tap SectorEditorButton"));
            Assert.Empty(host.Dialogs);
            host.Execute("back");
            Assert.Equal(TaggerMode.Playback, tagger.TaggerMode);
            Assert.True(host.WaitFor(() => tagger.CanCloseDocument, 5000));
        }

        [Fact]
        public void TheTaggersEventButtonSavesASegmentAtThePlayhead()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch match = TaggerActivityTests.StoreVideoMatch(host);
                TaggerActivityTests.OpenFromOrganizer(host, match, typeof(TaggerActivity));
                var tagger = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel;
                Assert.True(host.WaitFor(() => tagger.VideoPlayerViewModel.IsReady, 10000), host.Execute("tree"));
                // The playhead dragged along the timeline, between two key frames (one a second).
                host.Execute("drag TimelineView 0 10 310 10");
                long playhead = tagger.VideoPlayerViewModel.VideoFieldPosition;
                Assert.True(playhead > TimeConversion.SecondsToReferenceTime(10) && playhead % TimeConversion.SecondsToReferenceTime(1) != 0, playhead.ToString());

                TagEvent(host, tagger);

                Segment segment = Assert.Single(TxManager.Instance.LoadMatch(match.Id, out bool mediaAreLocal).Segments);
                Assert.Equal(playhead, segment.CueIn);
                Assert.Equal(playhead, segment.CueOut);
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
            });
        }

        [Fact]
        public void ASegmentDeletedInTheNavigatorIsRemovedFromTheStoredMatch()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch match = TaggerActivityTests.StoreVideoMatch(host);
                TaggerActivityTests.OpenFromOrganizer(host, match, typeof(TaggerActivity));
                var tagger = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel;
                Assert.True(host.WaitFor(() => tagger.VideoPlayerViewModel.IsReady, 10000), host.Execute("tree"));
                // An event in the middle of the video, then one at its start: the match picked in the
                // navigator drops the key position selected and plays the match from its start.
                host.Execute("drag TimelineView 0 10 540 10");
                long middle = tagger.VideoPlayerViewModel.VideoFieldPosition;
                TagEvent(host, tagger);
                // The match row picked once the player is still at the new key position.
                Assert.True(host.WaitFor(() => !tagger.VideoPlayerViewModel.IsBusy, 10000));
                host.Execute("item match_navigator_list_view 0");
                Assert.True(host.WaitFor(() => tagger.VideoPlayerViewModel.SpecialSector == null && tagger.VideoPlayerViewModel.VideoFieldPosition < middle, 15000));
                TagEvent(host, tagger);
                Assert.Equal(2, TxManager.Instance.LoadMatch(match.Id, out bool mediaAreLocal).Segments.Count);
                Assert.Contains("\"Event 2 of 2\"", host.Execute("tree"));

                // The navigator lists the match, then its segments; the second event's row picked shows its delete button.
                var rows = host.Execute("tree").Split('\n').Where(l => l.Contains("#NameLabel \"")).ToList();
                host.Execute("item match_navigator_list_view " + rows.FindIndex(l => l.Contains("\"Key position 2\"")));
                Assert.Equal("tapped match_navigator_segment_cell_bt_delete", host.Execute("tap match_navigator_segment_cell_bt_delete"));
                Assert.True(host.WaitFor(() => host.Dialogs.Count > 0, 5000), host.Execute("tree"));
                Assert.Contains("\"Are you sure you want to delete this segment?\"", host.Execute("tree"));
                host.Execute("tap positive");

                Assert.True(host.WaitFor(() => TxManager.Instance.LoadMatch(match.Id, out mediaAreLocal).Segments.Count == 1, 5000), host.Execute("tree"));
                Segment kept = Assert.Single(TxManager.Instance.LoadMatch(match.Id, out mediaAreLocal).Segments);
                Assert.Equal(("Key position 1", middle), (kept.Name, kept.CueIn));
                Assert.Contains("\"Event 1 of 1\"", host.Execute("tree"));
                // Back closes the tagger; the stored match keeps the one segment.
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
                Assert.Single(TxManager.Instance.LoadMatch(match.Id, out mediaAreLocal).Segments);
            });
        }
    }
}
