using System.IO;
using System.Linq;
using Renmevik.Application.EasyCapture;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The tagger's drawing tools through the host, over a stored video opened from the organizer.
    /// </summary>
    [Collection("BackEnd")]
    public class TaggerDrawingTests
    {
        readonly BackEndFixture m_backEnd;

        public TaggerDrawingTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public void ADrawingAddedInTheSectorEditorIsSavedInTheStoredMatchAndReopensInTheEditor()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch match = TaggerActivityTests.StoreVideoMatch(host);
                TaggerActivityTests.OpenFromOrganizer(host, match, typeof(TaggerActivity));
                var tagger = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel;
                Assert.True(host.WaitFor(() => tagger.VideoPlayerViewModel.IsReady, 10000), host.Execute("tree"));

                // The sector button saves a key position at the playhead and opens the sector editor on it.
                host.Execute("tap SectorEditorButton");
                Assert.Empty(host.Dialogs);
                Assert.Equal(TaggerMode.SectorEditor, tagger.TaggerMode);
                IPresenterItemSector keyPosition = tagger.VideoPlayerViewModel.SpecialSector;
                Assert.Equal("Key position 1", keyPosition.Name);

                // The smart arrow tool, then a stroke on the picture.
                int smartArrow = tagger.DrawingViewModel.DrawingTools.IndexOf(tagger.DrawingViewModel.SmartArrowDrawingTool);
                host.Execute("item playerDrawingTools " + smartArrow);
                Assert.Same(tagger.DrawingViewModel.SmartArrowDrawingTool, tagger.DrawingViewModel.CurrentDrawingTool);
                Assert.Equal("dragged on playerVideoContainer", host.Execute("drag playerVideoContainer 100 700 500 900"));
                Assert.Equal(1, keyPosition.GetViewDrawingDocument(0).ChildCount);

                // Back leaves the editor (the drawing is rendered to its image in the background), then closes the tagger.
                host.Execute("back");
                Assert.Equal(TaggerMode.Playback, tagger.TaggerMode);
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
                // The stored match keeps the key position with its drawing's image.
                Segment segment = null;
                Assert.True(host.WaitFor(() => (segment = TxManager.Instance.LoadMatch(match.Id, out bool mediaAreLocal).Segments.Single()).Drawing?.ImageUri != null, 5000));
                Assert.True(File.Exists(segment.Drawing.ImageUri.OriginalString));

                // The match read again from the store, as a new start of the app reads it: the key
                // position's edit button in the navigator opens the editor on its arrow.
                var cache = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache;
                host.Run(() => cache.RemovePresenterItem(match));
                match = (IPresenterItemMatch)cache.FindOrCreatePresenterItem(match.ContentReference);
                TaggerActivityTests.OpenFromOrganizer(host, match, typeof(TaggerActivity));
                tagger = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.TaggerViewModel;
                Assert.True(host.WaitFor(() => tagger.VideoPlayerViewModel.IsReady, 10000), host.Execute("tree"));
                host.Execute("item match_navigator_list_view 1");
                Assert.Equal("tapped match_navigator_segment_cell_bt_edit", host.Execute("tap match_navigator_segment_cell_bt_edit"));
                Assert.Empty(host.Dialogs);
                Assert.Equal(TaggerMode.SectorEditor, tagger.TaggerMode);
                Assert.IsAssignableFrom<Renmevik.Model.Drawing.ILine>(Assert.Single(tagger.VideoPlayerViewModel.SpecialSector.GetViewDrawingDocument(0).Children));
                host.Execute("back");
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
            });
        }
    }
}
