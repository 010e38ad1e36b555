/*
 * Downloads a list of video URLs as background transfer jobs and turns each finished file into a
 * local match with one scene. Setting URLs loads the list and marks the worker ready.
 * QueueTransferJobs then creates one job per URL in the contractor's session, builds a temporary
 * match for it and maps the job id to that match. When a job completes, its match is committed:
 * the file is checked, a scene with a device track and thumbnail is built, and the match is cached
 * and written to the database. Clear discards matches still waiting, and the progress properties
 * read the job session.
 */
using System;
using System.Collections.Generic;
using System.Net;

using Renmevik.Common;
using Renmevik.Publishing.BackgroundTransferService;

using Renmevik.Component.ReporterLib;
using Renmevik.Component.Session;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Library.Synchronization;
using Renmevik.Library.Synchronization.Data;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.Session.Data;

using Renmevik.ViewModel.Session;
using Renmevik.WindowsX.Data;

using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Publisher
{
  public class MultiVideoDownloader : BackgroundTransferJobContractor, IPublishingJobContractor
  {
    #region Constructor

    public MultiVideoDownloader(IPresenterContext presenterContext, Component.Media.IVideoComponentFactory videoComponentFactory)
      : base(BackgroundDownloadManager.Instance)
    {
      m_presenterContext = presenterContext;
      m_videoComponentFactory = videoComponentFactory;
      State = BackgroundWorkerState.BW_STATE_IDLE;
    }
    #endregion

    #region Properties

    public string[] URLs
    {
      set
      {
        // Replacing the list while the worker is alive throws. A null value leaves an empty list
        // and does not change State.
        if (IsAlive)
          throw new InvalidOperationException();

        m_urls = value != null ? new List<string>(value) : new List<string>();

        if (value != null)
          State = BackgroundWorkerState.BW_STATE_READY;
      }
    }

    public long DestinationCollection
    {
      get { return m_destinationCollectionId; }
      set { m_destinationCollectionId = value; }
    }

    public override double Progress
    {
      get
      {
				// This is the session-wide percentage, not the progress of a single job.
				IJobSession jobs = (m_backgroundTransferManager as IBackgroundTransferManager).GetJobsInSession(m_transferJobSessionId);
        return jobs.SessionProgress.Percent;
      }
    }

		public System.Net.NetworkCredential Credentials { get; set; }

    #endregion

    #region Overrides

    protected override void QueueTransferJobs()
    {
      // A fresh map is built on each queueing, keyed by transfer job id; completion and Clear look
      // up matches here.
      m_matches = new Dictionary<Guid, IPresenterItemMatch>();

			// One credentials object built from Credentials is shared by every job.
			IBackgroundTransferCredentials backgroundTransferCredentials = new BackgroundDownloadCredentials(Credentials);

      foreach (string url in m_urls)
      {
        IBackgroundTransferJob transferJob = m_backgroundTransferManager.CreateJobInSession(m_transferJobSessionId);
				IPresenterItemMatch match = CreateMatch(url);
                // The local target is named from the current time in universal sortable form, with
                // an .mp4 extension, under the match's media root directory.
                DateTime matchCreationDate = DateTime.Now;
                string fileName = DataFormatter.CreateUniversalSortableNameFromDateTime(matchCreationDate);
                Uri videoResultURI = MediaHelper.BuildMediaFileName(match.MediaRootDir, fileName, ".mp4", true);

        m_matches.Add(transferJob.Id, match);
        transferJob.Assign(url, videoResultURI.LocalPath);
				transferJob.Credentials = backgroundTransferCredentials;
      }

      // Registration happens once, after every job in the session has been created.
      RegisterToJobsInSession(m_transferJobSessionId);
    }

    protected override void RemapMediaPaths()
    {
    }

    /// <summary>
    /// Pending matches are discarded before the base clear; passing nuke also deletes them.
    /// </summary>
    public override void Clear(bool nuke)
    {
      DiscardPendingMatches(nuke);
      base.Clear(nuke);
    }

    #endregion

    #region IPublishingJobContractor Properties

    /// <summary>
    /// Number of contractors within the global job
    /// </summary>
    public int NbrOfContractors
    {
      get
      {
        if (m_backgroundTransferManager == null)
          return 0;
				return (m_backgroundTransferManager as IBackgroundTransferManager).GetJobsInSession(m_transferJobSessionId).Count;
      }
    }

    /// <summary>
    /// Currently processed contractor within the global job
    /// </summary>
    public int CurrentContractor
    {
      get
      {
        if (m_backgroundTransferManager == null)
          return 0;

				IJobSession jobs = (m_backgroundTransferManager as IBackgroundTransferManager).GetJobsInSession(m_transferJobSessionId);
        // Returns the index of the first alive job, or the job count if none is alive. Example:
        // with three jobs and only the third alive, the result is 2; with all three finished, it
        // is 3.
        int i = 0;
        foreach(IBackgroundWorker transferJob in jobs)
        {
          if (transferJob.IsAlive)
            return i;
          ++i;
        }
        return i;
      }
    }

    /// <summary>
    /// The global progress of the currently processed contractor in the job
    /// </summary>
    public double CurrentContractorProgress
    {
      get
      {
        if (m_backgroundTransferManager == null)
          return 0;

				IJobSession jobs = (m_backgroundTransferManager as IBackgroundTransferManager).GetJobsInSession(m_transferJobSessionId);
        // Progress of the first alive job; 0 when none is alive or there is no manager.
        foreach (IBackgroundWorker transferJob in jobs)
        {
          if (transferJob.IsAlive)
            return transferJob.Progress;
        }

        return 0;
      }
    }
    #endregion

    #region Helpers

    protected IPresenterItemMatch CreateMatch(string url)
    {
      //Create a match
      IPresenterItemMatch match = null;

			// -1 is hardcoded here to avoid referencing MobileViewModel.
			if (this.DestinationCollection == -1)
			{
				// A DestinationCollection of -1 gives a match with no collection. Any other value,
				// including the default 0, passes the current time and that id.
				match = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true);
			}
			else
			{
				match = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true, DateTime.Now, this.DestinationCollection);
			}

			// Leading and trailing slashes are trimmed first, then the last segment is unescaped.
			// Example: "a/b/My%20Clip.mp4/" gives "My Clip.mp4".
			var urlComponents = url.Trim('/').Split('/');
			match.Name = System.Uri.UnescapeDataString(urlComponents[urlComponents.Length -1]);

      return match;
    }

    protected void CommitMatch(IPresenterItemMatch match, string clipPath)
    {
			// clipPath must be an absolute path, since it is turned into a Uri. A missing file
			// throws before any scene is created.
			Uri fileUri = new Uri(clipPath);
			IMediaInfo mediaInfo = this.m_presenterContext.MediaManager.CreateMediaInfo(fileUri);
			mediaInfo.Init(null);
			if(!mediaInfo.FileExists)
      {
				throw new Exception("Video file import has failed - file does not exist"); 
      }

      // Create Scene
      IPresenterItemScene scene = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempScene(true);
      if (!string.IsNullOrEmpty(match.Name))
        scene.Name = match.Name;
      match.AddScene(scene);

      using (var propertyRetriever = this.m_videoComponentFactory.CreateMediaPropertiesRetriever())
      {
        MediaProperties props = null;

        // Both media exceptions are swallowed here and leave props null, so they surface as the
        // general exception below.
        try
        {
          props = propertyRetriever.GetMediaProperties(clipPath);
        }
        catch (MediaFailedException e)
        {
					e.ErrorType.ToString();   //fake statement to avoid unused variable warning
        }
        catch (MediaComponentException)
        {
        }

        if(props == null)
        {
          throw new Exception("Failed in retrieving imported video file properties");
        }

        // Add device track
        scene.AddDeviceTrack(mediaInfo, props);

        using (var thumbnailCreator = this.m_videoComponentFactory.CreatePresenterItemThumbnailCreator())
        {

          // The thumbnail goes to SceneThumbnail<scene id>.jpg in the scene's media root, with its
          // size capped by MediaHelper's scene thumbnail limit.
          ThumbnailDescriptor descriptor = new ThumbnailDescriptor()
          {
            MaxSize = MediaHelper.THUMBNAIL_MAX_WIDTH_OR_HEIGHT_FOR_SCENE,
            DestPath = new Uri(System.IO.Path.Combine(scene.MediaRootDir,
            string.Format("SceneThumbnail{0}.jpg", scene.Id.ToString()))),
          };
          thumbnailCreator.CreateThumbnail(scene, descriptor);
        }
      }

      // Only after the scene is complete is the match added to the global cache, marked as having
      // local media and written to the database.
      m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.AddPresenterItem(match, true);
      match.MediaAreLocal = true;

      // Update DB
      match.UpdateDB(PresenterItemPropertyEnum.HandledSequence);
    }

    protected void DiscardPendingMatches(bool delete)
    {
      // Any exception is logged rather than thrown, so Clear still reaches the base clear.
      try
      {
        foreach (IPresenterItemMatch match in m_matches.Values)
        {

          if (match == null)
            return;

          // Without delete, matches are only forgotten, not removed.
          if (delete)
            match.DeleteMatch();
        }

         m_matches.Clear();
      }
      catch (Exception e)
      {
        LogHelper.LogException(Logger, "Failed committing downloaded document", e);
      }
    }

    protected override void OnTransferJobCompleted(IBackgroundWorker job)
    {
      IPresenterItemMatch match = null;
      // Jobs without a mapped match skip the commit but still reach the base handler.
      if (m_matches.ContainsKey(job.Id))
      {
        bool retrievedMatch = m_matches.TryGetValue(job.Id, out match);
        if (retrievedMatch)
          CommitMatch(match, (job as IBackgroundTransferJob).Target);

        // The entry is removed after the commit, so a later Clear does not discard or delete a
        // match that is already committed.
        m_matches.Remove(job.Id);
      }

      base.OnTransferJobCompleted(job);
    }

    #endregion

    #region Fields
    protected IPresenterContext m_presenterContext;
    private Component.Media.IVideoComponentFactory m_videoComponentFactory;
    protected List<string> m_urls;
    private Dictionary<Guid, IPresenterItemMatch> m_matches;
    /// <summary>
    /// Defaults to 0; a value of -1 makes CreateMatch build a match without a collection.
    /// </summary>
    private long m_destinationCollectionId;
    #endregion
  }
}
