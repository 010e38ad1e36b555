using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    /// <summary>
    /// Importing a video: the part between the trimmer's cues is converted and the result becomes
    /// the scene of a new match.
    /// </summary>
    [Collection("LocalStore")]
    public class VideoImportTests : LocalStoreTestBase
    {
        static long S(double seconds) => TimeConversion.SecondsToReferenceTime(seconds);

        /// <summary>
        /// A converter that finishes as soon as it starts, a player keeping the play range it is
        /// given, media files of 8 s.
        /// </summary>
        static IVideoComponentFactory Factory(List<IConversionDocument> conversions)
        {
            long rangeIn = 0, rangeOut = S(60);
            var playRange = Fake.Of<ISectionPlayRange>(new Dictionary<string, Func<object[], object>>
            {
                ["SetPlayRange"] = a => { rangeIn = (long)a[1]; rangeOut = (long)a[2]; return null; },
                ["GetPlayRange"] = a => { a[1] = rangeIn; a[2] = rangeOut; return null; },
            });
            var player = Fake.Of<IVideoPlayerInterfaceProvider>(new Dictionary<string, Func<object[], object>>
            {
                ["get_SectionPlayRange"] = a => playRange,
            });
            MediaConverterStateChangedHandler stateChanged = null;
            IVideoConverter converter = null;
            converter = Fake.Of<IVideoConverter>(new Dictionary<string, Func<object[], object>>
            {
                ["add_StateChanged"] = a => { stateChanged += (MediaConverterStateChangedHandler)a[0]; return null; },
                ["Start"] = a =>
                {
                    var document = (IConversionDocument)a[0];
                    conversions.Add(document);
                    stateChanged(converter, document, MediaConverterState.Converting, MediaConverterState.Finished);
                    return null;
                },
            });
            var properties = Fake.Of<IMediaPropertiesRetriever>(new Dictionary<string, Func<object[], object>>
            {
                ["GetMediaProperties"] = a => new MediaProperties { Duration = S(8), Width = 1280, Height = 720 },
            });
            return Fake.Of<IVideoComponentFactory>(new Dictionary<string, Func<object[], object>>
            {
                ["CreateVideoDocumentPlayer"] = a => player,
                ["CreateVideoConverter"] = a => converter,
                ["CreateMediaPropertiesRetriever"] = a => properties,
            });
        }

        [Fact]
        public void ImportingConvertsTheTrimmedPartIntoTheSceneOfANewMatch()
        {
            var conversions = new List<IConversionDocument>();
            var context = new PresenterData("en-US", new string[0]);
            string asset = Path.Combine(m_libraryPath, "clip.mov");
            var importer = new VideoImporterViewModel(asset, -1, Factory(conversions), null, context, null);
            IPresenterItem imported = null;
            var finished = new ManualResetEventSlim();
            importer.Finished += (sender, item) => { imported = item; finished.Set(); };

            importer.CueIn = S(10);
            importer.CueOut = S(18.1);
            importer.Start();

            Assert.True(finished.Wait(5000));
            IConversionDocument conversion = Assert.Single(conversions);
            Assert.Equal(new Uri(asset), conversion.InputPath);
            Assert.Equal(S(10), conversion.CueIn);
            Assert.Equal(S(18), conversion.CueOut);
            var match = Assert.IsAssignableFrom<IPresenterItemMatch>(imported);
            Assert.Equal("clip", match.Name);
            IPresenterItemScene scene = Assert.Single(match.SceneList);
            Assert.Equal(S(8), scene.CueOut);
            Assert.Equal(conversion.OutputPath.LocalPath, new Uri(scene.MediaPath).LocalPath);
            bool mediaAreLocal;
            Assert.Single(TxManager.Instance.LoadMatch(match.Id, out mediaAreLocal).Scenes);
        }

        [Fact]
        public void AFileWhoseMediaCannotBeReadAddsNoScene()
        {
            var context = new PresenterData("en-US", new string[0]);
            IPresenterItemMatch match = context.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true);
            var unreadable = Fake.Of<IMediaPropertiesRetriever>(new Dictionary<string, Func<object[], object>>
            {
                ["GetMediaProperties"] = a => throw new MediaFailedException(MediaFailedErrorType.FileNotFound),
            });
            var factory = Fake.Of<IVideoComponentFactory>(new Dictionary<string, Func<object[], object>>
            {
                ["CreateMediaPropertiesRetriever"] = a => unreadable,
            });

            Assert.False(TaggerViewModelBase.StaticAddScene(match, Path.Combine(m_libraryPath, "broken.mp4"), factory));
            Assert.Empty(match.SceneList);
        }
    }
}
