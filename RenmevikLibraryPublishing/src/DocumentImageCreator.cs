/*
 * Generates the missing segment thumbnails of a document, one segment at a time. DoWorkInternal
 * walks Document.Segments, skips a segment with no thumbnail path or whose file already exists,
 * and runs a thumbnail generation job synchronously for each one left.
 */
using System;
using System.IO;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaGenerationService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Makes the images a document names and lacks before it is published: each segment thumbnail
    /// whose file is not on the device is generated from the segment's video by the media
    /// generation manager.
    /// </summary>
    public class DocumentImageCreator : PublishingJobImp
    {
        public DocumentImageCreator(IMediaManager mediaManager, IMediaGenerationManager mediaGenerationManager = null)
        {
            m_mediaManager = mediaManager;
            // Without a given manager, the shared MediaGenerationManager instance is used.
            m_mediaGenerationManager = mediaGenerationManager ?? MediaGenerationManager.Instance;
        }

        public Document Document { get; set; }

        protected override void DoWorkInternal()
        {
            if (Document == null)
                throw new InvalidOperationException("DocumentImageCreator: no document");
            // One new session id per run holds every job of this run.
            Guid sessionId = Guid.NewGuid();
            foreach (Segment segment in Document.Segments)
            {
                CheckUserRequest();
                // The path resolves as LocalPathHelper does: rooted as it is, else under
                // MediaRootDir, else under the media manager's root.
                if (string.IsNullOrEmpty(segment.Thumbnail) || File.Exists(LocalPathHelper.GetFullLocalPath(segment.Thumbnail, Document.MediaRootDir, m_mediaManager)))
                    continue;
                IMediaGenerationJob job = m_mediaGenerationManager.CreateJobInSession(sessionId, MediaGenerationType.Thumbnail);
                job.Logger = Logger;
                job.Segment = segment;
                job.Run();
                // The job is removed before its error is checked, so a failed job is removed too.
                m_mediaGenerationManager.RemoveJob(job.Id);
                // The first failed thumbnail ends the run, with the job's error as the inner
                // exception; thumbnails already made remain.
                if (job.Error != null)
                    throw new Exception("DocumentImageCreator: thumbnail of segment " + segment.Id + " failed", job.Error);
            }
        }

        private readonly IMediaManager m_mediaManager;
        private readonly IMediaGenerationManager m_mediaGenerationManager;
    }
}
