/*
 * Moves document media to the back end and back with the background transfer service. The uploader
 * sends a local document's files and rewrites the addresses in a remote copy.
 * MapRemoteToLocalVisitor and the downloader then fetch those files into another device folder.
 * Separate tests check that an expired token fails the upload without touching addresses, and that
 * DownloadRemapVisitor repoints only the completed downloads. Every test works in its own
 * temporary root, deleted in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.WebSession;
using Renmevik.Publishing.BackgroundTransferService;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Session;
using Xunit;

using Downloader = Renmevik.Library.Synchronization.LocalDocumentToCreate.DocumentMediaDownloader;
using DownloadRemapVisitor = Renmevik.Library.Synchronization.LocalDocumentToCreate.DownloadRemapVisitor;
using MapRemoteToLocalVisitor = Renmevik.Library.Synchronization.RemoteDocumentToCreate.MapRemoteToLocalVisitor;
using Uploader = Renmevik.Library.Synchronization.RemoteDocumentToUpdate.DocumentMediaUploader;

namespace Renmevik.Tests.Publishing
{
    /// <summary>
    /// Media of documents moved to the back-end stand-in and back by the background transfer
    /// service, as the synchronization jobs drive it.
    /// </summary>
    [Collection("BackEnd")]
    public sealed class MediaTransferTests : IDisposable
    {
        private readonly BackEndFixture m_backEnd;
        private readonly string m_root;

        public MediaTransferTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
            m_root = Path.Combine(Path.GetTempPath(), "renmevik-transfer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_root);
            WebServiceClientMobileAdapter.ServerBaseUrl = backEnd.Server.BaseUrl;
        }

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        [Fact]
        public async Task ALocalDocumentUploadsAndComesBackDownOnAnotherDevice()
        {
            string deviceA = Folder("deviceA"), deviceB = Folder("deviceB");
            // Device A holds a 3000-byte thumbnail and a 200000-byte video of seeded random bytes,
            // so the byte comparisons at the end are meaningful.
            Document local = NewDocument(deviceA, Write(deviceA, "thumb.jpg", 3000), Write(deviceA, "match.mp4", 200000));
            TestSessionContext session = await SignInAsync("uploader@example.org");

            // Upload: the remote copy gets the addresses of the uploaded files.
            var remote = new Document();
            // The uploader rewrites addresses on this deep copy. The local document keeps its file
            // paths for the comparisons below.
            local.DeepCopyTo(remote);
            // The 7 becomes the first path segment of the uploaded addresses, as the media/7/uuid
            // prefix asserted next shows.
            var uploader = new Uploader(local, remote, null, 7, session.SessionManager, new BackgroundUploadManager());
            uploader.Run();

            Assert.Equal(BackgroundWorkerState.Completed, uploader.State);
            Assert.Equal(string.Format("{0}media/7/{1:N}/thumb.jpg", m_backEnd.Server.BaseUrl, local.Uuid), remote.Thumbnail);
            // Two files land under the document's prefix: the thumbnail and the video.
            Assert.Equal(2, m_backEnd.Server.MediaFiles.Keys.Count(path => path.StartsWith(string.Format("7/{0:N}/", local.Uuid))));

            // Download on device B from the remote document's addresses.
            var onB = new Document();
            remote.DeepCopyTo(onB);
            // The visitor moves the remote addresses into the fields the downloader reads. Setting
            // MediaRootDir afterwards makes the files land in device B.
            onB.Accept(new MapRemoteToLocalVisitor(null));
            onB.MediaRootDir = deviceB;
            var downloader = new Downloader(onB, null);
            downloader.Run();

            Assert.Equal(BackgroundWorkerState.Completed, downloader.State);
            Assert.Equal(Path.Combine(deviceB, "thumb.jpg"), onB.Thumbnail);
            Assert.Equal(Path.Combine(deviceB, "match.mp4"), onB.Medias[0].LocalURL);
            // Matching bytes show that both files made the full round trip unchanged.
            Assert.Equal(File.ReadAllBytes(local.Thumbnail), File.ReadAllBytes(onB.Thumbnail));
            Assert.Equal(File.ReadAllBytes(local.Medias[0].LocalURL), File.ReadAllBytes(onB.Medias[0].LocalURL));
        }

        [Fact]
        public async Task AnUploadWithAnExpiredTokenFailsTheJob()
        {
            string deviceA = Folder("deviceA");
            Document local = NewDocument(deviceA, Write(deviceA, "thumb.jpg", 10), null);
            TestSessionContext session = await SignInAsync("expired@example.org");
            // A replaced token makes the server reject the upload.
            session.SessionManager.SecurityToken = "expired";
            var remote = new Document();
            local.DeepCopyTo(remote);
            var uploader = new Uploader(local, remote, null, 7, session.SessionManager, new BackgroundUploadManager());

            uploader.Run();

            Assert.Equal(BackgroundWorkerState.Error, uploader.State);
            // After the failure, the remote copy still holds the local path, since no address was
            // rewritten.
            Assert.Equal(local.Thumbnail, remote.Thumbnail);
        }

        [Fact]
        public async Task DownloadRemapPointsOnlyCompletedDownloadsAtTheirFiles()
        {
            string deviceA = Folder("deviceA"), deviceB = Folder("deviceB");
            Document local = NewDocument(deviceA, Write(deviceA, "thumb.jpg", 500), null);
            TestSessionContext session = await SignInAsync("remap@example.org");
            var remote = new Document();
            local.DeepCopyTo(remote);
            new Uploader(local, remote, null, 9, session.SessionManager, new BackgroundUploadManager()).Run();

            var onB = new Document();
            remote.DeepCopyTo(onB);
            onB.Accept(new MapRemoteToLocalVisitor(null));
            // This segment points at a remote file that was never uploaded, and it has its own
            // local thumbnail. The remap must leave that thumbnail as it is.
            onB.Segments.Add(new Segment { ThumbnailRemote = onB.ThumbnailRemote.Replace("thumb.jpg", "missing.jpg"), Thumbnail = "kept.jpg" });
            var manager = new BackgroundDownloadManager();
            Guid sessionId = Guid.NewGuid();
            // Both jobs share one session, so a single StartSession runs them together. The wait
            // covers both.
            IBackgroundTransferJob found = manager.CreateJobInSession(sessionId);
            found.Assign(onB.ThumbnailRemote, Path.Combine(deviceB, "thumb.jpg"));
            IBackgroundTransferJob missing = manager.CreateJobInSession(sessionId);
            missing.Assign(onB.Segments[0].ThumbnailRemote, Path.Combine(deviceB, "missing.jpg"));
            manager.StartSession(sessionId);
            Assert.True(SpinWait.SpinUntil(() => !found.IsAlive && !missing.IsAlive, TimeSpan.FromSeconds(10)));

            // The remap looks up each address's job in this manager session and repoints only
            // completed ones. So the document thumbnail changes and the segment's does not.
            onB.Accept(new DownloadRemapVisitor(manager, null, sessionId));

            Assert.Equal(BackgroundWorkerState.Error, missing.State);
            Assert.Equal(Path.Combine(deviceB, "thumb.jpg"), onB.Thumbnail);
            Assert.Equal("kept.jpg", onB.Segments[0].Thumbnail);
        }

        private string Folder(string name)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string Write(string folder, string name, int size)
        {
            string path = Path.Combine(folder, name);
            byte[] content = new byte[size];
            // Seeding with the size gives repeatable content for each file size.
            new Random(size).NextBytes(content);
            File.WriteAllBytes(path, content);
            return path;
        }

        private static Document NewDocument(string mediaRoot, string thumbnail, string video)
        {
            var document = new Document { Uuid = Guid.NewGuid(), Name = "Match", MediaRootDir = mediaRoot, Thumbnail = thumbnail };
            // A null video makes a document with only a thumbnail, as the token and remap tests
            // use.
            if (video != null)
                document.Medias.Add(new Media { OriginalFilename = Path.GetFileName(video), LocalURL = video });
            return document;
        }

        private Task<TestSessionContext> SignInAsync(string userName)
        {
            return SignedInSession.CreateAsync(m_backEnd, userName);
        }
    }
}
