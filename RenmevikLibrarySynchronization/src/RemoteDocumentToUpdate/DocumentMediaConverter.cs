/*
 * Prepares a pair of documents for media conversion on top of the base converter. RemapMediaPaths
 * runs two remap visitors that share the conversion job session, one over each document.
 * QueueConversionJobs checks that the settings needed for the requested conversions are present,
 * then walks the remote document with a MediaConversionVisitor that queues jobs into that session.
 * It also subscribes the base class's handlers to every job it finds there, so their progress and
 * results reach this worker.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaConversionService;

namespace Renmevik.Library.Synchronization.RemoteDocumentToUpdate;

public class DocumentMediaConverter : DocumentMediaConverterBase
{
    Document m_remoteDocument = null;
    Document m_localDocument = null;

    public DocumentMediaConverter(Document localDocument, Document remoteDocument, IMediaManager mediaManager, IMediaConversionManager mediaConversionManager = null)
        : base(mediaManager, mediaConversionManager)
    {
        m_localDocument = localDocument;
        m_remoteDocument = remoteDocument;
        State = Renmevik.Common.BackgroundWorkerState.Idle;
    }

    /// <summary>
    /// The local-path pass visits the remote document and the remote-path pass visits the local
    /// document. Both passes use the same m_conversionJobSessionId as the queued conversion jobs.
    /// </summary>
    protected override void RemapMediaPaths()
    {
        // Set local media files
        var remapVisitor = new ConversionRemapVisitor(m_mediaConversionManager, m_mediaManager, m_conversionJobSessionId);
        remapVisitor.SourcePath = ConversionRemapVisitor.PathType.LocalPath;
        remapVisitor.PathToMap = ConversionRemapVisitor.PathType.LocalPath;
        remapVisitor.Logger = Logger;
        m_remoteDocument.Accept(remapVisitor);

        // Set remote media files
        var remoteRemapVisitor = new ConversionRemapVisitor(m_mediaConversionManager, m_mediaManager, m_conversionJobSessionId);
        remoteRemapVisitor.SourcePath = ConversionRemapVisitor.PathType.RemotePath;
        remoteRemapVisitor.PathToMap = ConversionRemapVisitor.PathType.RemotePath;
        remoteRemapVisitor.Logger = Logger;
        m_localDocument.Accept(remoteRemapVisitor);
    }


    protected override void QueueConversionJobs()
    {
        // The checks match the conversions that are enabled. With ConvertVideos true and
        // ConvertThumbnails false, only missing encoding profiles cause a throw, and the settings
        // may be left null.
        if (ConvertThumbnails && m_thumbnailSettings == null)
            throw new InvalidOperationException("QueueTransferJobs: no thumbnail settings");

        if (ConvertVideos && m_encodingProfiles == null)
            throw new InvalidOperationException("QueueTransferJobs: no encoding profiles");        

        // Visits the whole document, one child at a time...
        var visitor = new MediaConversionVisitor(m_mediaConversionManager, m_mediaManager, m_conversionJobSessionId)
        {
            Logger = Logger,
            EncodingProfiles = m_encodingProfiles,
            ThumbnailSettings = m_thumbnailSettings,
            ConvertThumbnails = ConvertThumbnails,
            ConvertVideos = ConvertVideos,
            DestinationFolder = DestinationFolder
        };

        // Only the remote document is walked for conversion; the local document is touched only by
        // the remap pass.
        m_remoteDocument.Accept(visitor);

        // Returns a session containing (some) conversion jobs
        var jobsSession = m_mediaConversionManager.GetJobsInSession(m_conversionJobSessionId);

        // Register to queued conversion jobs
        foreach (var job in jobsSession)
        {
            // Subscribing after the visit covers every job in the session, including jobs not
            // created by this visitor.
            job.ConversionJobModified += new JobModifiedHandler(OnConversionJobModified);
            job.ConversionJobFailed += new JobFailedHandler(OnConversionJobFailed);
            job.ConversionJobCompleted += new JobCompletedHandler(OnConversionJobCompleted);
        }
    }
}
