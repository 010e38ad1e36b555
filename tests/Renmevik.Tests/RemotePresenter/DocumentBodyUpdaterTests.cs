using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Model.RemotePresenter;
using Renmevik.Model.WebSession;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.RemotePresenter
{
    /// <summary>
    /// The remote presenter's document upload (DocumentBodyUpdater) against the back-end stand-in,
    /// through the web service client's synchronous document calls.
    /// </summary>
    [Collection("BackEnd")]
    public class DocumentBodyUpdaterTests
    {
        private readonly BackEndFixture m_backEnd;

        public DocumentBodyUpdaterTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public async Task AnUploadedDocumentIsOnTheServerAndTheSourceTakesTheTimeTheServerRecorded()
        {
            long channel = await m_backEnd.CreateAccountAsync("remote-upload@example.org", "pw");
            TestSessionContext session = m_backEnd.CreateSession();
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = "remote-upload@example.org", Password = "pw" }.Login));
            string token = session.SessionManager.SecurityToken;
            var client = WebServiceClient.Create();
            var added = new TaskCompletionSource<AsyncCompletedEventArgs<CollUploadUpdateSynchData>>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.AddSynchronizedCollectionCompleted += (s, e) => added.TrySetResult(e);
            client.AddSynchronizedCollectionAsync(channel, new CollUploadSynchData { Name = "Season" }, token);
            long collection = (await added.Task.WaitAsync(TimeSpan.FromSeconds(10))).Result.CollectionId;

            var uploadedTime = new DateTime(2026, 4, 2, 10, 0, 0, DateTimeKind.Utc);
            var source = new Document { Name = "Final", ModifiedDate = new DateTime(2026, 4, 1, 0, 0, 0, DateTimeKind.Utc) };
            var remote = new Document { Name = "Final", ModifiedDate = uploadedTime, MediaRootDirRemote = "http://server/media/" + collection + "/new/" };
            var updater = new DocumentBodyUpdater(source, remote, session.SessionManager, false);

            updater.Run();

            Assert.Equal(BackgroundWorkerState.Completed, updater.State);
            Assert.Equal(uploadedTime, source.ModifiedDate.ToUniversalTime());
            var snapshot = new TaskCompletionSource<SynchSnapshot>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.GetLibraryItemSynchInfoCompleted += (s, e) => snapshot.TrySetResult(e.Result);
            client.GetLibraryItemSynchInfoAsync(channel, 0, token);
            SynchItemInfo document = Assert.Single((await snapshot.Task.WaitAsync(TimeSpan.FromSeconds(10))).Items);
            Assert.Equal("Final", (string)System.Xml.Linq.XElement.Parse(client.GetDocumentForSynchronization(document.RemoteDBId, token)).Attribute("Name"));
        }
    }
}
