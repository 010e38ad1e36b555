using System;
using System.Reflection;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Component.MediaCore.Utilities;
using Renmevik.Library;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.MediaComponent;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Media;
using Xunit;

namespace Renmevik.Tests.MediaViewModel
{
    /// <summary>
    /// A local match played through the whole player: the view model, the document player, the
    /// composer and the generic core player over a drawing device; only the platform's video
    /// capabilities and its factory stand in.
    /// </summary>
    [Collection("LocalStore")]
    public class MatchPlayerViewModelTests : LocalStoreTestBase
    {
        public class PlatformProxy : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case "CreateCorePlayer":
                        var caps = DispatchProxy.Create<IPlatformVideoCapabilities, CaptureFakes.NoCapabilities>();
                        // The one device is passed as both drawing arguments of the core player.
                        var device = new AnimationDetectionDrawingDevice();
                        return new GenericCorePlayer(DispatchProxy.Create<ITimelineObjectFactory, TloFactoryProxy>(), device, device, caps);
                    default: throw new NotImplementedException(method.Name);
                }
            }
        }

        public class ViewProxy : DispatchProxy
        {
            public IViewBoxManager ViewBoxManager = new ViewBoxManager();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == "get_ViewBoxManager") return ViewBoxManager;
                // Event subscriptions are accepted and other getters return null, so the player
                // can attach to the view without a real one.
                if (method.Name.StartsWith("add_") || method.Name.StartsWith("remove_")) return null;
                if (method.Name.StartsWith("get_")) return null;
                throw new NotImplementedException(method.Name);
            }
        }

        public class TloFactoryProxy : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case "CreateVideoTimelineObject":
                        // The arguments are passed through in order: name, media descriptor and
                        // preview source.
                        return new GenericVideoTimelineObject((string)args[0], (IMediaDescriptor)args[1], (PreviewSource)args[2], DispatchProxy.Create<IPlatformVideoCapabilities, CaptureFakes.NoCapabilities>());
                    case "Dispose": return null;
                    default: throw new NotImplementedException(method.Name);
                }
            }
        }

        /// <summary>
        /// One device track holding one 25 fps 1280x720 media of the given duration; the reference
        /// id mirrors the id.
        /// </summary>
        static Scene NewScene(long id, string media, long duration)
        {
            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Renmevik.Library.Base.Media { LocalURL = media, VideoProperties = new MediaProperties { Duration = duration, Width = 1280, Height = 720, FrameRateNumerator = 25, FrameRateDenominator = 1 } }));
            return new Scene { Id = id, ReferenceId = (int)id, Name = "scene" + id, DeviceTracks = new DeviceTrackList { track } };
        }

        [Fact]
        public void TheMatchPlayerStepsThroughTheSectorsTheFilterAccepts()
        {
            var document = new Document { Id = 8, Name = "Cup final", MediaRootDir = "match8" };
            Scene first = NewScene(1, "first.mp4", 100000000);
            document.AddScene(first);
            document.Segments.Add(new Segment { Id = 11, ReferenceId = 11, Name = "goal", CueIn = 10000000, CueOut = 20000000, Scene = first });
            // The corner has CueIn equal to CueOut, so it has zero duration and sits at 30000000,
            // between goal and foul.
            document.Segments.Add(new Segment { Id = 12, ReferenceId = 12, Name = "corner", CueIn = 30000000, CueOut = 30000000, Scene = first });
            document.Segments.Add(new Segment { Id = 13, ReferenceId = 13, Name = "foul", CueIn = 50000000, CueOut = 60000000, Scene = first });
            TxManager.Instance.SaveMatch(document, false);
            var context = new PresenterData("en-US", new[] { "en-US" });
            // Reference id 8 matches the saved document's Id.
            var match = (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 8));

            // The player is driven from the UI thread, where its render loop runs too.
            ExtendedDispatcher.Dispatcher.Invoke(() =>
            {
                // The static platform factory is set before the view model builds its player.
                BasicVideoComponentFactory.PlatformBasicVideoComponentFactory = DispatchProxy.Create<IPlatformBasicVideoComponentFactory, PlatformProxy>();
                var player = new MatchPlayerViewModel(new BasicVideoComponentFactory(), DispatchProxy.Create<ICompositionView, ViewProxy>(), new PlaybackSettings(false, false, 0));
                player.Activate(true);
                player.OpenDocument(match);
                player.GotoSection(match.SceneList[0], PlayModeEnum.Normal);

                // From the scene start, the first sector is the goal at 10000000.
                player.GotoNextSector();
                Assert.Equal("goal", player.SpecialSector.Name);
                player.GotoNextSector();
                Assert.Equal("corner", player.SpecialSector.Name);
                player.GotoPrevSector();
                Assert.Equal("goal", player.SpecialSector.Name);
                // Through a clip filter over the player (as the tagger navigates clips) the event is passed over.
                ISectionNavigation navigation = player.VideoPlayerInterfaceProvider.SectionNavigation;
                // From the goal, the non-zero filter passes over the corner to the foul at
                // 50000000, while the zero-duration filter stops at the corner.
                Assert.Equal("foul", navigation.GetNextSector(false, new NonZeroDurationSectorNavigationFilter(player)).Name);
                Assert.Equal("corner", navigation.GetNextSector(false, new ZeroDurationSectorNavigationFilter(player)).Name);
                player.Dispose();
            });
        }
    }
}
