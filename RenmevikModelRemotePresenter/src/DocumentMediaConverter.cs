using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaConversionService;
using ConversionRemapVisitor = Renmevik.Library.Synchronization.RemoteDocumentToUpdate.ConversionRemapVisitor;



namespace Renmevik.Model.RemotePresenter
{
    /// <summary>
    /// This class converts the media associated with a document according to the
    /// document's MediaConversionSettings. It is the RemotePresenter version of
    /// the PresenterItemDocumentMediaConverter.
    /// </summary>
    public class DocumentMediaConverter : DocumentMediaConverterBase
    {
        #region Constructor(s)

        /// <summary>
        /// The source and remote documents are two separate objects. Media paths are remapped in
        /// both, but conversion jobs are queued only from the remote one.
        /// </summary>
        public DocumentMediaConverter(Document srcDocument, Document remoteDocument, IMediaManager mediaManager, IMediaConversionManager mediaConversionManager = null)
            : base(mediaManager, mediaConversionManager)
        {
            m_srcDocument = srcDocument;
            m_remoteDocument = remoteDocument;

            State = Common.BackgroundWorkerState.PENDING;
        }
        #endregion

        #region DocumentMediaConverterBase implementation

        /// <summary>
        /// Clears any files created by this operation from the session directory.
        /// </summary>
        public override void ClearFiles()
        {
            // Not supported for RemotePresenter.
        }

        /// <summary>
        /// Remap media paths in the remote document and source document to the conversion
        /// paths.  The remote document has to be updated before being serialized and transferred.
        /// The source document keeps the same identity as on the remote server, so file paths
        /// have to be remapped so the document can be updated during the file transfer.
        /// </summary>
        protected override void RemapMediaPaths()
        {
            // Remap all media to the conversion paths in the conversion session - set by Init
            ConversionRemapVisitor remapVisitor = new ConversionRemapVisitor(m_mediaConversionManager, m_mediaManager, m_conversionJobSessionId);
            remapVisitor.Logger = this.Logger;
            // The remote document is remapped before it is serialized for upload. The source
            // document is remapped too so later path updates can find its media.
            m_remoteDocument.Accept(remapVisitor);
            m_srcDocument.Accept(remapVisitor);
        }

        protected override void QueueConversionJobs()
        {
            // Settings are checked before any job is queued, so a bad configuration throws without
            // leaving a half-filled session.
            if (ConvertThumbnails && m_thumbnailSettings == null)
            {
                throw new InvalidOperationException("QueueTransferJobs: no thumbnail settings");
            }

            if (ConvertVideos && m_encodingProfiles == null)
            {
                throw new InvalidOperationException("QueueTransferJobs: no encoding profiles");
            }

            // Queue a conversion job on our visited set of conversion jobs.
            MediaConversionVisitor conversionVisitor = new MediaConversionVisitor(m_mediaConversionManager, m_mediaManager, m_conversionJobSessionId);
            conversionVisitor.Logger = this.Logger;
            conversionVisitor.EncodingProfiles = m_encodingProfiles;
            conversionVisitor.ThumbnailSettings = m_thumbnailSettings;
            conversionVisitor.ConvertThumbnails = ConvertThumbnails;
            conversionVisitor.ConvertVideos = ConvertVideos;
            conversionVisitor.DestinationFolder = DestinationFolder;
            m_remoteDocument.Accept(conversionVisitor);

            // Register delegates
            Renmevik.Publishing.MediaConversionService.IConversionJobSession session =
                m_mediaConversionManager.GetJobsInSession(m_conversionJobSessionId);
            // Handlers are attached to every job in the session, which includes jobs queued
            // earlier with the same session id. Calling this more than once adds the handlers
            // again, so each event would be handled more than once.
            foreach (IMediaConversionJob conversionJob in session)
            {
                conversionJob.ConversionJobModified += new JobModifiedHandler(OnConversionJobModified);
                conversionJob.ConversionJobFailed += new JobFailedHandler(OnConversionJobFailed);
                conversionJob.ConversionJobCompleted += new JobCompletedHandler(OnConversionJobCompleted);
            }
        }

        #endregion

        #region Private Members

        // The document we're converting
        Document m_remoteDocument;
        Document m_srcDocument;
        #endregion
    }
}
