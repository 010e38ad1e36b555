/*
 * Exercises the remote presenter's document paths against the shared back-end of the "BackEnd"
 * collection. Each test signs a fresh account in through SignInWithCollectionAsync, which also
 * creates a synchronized collection. It then puts a document on the server, either through
 * DocumentBodyUpdater or directly through SynchronizeDocument with XML built by NewDocument and
 * ToXml. The tests drive a PIMatch (rename, attach and remove a file, delete) and read the
 * server's copy back through GetDocumentForSynchronization, checking its root Name attribute or
 * its AttachedFiles elements. Where the server's copy is expected to change after a PIMatch edit,
 * the tests poll for it instead of reading once.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Model.Presenter;
using Renmevik.Model.RemotePresenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.Tests.Session;
using Renmevik.Tests.WebPresenter;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.RemotePresenter
{
    /// <summary>
    /// The remote presenter's documents against the back-end stand-in, through the web service
    /// client's synchronous document calls: a document uploaded (DocumentBodyUpdater), a remote
    /// match's document loaded, edited and sent back (PIMatch, DataUpdaterScheduler), a remote match
    /// deleted.
    /// </summary>
    [Collection("BackEnd")]
    public class RemoteDocumentTests
    {
        /// <summary>
        /// Upper bound for each event-based web service call awaited with WaitAsync; a call that
        /// never completes fails the test with a TimeoutException instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// One fixture is shared by every test of the collection, so each test signs in its own
        /// user name to keep accounts and their documents apart.
        /// </summary>
        private readonly BackEndFixture m_backEnd;

        /// <summary>
        /// xUnit injects the collection fixture, whose server is already started by its
        /// InitializeAsync.
        /// </summary>
        public RemoteDocumentTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>Signs a new account in; gives its session and the id of a synchronized collection of its channel.</summary>
        private async Task<(TestSessionContext Session, long Channel, long Collection)> SignInWithCollectionAsync(string userName)
        {
            // The returned id is the account's personal channel, the channel the collection is
            // added to below.
            long channel = await m_backEnd.CreateAccountAsync(userName, "pw");
            TestSessionContext session = m_backEnd.CreateSession();
            // Sign-in must have ended in LoggedIn before SecurityToken is read; SignInAsync gives
            // false on LoginFailed, which fails the assertion.
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = userName, Password = "pw" }.Login));
            var client = WebServiceClient.Create();
            // RunContinuationsAsynchronously keeps the awaiting code from running inside the
            // client's completed-event handler.
            var added = new TaskCompletionSource<AsyncCompletedEventArgs<CollUploadUpdateSynchData>>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Subscribed before the call starts so the completion cannot be missed; TrySetResult
            // ignores any later raise.
            client.AddSynchronizedCollectionCompleted += (s, e) => added.TrySetResult(e);
            client.AddSynchronizedCollectionAsync(channel, new CollUploadSynchData { Name = "Season" }, session.SessionManager.SecurityToken);
            // The new collection's id is taken from the completed event's result.
            return (session, channel, (await added.Task.WaitAsync(Timeout)).Result.CollectionId);
        }

        /// <summary>
        /// The remote media root is a path under the server's media folder named by the collection
        /// id and ending in new/, so each document is tied to the collection it was created for.
        /// </summary>
        private static Document NewDocument(string name, DateTime modified, long collection)
        {
            return new Document { Name = name, ModifiedDate = modified, MediaRootDirRemote = "http://server/media/" + collection + "/new/" };
        }

        /// <summary>
        /// Serializes the document through Document.WriteXml into an in-memory string, the form
        /// SynchronizeDocument takes.
        /// </summary>
        private static string ToXml(Document document)
        {
            var text = new StringWriter();
            // The using block disposes the XmlWriter, flushing what it buffered, before the text
            // is read; reading inside the block could give incomplete XML.
            using (var writer = System.Xml.XmlWriter.Create(text))
                document.WriteXml(writer);
            return text.ToString();
        }

        [Fact]
        public async Task AnUploadedDocumentIsOnTheServerAndTheSourceTakesTheTimeTheServerRecorded()
        {
            var (session, channel, collection) = await SignInWithCollectionAsync("remote-upload@example.org");
            string token = session.SessionManager.SecurityToken;
            // Later than the source's own date, so the assertion below can tell which of the two
            // times the source ended with.
            var uploadedTime = new DateTime(2026, 4, 2, 10, 0, 0, DateTimeKind.Utc);
            var source = new Document { Name = "Final", ModifiedDate = new DateTime(2026, 4, 1, 0, 0, 0, DateTimeKind.Utc) };
            var updater = new DocumentBodyUpdater(source, NewDocument("Final", uploadedTime, collection), session.SessionManager, false);

            // Run is called directly, so the upload finishes before the state and dates are
            // checked.
            updater.Run();

            Assert.Equal(BackgroundWorkerState.Completed, updater.State);
            // ToUniversalTime makes the comparison independent of the DateTimeKind the updater
            // leaves on the date; for a value already in UTC it changes nothing.
            Assert.Equal(uploadedTime, source.ModifiedDate.ToUniversalTime());
            var client = WebServiceClient.Create();
            var snapshot = new TaskCompletionSource<SynchSnapshot>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.GetLibraryItemSynchInfoCompleted += (s, e) => snapshot.TrySetResult(e.Result);
            // Asks for the channel's snapshot; Assert.Single below requires the uploaded document
            // to be the only item listed.
            client.GetLibraryItemSynchInfoAsync(channel, 0, token);
            SynchItemInfo document = Assert.Single((await snapshot.Task.WaitAsync(Timeout)).Items);
            // Reads the server's copy synchronously by its remote id and checks the Name attribute
            // of its root element.
            Assert.Equal("Final", (string)XElement.Parse(client.GetDocumentForSynchronization(document.RemoteDBId, token)).Attribute("Name"));
        }

        [Fact]
        public async Task ARenamedRemoteMatchLoadsItsDocumentAndSendsTheEditBack()
        {
            var (session, channel, collection) = await SignInWithCollectionAsync("remote-match@example.org");
            string token = session.SessionManager.SecurityToken;
            var client = WebServiceClient.Create();
            // Put on the server directly, bypassing the presenter; the returned DocumentId is what
            // the PIMatch below is built from.
            DocUploadUpdateSynchData uploaded = client.SynchronizeDocument(ToXml(NewDocument("Derby", new DateTime(2026, 4, 1, 0, 0, 0, DateTimeKind.Utc), collection)), token, false);
            // A unique folder per run, deleted in the finally block even when an assertion fails.
            string cache = Path.Combine(Path.GetTempPath(), "renmevik-remote-" + Guid.NewGuid().ToString("N"));
            var context = new WebPresenterContext(session.SessionManager) { MediaManager = new MediaManager { CachedMediaDirBasePath = cache } };
            // DataUpdaterScheduler is a shared instance; it is initialized with this test's
            // context before the match is edited.
            DataUpdaterScheduler.Instance.Initialize(context, ApplicationLifeCycle.Instance, null);
            var match = new PIMatch(new MatchBasic { Id = uploaded.DocumentId, Name = "Derby" }, Renmevik.Model.WebPresenter.PIMatch.Configuration.All) { PresenterContext = context };
            try
            {
                match.Name = "Derby (replay)";
                // The property passed to UpdateDB names what changed; IsDirty being false
                // afterwards shows the edit was taken from the match.
                match.UpdateDB(PresenterItemPropertyEnum.Name);

                Assert.False(match.IsDirty);
                // Loading the match's document created a folder named by the document's Uuid
                // inside the cache base path.
                Assert.True(Directory.Exists(Path.Combine(cache, match.Document.Uuid.ToString())));
                string name = null;
                // Polls up to 100 times, 100 ms apart, so the server's copy has about 10 seconds
                // to show the new name.
                for (int i = 0; i < 100 && name != "Derby (replay)"; i++)
                {
                    await Task.Delay(100);
                    name = (string)XElement.Parse(client.GetDocumentForSynchronization(uploaded.DocumentId, token)).Attribute("Name");
                }
                Assert.Equal("Derby (replay)", name);
            }
            finally
            {
                if (Directory.Exists(cache))
                    Directory.Delete(cache, true);
            }
        }

        [Fact]
        public async Task ARemovedLocalAttachmentOfARemoteMatchIsTakenFromItsSizeAndSentBackToTheServer()
        {
            var (session, channel, collection) = await SignInWithCollectionAsync("remote-attach-sent@example.org");
            string token = session.SessionManager.SecurityToken;
            var client = WebServiceClient.Create();
            DocUploadUpdateSynchData uploaded = client.SynchronizeDocument(ToXml(NewDocument("Cup", new DateTime(2026, 4, 1, 0, 0, 0, DateTimeKind.Utc), collection)), token, false);
            // notes.txt lives under the media root and the cache folder inside it, so one
            // recursive delete in finally removes both.
            string root = Path.Combine(Path.GetTempPath(), "renmevik-remote-" + Guid.NewGuid().ToString("N"));
            string notes = Path.Combine(root, "notes.txt");
            Directory.CreateDirectory(root);
            File.WriteAllText(notes, "Half-time notes");
            var context = new WebPresenterContext(session.SessionManager) { MediaManager = new MediaManager { MediaRootDirBasePath = root, CachedMediaDirBasePath = Path.Combine(root, "cache") } };
            DataUpdaterScheduler.Instance.Initialize(context, ApplicationLifeCycle.Instance, null);
            var match = new PIMatch(new MatchBasic { Id = uploaded.DocumentId, Name = "Cup" }, Renmevik.Model.WebPresenter.PIMatch.Configuration.All) { PresenterContext = context };
            // Counts File elements under AttachedFiles in the server's copy; a copy with no
            // AttachedFiles element counts as 0 through ?. and ??.
            Func<int> filesOnServer = () => XElement.Parse(client.GetDocumentForSynchronization(uploaded.DocumentId, token)).Element("AttachedFiles")?.Elements("File").Count() ?? 0;
            try
            {
                // The match starts with an empty attachment list, so after one add Assert.Single
                // below finds exactly the new file.
                match.AttachedFileList = new System.Collections.ObjectModel.ObservableCollection<DownloadFileInfo>();
                match.AddAttachedFile(new FileInfo(notes));
                match.UpdateDB(PresenterItemPropertyEnum.ModifiedDate);
                // WaitForAsync polls every 20 ms up to its default 5 seconds until the server
                // lists the one file.
                Assert.True(await BackEndFixture.WaitForAsync(() => filesOnServer() == 1));

                // Taken after the add, so the total includes the attached file.
                long size = match.Document.OveralMediaSizeInBytes;

                // The stored path is relative to the media root, where the size is read.
                match.RemoveAttachedFile(Assert.Single(match.AttachedFileList), true);
                // The removal goes out through the same UpdateDB path as the add.
                match.UpdateDB(PresenterItemPropertyEnum.ModifiedDate);

                Assert.Empty(match.AttachedFileList);
                Assert.Empty(match.Document.AttachedFileList);
                // The total must drop by the file's length: "Half-time notes" is 15 characters,
                // which WriteAllText writes as 15 UTF-8 bytes, so a total of N+15 must become N.
                Assert.Equal(size - "Half-time notes".Length, match.Document.OveralMediaSizeInBytes);
                Assert.True(await BackEndFixture.WaitForAsync(() => filesOnServer() == 0));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public async Task ADeletedRemoteMatchIsGoneFromTheServer()
        {
            var (session, channel, collection) = await SignInWithCollectionAsync("remote-delete@example.org");
            string token = session.SessionManager.SecurityToken;
            var client = WebServiceClient.Create();
            DocUploadUpdateSynchData uploaded = client.SynchronizeDocument(ToXml(NewDocument("Friendly", new DateTime(2026, 4, 1, 0, 0, 0, DateTimeKind.Utc), collection)), token, false);
            var context = new WebPresenterContext(session.SessionManager);
            var match = new PIMatch(new MatchBasic { Id = uploaded.DocumentId, Name = "Friendly" }, Renmevik.Model.WebPresenter.PIMatch.Configuration.All) { PresenterContext = context };

            // The server is read right after DeleteMatch returns, without polling, so the deletion
            // must already have reached it.
            match.DeleteMatch();

            // Reading a deleted document makes the synchronous call throw
            // WebServiceClientResultException.
            Assert.Throws<WebServiceClientResultException>(() => client.GetDocumentForSynchronization(uploaded.DocumentId, token));
        }
    }
}
