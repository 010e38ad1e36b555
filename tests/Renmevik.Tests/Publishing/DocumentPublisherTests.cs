/*
 * End-to-end tests of the publishing scheduler against the back-end fixture. Each test creates an
 * account and channel, signs in, gives the channel a subscription and quota, and adds a
 * collection. It then initializes a scheduler with a local context rooted in a temporary folder
 * and a remote context using the signed-in session. Results arrive through scheduler events
 * captured in TaskCompletionSources with asynchronous continuations. The constructor sets the
 * process-wide server URL and video codec factory that every test relies on.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Library.Synchronization;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using LibraryDataRetrieverFactory = Renmevik.Model.WebPresenter.LibraryDataRetrieverFactory;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.Publishing.MediaConversionService;
using Renmevik.Tests.Session;
using Renmevik.Tests.Synchronization;
using Renmevik.Tests.Tagger;
using Renmevik.ViewModel.Publisher;
using Xunit;

namespace Renmevik.Tests.Publishing
{
    /// <summary>
    /// Local documents published through the publisher scheduler into a collection of the
    /// back-end stand-in.
    /// </summary>
    [Collection("BackEnd")]
    public sealed class DocumentPublisherTests : IDisposable
    {
        private readonly BackEndFixture m_backEnd;
        /// <summary>
        /// Each test instance gets its own temporary root, which Dispose deletes recursively.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "renmevik-publish-" + Guid.NewGuid().ToString("N"));

        public DocumentPublisherTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
            WebServiceClientMobileAdapter.ServerBaseUrl = backEnd.Server.BaseUrl;
            MediaConversionManager.Instance.VideoComponentFactory = new TestCodec();
            // The folder matches NewDocument's MediaRootDir. The video is written into it only by
            // the tests that need it.
            Directory.CreateDirectory(Path.Combine(m_root, "match1"));
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        /// <summary>
        /// Both fields are set by SchedulerAsync. The wizard and importer tests reuse the signed-in
        /// session.
        /// </summary>
        private TestSessionContext m_session;
        private PresenterData m_local;

        /// <summary>
        /// The order is required: the account must exist before the sign-in, and its channel id is
        /// needed for the admin call and the collection. The channel gets a 30-day subscription and
        /// 90 of 100 MB used, leaving 10 MB.
        /// </summary>
        private async Task<(DocumentPublisherScheduler, long, long)> SchedulerAsync(string userName)
        {
            long channelId = await m_backEnd.CreateAccountAsync(userName, "secret-1");
            m_session = await SignedInSession.CreateAsync(m_backEnd, userName, false);
            await m_backEnd.AdminAsync("channels", new { ChannelId = channelId, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100, CurrentQuotaInMB = 90 }, "channelId");
            long collectionId = m_backEnd.Server.Content.AddCollection(new BackEndServer.Collection { ChannelId = channelId, Name = "Highlights" }).Id;
            m_local = new PresenterData("en-US", new string[0]) { LibrarySession = new LocalLibrarySession() };
            ((MediaManager)m_local.MediaManager).MediaRootDirBasePath = m_root;
            var remote = new PresenterData("en-US", new string[0]) { SessionManager = m_session.SessionManager };
            var scheduler = new DocumentPublisherScheduler();
            scheduler.Initialize(m_local, remote, ApplicationLifeCycle.Instance);
            return (scheduler, channelId, collectionId);
        }

        /// <summary>A document whose video is its scene's view, as the organizer's imports make it.</summary>
        private static Document NewDocument()
        {
            // LocalURL is relative to the media root. The tests write the file at
            // m_root/match1/clip.mov, the base path given to the local MediaManager.
            var document = new Document { Uuid = Guid.NewGuid(), Name = "Final", MediaRootDir = "match1", OveralMediaSizeInBytes = 1000 };
            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Media { LocalURL = "match1/clip.mov", VideoProperties = new MediaProperties { Width = 1280, Height = 720 } }));
            document.AddScene(new Scene { Id = 1, DeviceTracks = new DeviceTrackList { track } });
            return document;
        }

        /// <summary>
        /// Returns the first media of the first track of the first scene, where NewDocument puts
        /// the video.
        /// </summary>
        private static Media Video(Document document)
        {
            return document.Scenes[0].DeviceTracks[0].MediaList[0].Media;
        }

        [Fact]
        public async Task APublishedDocumentIsANewDocumentOfTheCollectionWithItsKeywords()
        {
            var (scheduler, channelId, collectionId) = await SchedulerAsync("publisher@example.org");
            File.WriteAllBytes(Path.Combine(m_root, "match1", "clip.mov"), new byte[1000]);
            Document document = NewDocument();
            var published = new TaskCompletionSource<IDocumentPublisher>(TaskCreationOptions.RunContinuationsAsynchronously);
            scheduler.PublishingJobCompleted += job => published.TrySetResult(job);

            scheduler.SchedulePublishingFor(document, collectionId, channelId, new KeywordList { new Keyword(new[] { "Team", "Blue" }) });

            IDocumentPublisher publisher = await published.Task.WaitAsync(TimeSpan.FromSeconds(30));
            // The document id is parsed out of the returned URL. The next assertion then checks
            // that the whole URL is built from channel, collection and document.
            long documentId = new DCPReference(publisher.RemoteDocumentURL).MatchId;
            Assert.Equal(new DCPReference(channelId, collectionId, documentId).ToString(), publisher.RemoteDocumentURL);
            Assert.Equal("Final", m_backEnd.Server.Content.FindMatch(documentId).Name);
            Assert.Equal(collectionId, m_backEnd.Server.Content.FindMatch(documentId).CollectionId);
            // Each keyword is stored under Keywords as a Kw element, with one C child per
            // component.
            XElement keyword = XElement.Parse(m_backEnd.Server.Synch.FindDocument(documentId).SerializedDocument).Element("Keywords").Element("Kw");
            Assert.Equal(new[] { "Team", "Blue" }, keyword.Elements("C").Select(c => c.Value));
            // The video went up converted (the test codec halves it); the source is left as it was.
            Assert.Equal(500, m_backEnd.Server.MediaFiles.Single(f => f.Key.StartsWith(collectionId + "/")).Value.Length);
            Assert.Equal("match1/clip.mov", Video(document).LocalURL);
            // The local document keeps RemoteDBId -1: publishing creates a new remote document
            // rather than linking this one.
            Assert.Equal(-1L, document.RemoteDBId);
            // Once the scheduler is idle, completed jobs have been removed from its list.
            Assert.True(await BackEndFixture.WaitForAsync(() => scheduler.State == SchedulerState.Idle));
            Assert.Empty(scheduler.PublishingJobs);
        }

        [Fact]
        public async Task AFailedPublishingStaysListedWithItsErrorUntilRescheduledToCompletion()
        {
            var (scheduler, channelId, collectionId) = await SchedulerAsync("retry@example.org");
            var failed = new TaskCompletionSource<Exception>(TaskCreationOptions.RunContinuationsAsynchronously);
            var completed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            scheduler.PublishingJobFailed += (job, ex) => failed.TrySetResult(ex);
            scheduler.PublishingJobCompleted += job => completed.TrySetResult(true);

            // The video file is not there yet: its conversion fails the job.
            scheduler.SchedulePublishingFor(NewDocument(), collectionId, channelId, null);

            Assert.NotNull(await failed.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            // A failed job is not dropped. It stays as the single listed item, holding the error
            // and putting the scheduler in the Error state.
            PublishingJobItem item = Assert.Single(scheduler.PublishingJobs);
            Assert.NotNull(item.Error);
            Assert.Equal(SchedulerState.Error, scheduler.State);

            File.WriteAllBytes(Path.Combine(m_root, "match1", "clip.mov"), new byte[1000]);
            // Rescheduling reuses the same item, now that the video exists.
            scheduler.Reschedule(item);

            Assert.True(await completed.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            // A successful run clears the error that the earlier failure recorded.
            Assert.Null(item.Error);
            Assert.True(await BackEndFixture.WaitForAsync(() => scheduler.State == SchedulerState.Idle));
            Assert.Empty(scheduler.PublishingJobs);
        }

        [Fact]
        public async Task ThePublisherWizardPublishesItsMatchesWithTheChannelsMatchKeywords()
        {
            var (scheduler, channelId, collectionId) = await SchedulerAsync("wizard@example.org");
            // The channel's match template has a Team category defaulting to Home. The wizard is
            // expected to apply that default.
            await m_backEnd.AdminAsync("keywordtemplates", new
            {
                ChannelId = channelId,
                Templates = new { Match = new[] { new { CategoryKeyword = "Team", DefaultValue = "Home", ValueList = new[] { "Home", "Away" } } } },
            }, "channelId");
            m_session.LibraryDataRetrieverFactory = new LibraryDataRetrieverFactory();
            TxManager.Instance.LibraryPath = m_root;
            TxManager.Instance.MediaBasePath = m_root;
            // A temporary match is used, so its media root folder and video are created by hand
            // under m_root.
            var match = (PIMatch)m_local.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(false);
            match.Name = "Cup final";
            Directory.CreateDirectory(Path.Combine(m_root, match.Match.MediaRootDir));
            File.WriteAllBytes(Path.Combine(m_root, match.Match.MediaRootDir, "clip.mov"), new byte[1000]);
            // The media path joins the match's MediaRootDir with the file name, the same place the
            // bytes were written.
            match.Match.Medias.Add(new Media { LocalURL = Path.Combine(match.Match.MediaRootDir, "clip.mov"), VideoProperties = new MediaProperties { Width = 1280, Height = 720 } });
            var published = new TaskCompletionSource<IDocumentPublisher>(TaskCreationOptions.RunContinuationsAsynchronously);
            scheduler.PublishingJobCompleted += job => published.TrySetResult(job);
            var wizard = new PublisherWizardViewModel(scheduler) { MatchesToPublish = new IPresenterItemMatch[] { match } };
            wizard.InitPresenterContext(m_session);

            wizard.UploadDestinationViewModel.ChannelId = channelId;
            wizard.UploadDestinationViewModel.CollectionId = collectionId;
            // Choosing the destination triggers an asynchronous keyword load. The test waits for
            // it before checking CanPublish.
            Assert.True(await BackEndFixture.WaitForAsync(() => (wizard.TemplatedKeywordsViewModel.Keywords?.Count ?? 0) > 0));
            Assert.True(wizard.CanPublish);
            wizard.Publish();

            long documentId = new DCPReference((await published.Task.WaitAsync(TimeSpan.FromSeconds(30))).RemoteDocumentURL).MatchId;
            XElement document = XElement.Parse(m_backEnd.Server.Synch.FindDocument(documentId).SerializedDocument);
            Assert.Equal("Cup final", (string)document.Attribute("Name"));
            // No value was chosen, so the published keyword carries the template's default.
            Assert.Equal(new[] { "Team", "Home" }, document.Element("Keywords").Element("Kw").Elements("C").Select(c => c.Value));
        }

        [Fact]
        public async Task APublishedDocumentImportsOnAnotherDeviceAsANewLocalMatchWithItsVideo()
        {
            var (scheduler, channelId, collectionId) = await SchedulerAsync("importer@example.org");
            File.WriteAllBytes(Path.Combine(m_root, "match1", "clip.mov"), new byte[1000]);
            var published = new TaskCompletionSource<IDocumentPublisher>(TaskCreationOptions.RunContinuationsAsynchronously);
            scheduler.PublishingJobCompleted += job => published.TrySetResult(job);
            scheduler.SchedulePublishingFor(NewDocument(), collectionId, channelId, null);
            var source = new DCPReference((await published.Task.WaitAsync(TimeSpan.FromSeconds(30))).RemoteDocumentURL);

            // The second device gets its own library and media paths, so the import cannot reuse
            // the first device's files.
            string device = Path.Combine(m_root, "device2");
            TxManager.Instance.LibraryPath = device;
            TxManager.Instance.MediaBasePath = device;
            var local = new PresenterData("en-US", new string[0]) { LibrarySession = new LocalLibrarySession() };
            ((MediaManager)local.MediaManager).MediaRootDirBasePath = device;
            // DownloadMedia makes the importer fetch the converted video as well as the document.
            var importer = new DocumentImporterViewModel(local, m_session) { DownloadMedia = true };
            importer.Import(source);

            Assert.True(await BackEndFixture.WaitForAsync(() => importer.ImportedMatch != null, 30000));
            bool mediaAreLocal;
            Document imported = TxManager.Instance.LoadMatch(importer.ImportedMatch.Id, out mediaAreLocal);
            Assert.Equal("Final", imported.Name);
            Assert.Equal(-1L, imported.RemoteDBId);
            Assert.True(mediaAreLocal);
            // The 500-byte file is the converted upload, found under the imported match's media
            // root by the file name of its PreviewPDURL.
            Assert.Equal(500, new FileInfo(Path.Combine(device, imported.MediaRootDir, Path.GetFileName(Video(imported).PreviewPDURL))).Length);
        }

        [Fact]
        public async Task ClearingTheSchedulerCancelsARunningPublishingAndItsConversion()
        {
            var (scheduler, channelId, collectionId) = await SchedulerAsync("cancel@example.org");
            File.WriteAllBytes(Path.Combine(m_root, "match1", "clip.mov"), new byte[1000]);
            // A video converter that starts and never ends.
            var started = new ManualResetEventSlim();
            // Fake.Of builds the interface from member names. "get_State" is the State property
            // getter, always reporting Running, so the conversion never ends.
            var endless = Fake.Of<IVideoConverter>(new Dictionary<string, Func<object[], object>>
            {
                ["Start"] = a => { started.Set(); return null; },
                ["get_State"] = a => MediaConverterState.Running,
            });
            MediaConversionManager.Instance.VideoComponentFactory = Fake.Of<IVideoComponentFactory>(new Dictionary<string, Func<object[], object>>
            {
                ["CreateVideoConverter"] = a => endless,
            });
            scheduler.SchedulePublishingFor(NewDocument(), collectionId, channelId, null);
            // The test waits until conversion has started, so that Clear hits a job that is
            // actually running.
            Assert.True(started.Wait(10000));

            scheduler.Clear();

            // Clear leaves the scheduler Cancelled with an empty job list.
            Assert.True(await BackEndFixture.WaitForAsync(() => scheduler.State == SchedulerState.Cancelled, 10000));
            Assert.Empty(scheduler.PublishingJobs);
            // The conversion service is free again: the next publishing goes through.
            MediaConversionManager.Instance.VideoComponentFactory = new TestCodec();
            var published = new TaskCompletionSource<IDocumentPublisher>(TaskCreationOptions.RunContinuationsAsynchronously);
            scheduler.PublishingJobCompleted += job => published.TrySetResult(job);
            scheduler.SchedulePublishingFor(NewDocument(), collectionId, channelId, null);
            Assert.NotNull((await published.Task.WaitAsync(TimeSpan.FromSeconds(30))).RemoteDocumentURL);
        }
    }
}
