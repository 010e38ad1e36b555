/*
 * Drives media conversion for a pair of documents, one local and one remote, using the base
 * class's media and conversion managers and the session id m_conversionJobSessionId.
 * QueueConversionJobs visits the local document to queue conversion jobs under that session and
 * then subscribes to the events of every job in the session. RemapMediaPaths rewrites paths in
 * both documents with ConversionRemapVisitor.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaConversionService;

namespace Renmevik.Library.Synchronization.RemoteDocumentToCreate
{
    public class DocumentMediaConverter : DocumentMediaConverterBase
    {
        private Document m_remoteDocument;
        private Document m_localDocument;

        public DocumentMediaConverter(Document localDocument, Document remoteDocument, IMediaManager mediaManager, 
                                      IMediaConversionManager mediaConversionManager = null)
            : base(mediaManager, mediaConversionManager)
        {
            m_localDocument = localDocument;
            m_remoteDocument = remoteDocument;
            State = BackgroundWorkerState.Initialized;
        }

        /// <summary>
        /// Two passes with separate visitors: the remote document has its local fields remapped
        /// from its local sources, while the local document keeps its local fields and gets its
        /// remote fields set from its local sources.
        /// </summary>
        protected override void RemapMediaPaths()
        {
            var remapVisitor = new ConversionRemapVisitor(m_mediaConversionManager, m_mediaManager, m_conversionJobSessionId);
            remapVisitor.SourcePath = ConversionRemapVisitor.PathType.LocalPath;
            remapVisitor.PathToMap = ConversionRemapVisitor.PathType.LocalPath;            
            remapVisitor.Logger = Logger;
            m_remoteDocument.Accept(remapVisitor);

            remapVisitor = new ConversionRemapVisitor(m_mediaConversionManager, m_mediaManager, m_conversionJobSessionId);
            remapVisitor.SourcePath = ConversionRemapVisitor.PathType.LocalPath;
            remapVisitor.PathToMap = ConversionRemapVisitor.PathType.RemotePath;
            remapVisitor.Logger = Logger;
            m_localDocument.Accept(remapVisitor);
        }

        protected override void QueueConversionJobs()
        {
            // Fails before anything is queued when a conversion kind is enabled without the
            // settings it needs.
            if (ConvertThumbnails && m_thumbnailSettings == null)
                throw new InvalidOperationException("QueueTransferJobs: no thumbnail settings");

            if (ConvertVideos && m_encodingProfiles == null)
                throw new InvalidOperationException("QueueTransferJobs: no encoding profiles");

            // queue all transfers
            var mediaConversionVisitor = new MediaConversionVisitor(m_mediaConversionManager, m_mediaManager, m_conversionJobSessionId)
            {
                Logger = Logger,
                EncodingProfiles = m_encodingProfiles,
                ThumbnailSettings = m_thumbnailSettings,
                ConvertThumbnails = ConvertThumbnails,
                ConvertVideos = ConvertVideos,
                DestinationFolder = DestinationFolder
            };

            // Only the local document is visited, so conversion jobs are created from its media
            // alone.
            m_localDocument.Accept(mediaConversionVisitor);

            // Every job found under the session id gets all three handlers, including any job
            // queued under that id before this call.
            var conversionSession = m_mediaConversionManager.GetJobsInSession(m_conversionJobSessionId);

            foreach (var mediaConversionJob in conversionSession)
            {
                mediaConversionJob.ConversionJobModified += OnConversionJobModified;
                mediaConversionJob.ConversionJobFailed += OnConversionJobFailed;
                mediaConversionJob.ConversionJobCompleted += OnConversionJobCompleted;
            }
        }
    }
}
