/*
 * Brings a local document's changes to an existing remote document by booking a chain of
 * subcontracted workers. BookSubContractors loads and locks the local match and waits until its
 * document is retrieved. It then adds an image creator, a conversion-settings retriever, a media
 * converter, a media uploader and a body updater. Completion callbacks pass data between them: the
 * image creator's success deep-copies the local document into a fresh remote document, and the
 * settings retriever supplies the converter's profiles. After all subcontractors finish,
 * DoWorkInternal applies the body updater's sync data to the local document. Clear and
 * ReleaseDocument undo the lock, subscription and job status that LoadDocument set up.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;
using Renmevik.Model.Presenter;

namespace Renmevik.Library.Synchronization.RemoteDocumentToUpdate;

public class RemoteDocumentToUpdateSyncJob : SynchronizationJobContractor
{
    DCPReference m_localReference;
    DCPReference m_remoteReference;
    IPresenterContext m_localPresenterContext = null;
    ISessionContext m_remoteSessionContext = null;
    ConversionSettingsRetriever m_conversionSettingsRetriever = null;
    DocumentMediaConverter m_documentMediaConverter = null;
    DocumentMediaUploader m_documentMediaUploader = null;
    DocumentBodyUpdater m_documentBodyUpdater = null;
    DocumentImageCreator m_documentImageCreator = null;
    PIMatch m_match = null;
    IDocument m_localDocument = null;
    IDocument m_remoteDocument = null;
    /// <summary>
    /// A manual-reset handle: once set by OnMatchPropertyChanged, it stays signalled for any later
    /// WaitOne.
    /// </summary>
    EventWaitHandle m_documentRetrievedWaitHandle = null;

    bool m_convertThumbnail = false;
    /// <summary>
    /// Videos are converted and thumbnails are not, so only encoding profiles are needed before
    /// conversion.
    /// </summary>
    bool m_convertVideos = true;

    /// <summary>
    /// True only while this job holds the lock it acquired in LoadDocument, so the job never
    /// releases a lock taken by someone else.
    /// </summary>
    Boolean m_isMyLock = false;
    /// <summary>
    /// Every job of this class shares the same folder under the system temp path.
    /// </summary>
    private const string TmpDirectoryName = "RemoteToCreateSyncConversion";

    public RemoteDocumentToUpdateSyncJob(DCPReference localReference, DCPReference remoteReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
    {
        m_localReference = localReference;
        m_remoteReference = remoteReference;
        m_localPresenterContext = localPresenterContext;
        m_remoteSessionContext = remoteSessionContext;
        State = Renmevik.Common.BackgroundWorkerState.Idle;
    }

    #region  ISynchronizationJob Members

    public override SynchronizationJobType JobType   { get   {  return SynchronizationJobType.RemoteDocumentToUpdate; }    }

    public override Int64 LocalId   {        get        {                return m_localReference.MatchId;            }    }

    public override DCPReference LocalReference    {        get        {            return m_localReference;        }    }

    public override Int64 RemoteId  {        get       {                        return m_remoteReference.MatchId;         }    }

    public override DCPReference RemoteReference    {        get  {            return m_remoteReference;        }    }

    #endregion

    /// <summary>
    /// LoadDocument must run first, because it sets m_match, m_localDocument and m_remoteDocument,
    /// which all the subcontractors below depend on.
    /// </summary>
    protected override void BookSubContractors()
    {
        // Load initial document
        LoadDocument();

        // Get id of target collections only
		var targetCollectionsDictionary = m_localPresenterContext.LibrarySession.GetCollectionIdMappingForDocument(m_match.Match.Id);
        // A document with no mapped collection cannot be placed remotely, so booking stops before
        // any subcontractor is added.
        if (targetCollectionsDictionary == null || targetCollectionsDictionary.Count == 0)
        {
            // Assert
            var ex = new Exception("RemoteDocumentToUpdateSyncJob - Unable to find parent collection Ids of document");
            LogError(ex);
            throw ex;
        }
        // All mapped ids go to the body updater, but only the first id is logged and given to the
        // media uploader. For example, with two mappings the array has two entries and the
        // uploader gets collectionIds[0].
        long[] collectionIds = new long[targetCollectionsDictionary.Count];
        targetCollectionsDictionary.Values.CopyTo(collectionIds, 0);
        LogInfo(String.Format("RemoteDocumentToUpdateSyncJob -  Document  will be updated in remote collection {0}", collectionIds[0]));
        
        // Set up image creator
        m_documentImageCreator = new DocumentImageCreator(m_localPresenterContext.MediaManager);
        // The WorkLoad values booked here are 5, 1, 20, 20 and 2.
        m_documentImageCreator.WorkLoad = 5F;
        m_documentImageCreator.Document = m_localDocument as Document;//must be original document so have the local change replicated
        AddSubContractor(m_documentImageCreator);

        // Set up conversion settings retriever
        var uploaderUUIDPersonalChannel = Model.LocalPresenter.TxManager.Instance.PersonalChannelId;
        m_conversionSettingsRetriever = new ConversionSettingsRetriever(uploaderUUIDPersonalChannel, m_remoteSessionContext.SessionManager);
        m_conversionSettingsRetriever.WorkLoad = 1F;
        AddSubContractor(m_conversionSettingsRetriever);

        // CreateDirectory does not fail if the folder exists, so the Exists check only skips a
        // redundant call.
        var tmpConversionDir = Path.Combine(Path.GetTempPath(), TmpDirectoryName);

        if (!Directory.Exists(tmpConversionDir))
            Directory.CreateDirectory(tmpConversionDir);

        // Set up media converter
        m_documentMediaConverter = new DocumentMediaConverter(
            m_localDocument as Document,
            m_remoteDocument as Document,
            m_localPresenterContext.MediaManager
            );
        m_documentMediaConverter.ConvertVideos = m_convertVideos;
        m_documentMediaConverter.ConvertThumbnails = m_convertThumbnail;
        m_documentMediaConverter.DestinationFolder = tmpConversionDir;
        m_documentMediaConverter.IsEndOfChain = false;
        m_documentMediaConverter.WorkLoad = 20F;
        AddSubContractor(m_documentMediaConverter);


        // Set up media uploader
        var backgroundUploadManager = BackgroundUploadManager.Instance;

        // The local document is the uploader's source and the remote document is its target, so
        // the uploader walks the copy made when the image creator completes.
        m_documentMediaUploader = new DocumentMediaUploader(m_localDocument as Document, m_remoteDocument as Document, m_localPresenterContext.MediaManager, collectionIds[0], m_remoteSessionContext.SessionManager, backgroundUploadManager);
        m_documentMediaUploader.WorkLoad = 20F;
        AddSubContractor(m_documentMediaUploader);

        // set up document body uploader--we like to do the directMediaUpload here so set it to true
        m_documentBodyUpdater = new DocumentBodyUpdater(m_remoteDocument as Document, collectionIds, m_remoteSessionContext.SessionManager, true);
        m_documentBodyUpdater.WorkLoad = 2F;
        AddSubContractor(m_documentBodyUpdater);
    }

    /// <summary>
    /// base.DoWorkInternal runs the booked subcontractors. UpdateDocument must follow it because it
    /// reads the body updater's UpdateSyncData.
    /// </summary>
    protected override void DoWorkInternal()
    {
        // log job starts
        LogInfo(String.Format("Executing RemoteDocumentToUpdateSyncJob -  Document  localId: {0}", m_localReference.MatchId));

        base.DoWorkInternal();

        UpdateDocument(); // It should be the last job, since it must happen after media upload
        CheckUserRequest();
    }

    /// <summary>
    /// The converter is cleared first and the wait handle disposed, then base cleanup runs.
    /// ReleaseDocument comes last and drops the lock, the subscription and the job status.
    /// </summary>
    public override void Clear(Boolean nuke)
    {
        if (m_documentMediaConverter != null)
        {
            m_documentMediaConverter.Clear(nuke);
        }

        if (m_documentRetrievedWaitHandle != null)
        {
            m_documentRetrievedWaitHandle.Close();
            m_documentRetrievedWaitHandle.Dispose();
            m_documentRetrievedWaitHandle = null;
        }
        base.Clear(nuke);
        ReleaseDocument();
    }

    /// <summary>
    /// Only a failing DocumentImageCreator marks the match body dirty and saves it; other failures
    /// go straight to the base handler.
    /// </summary>
    protected override void OnSubcontractedJobFailed(IBackgroundWorker job)
    {
        if (job is DocumentImageCreator)
        {
            // re-Set state to original state
            Model.LocalPresenter.TxManager.Instance.IsDirty(m_match, DBChange.MatchBody);
            m_match.UpdateDB(PresenterItemPropertyEnum.IsDirty);
        }
        base.OnSubcontractedJobFailed(job);
    }

    /// <summary>
    /// On image creation success, the match is marked dirty. The full local document is then
    /// deep-copied into the empty remote document made in LoadDocument, and
    /// CopyLocalToRemoteVisitor walks the local document.
    /// </summary>
    protected override void OnSubcontractedJobCompleted(IBackgroundWorker job)
    {
        if (job is DocumentImageCreator)
        {
            // re-Set state to original state
            Model.LocalPresenter.TxManager.Instance.IsDirty(m_match, DBChange.MatchBody);
            m_match.UpdateDB(PresenterItemPropertyEnum.IsDirty);

            (m_localDocument as Document).DeepCopyTo(m_remoteDocument as Document);

            CopyLocalToRemoteVisitor copyVisitor = new CopyLocalToRemoteVisitor(m_localPresenterContext.MediaManager);
            (m_localDocument as Document).Accept(copyVisitor);
        }
        else if (job is IConversionSettingsRetriever)
        {
            // Save media items to conver.
            m_documentMediaConverter.EncodingProfiles = (job as IConversionSettingsRetriever).UploaderSettings.EncodingProfiles;
            // The converter throws if ConvertVideos is on and no encoding profiles are set, so
            // these values must arrive before it queues its jobs.
            m_documentMediaConverter.ThumbnailSettings = (job as IConversionSettingsRetriever).UploaderSettings.ThumbnailSettings;
        }

        base.OnSubcontractedJobCompleted(job);
    }

    /// <summary>
    /// Rollback is attempted only once a local document was loaded. Its own failures are logged and
    /// swallowed, so base.HandleAsyncException always runs.
    /// </summary>
    protected override void HandleAsyncException(Exception ex)
    {
        if (m_localDocument != null)
        {
            LogWarning("Error in RemoteDocumentToUpdateSyncJob -  rolling back local match");
            try
            {
                if (m_isMyLock)
                {
                    if (m_match.IsLocked)
                    {
                        m_match.ReleaseLock();
                    }
                }
                // The match is reset even when this job did not hold the lock.
                m_match.ResetMatch(true);//true, so to restore local changes
            }
            catch (Exception exInner)
            {
                LogError(new Exception(String.Format("{0}: Exception attempting to reset or rollback (WPF) the match", this.GetType()), exInner));
            }
        }
        base.HandleAsyncException(ex);
    }

    /// <summary>
    /// Always returns true on success; every failure, including a locked or deleted match, is
    /// rethrown wrapped in a new Exception with the original as inner exception.
    /// </summary>
    Boolean LoadDocument()
    {
        try
        {
            LogHelper.LogInfo(this.Logger, "RemoteDocumentToUpdateSyncJob - loading match");

            // Get the match from the presenter's cache if null
            if (m_match == null)
            {
                m_match = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(m_localReference) as PIMatch;

                //Check to make sure the match is not locked
                if (m_match.IsLocked)
                {
                    m_match = null;
                    throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentIsLocked);
                }
                else
                {
                    // The lock, the ownership flag and the property subscription are set together;
                    // ReleaseDocument removes all three.
                    m_match.AquireLock();
                    m_isMyLock = true;
                    m_match.PropertyChanged += new PropertyChangedEventHandler(OnMatchPropertyChanged);
                }
            }

            // This also covers a match kept from an earlier call that has since been deleted.
            if (m_match != null && m_match.State == PresenterItemStateEnum.Deleted)
            {
                LogHelper.LogWarning(this.Logger, "RemoteDocumentToUpdateSyncJob - match state has state 'Deleted'");
                throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentHasBeenDeleted);
            }

            // The handle is created only once, so a repeated LoadDocument reuses an already
            // signalled handle.
            if (m_documentRetrievedWaitHandle == null)
            {
                // to wait for the retrieval of the document
                m_documentRetrievedWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
            }

            // m_match.IsRetrieved doesnt mean the actual Document exists, we may still have to wait for it to get retrieved
            m_localDocument = m_match.Match;
            // WaitOne has no timeout. It blocks until OnMatchPropertyChanged sees IsRetrieved
            // change, or the match switch to Deleted, and sets the handle.
            if (m_localDocument == null)
            {
                m_documentRetrievedWaitHandle.WaitOne();
                if (m_match.State == PresenterItemStateEnum.Deleted)
                    throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentHasBeenDeleted);
            }

            // Instantiate a match for updating after upload
            m_localDocument = m_match.Match;

            // Create remote doc
            m_remoteDocument = m_localPresenterContext.LibrarySession.Factory.CreateDocument();

            // The new remote document takes the library session's snapshot timestamp, converted to
            // UTC, as its modified date.
            m_remoteDocument.ModifiedDate = m_localPresenterContext.LibrarySession.DocumentSnapshotTimestamp.UtcDateTime;

            // Create and attach job status
            var jobStatus = new SynchronizationJobStatus();
            jobStatus.Job = this;

            // ReleaseDocument sets this back to null.
            m_match.JobStatus = jobStatus;
        }
        catch (Exception ex)
        {
            Exception ewx = new Exception("RemoteDocumentToUpdateSyncJob - unable to load match", ex);
            LogHelper.LogException(this.Logger, ewx);
            throw ewx;
        }

        return true;
    }

    /// <summary>
    /// A null UpdateSyncData means the body updater never stored a result. It is thrown here, and
    /// like any failure from UpdateDocumentWithSynchData it is wrapped and logged.
    /// </summary>
    void UpdateDocument()
    {
        try
        {
            if (m_documentBodyUpdater.UpdateSyncData == null)
            {
                throw new Exception("RemoteDocumentToUpdateSyncJob - Invalid update data received from document body updater");
            }

            m_localPresenterContext.LibrarySession.UpdateDocumentWithSynchData(m_localDocument, m_documentBodyUpdater.UpdateSyncData);
        }
        catch (Exception ex)
        {
            Exception ewx = new Exception("RemoteDocumentToUpdateSyncJob -  Failed updating local document", ex);
            LogError(ewx);
            throw ewx;
        }
    }

    /// <summary>
    /// Runs on whichever thread raises PropertyChanged, and its only job is to release
    /// LoadDocument's wait.
    /// </summary>
    void OnMatchPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (BindableObject.IsProperty(sender, e, "IsRetrieved") && m_documentRetrievedWaitHandle != null)
        {
			m_documentRetrievedWaitHandle.Set();
		}
		else if (BindableObject.IsProperty(sender, e, "State") && m_match != null && m_match.State == PresenterItemStateEnum.Deleted)
        {
            LogHelper.LogWarning(this.Logger, "RemoteDocumentToUpdateSyncJob - match state has switched to 'Deleted' --> Cancel job");
            Cancel();
            if (m_documentRetrievedWaitHandle != null)
                m_documentRetrievedWaitHandle.Set();
        }
    }

    /// <summary>
    /// Safe to call more than once: after the first call m_match is null and the method returns at
    /// once.
    /// </summary>
    void ReleaseDocument()
    {
        if (m_match == null)
            return;

        if (m_isMyLock)
        {
            if (m_match.IsLocked)
            {
                m_match.ReleaseLock();
            }
            m_isMyLock = false;
        }

        // Removing a newly created delegate works because delegate equality compares target and
        // method, so it matches the handler added in LoadDocument.
        m_match.PropertyChanged -= new PropertyChangedEventHandler(OnMatchPropertyChanged);
        m_match.JobStatus = null;
        m_match = null;
    }

}
