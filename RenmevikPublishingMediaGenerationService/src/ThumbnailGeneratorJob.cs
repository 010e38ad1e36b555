namespace Renmevik.Publishing.MediaGenerationService
{
    #region Using

    using System;
    using System.IO;
    using Renmevik.Common;
    using Renmevik.Component.Media;
    using Renmevik.Component.ReporterLib;
    using Renmevik.Library;
    using Renmevik.Library.Base;
    using Renmevik.Model.Session;
    
    #endregion

    /// <summary>
    /// Job for generating thumbnails
    /// </summary>
    public class ThumbnailGeneratorJob : BackgroundWorker, IMediaGenerationJob
    {
        #region Input
        /// <summary>
        /// Segment to work on
        /// </summary>
        private Renmevik.Library.Base.Segment m_segment;

        /// <summary>
        /// the device track property to be updated with thumbnail details (can be optional)
        /// </summary>
        private Renmevik.Library.Base.DeviceTrackProperty m_deviceTrackProperty;

        /// <summary>
        /// View index
        /// </summary>
        private int m_viewIndex;

        /// <summary>
        /// Image creator
        /// </summary>
        private IImageCreator m_imageCreator;

        /// <summary>
        /// Media manager
        /// </summary>
        private IMediaManager m_mediaManager;
        #endregion

        /// <summary>
        /// Default name separator
        /// </summary>
        protected const string DEFAULT_NAME_SEPARATOR = "_";

        private const int skipFramesCount = 0;

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="imageCreator"></param>
        public ThumbnailGeneratorJob(Guid sessionId, IImageCreator imageCreator)
            : base(sessionId)
        {
            // The creator belongs to the manager and is shared with the other jobs. The job only
            // uses it and never disposes it.
            this.m_imageCreator = imageCreator;
        }


        #region IMediaGenerationJob Members


        /// <summary>
        /// To specify the segment for which thumbnail creation is requested
        /// </summary>
        public Renmevik.Library.Base.Segment Segment
        {
            set
            {
                // Configuration is refused while the worker is alive. The same rule applies to
                // every setter below.
                if (this.IsAlive)
                {
                    throw new InvalidOperationException(string.Format("Cannot configure SegmentThumbnailGeneratorJob while in state {0}", this.State));
                }

                m_segment = value;

                // The job becomes Ready only when both the segment and the media manager are set,
                // in either order. Clearing either one puts the job back to Unknown.
                if (m_segment != null && m_mediaManager != null)
                {
                    State = BackgroundWorkerState.Ready;
                }
                else
                {
                    State = BackgroundWorkerState.Unknown;
                }
            }
        }

        /// <summary>
        /// To specify the segment device track for which thumbnail creation is requested (this is optional)
        /// </summary>
        public Renmevik.Library.Base.DeviceTrackProperty DeviceTrackProperty
        {
            set
            {
                if (this.IsAlive)
                {
                    throw new InvalidOperationException(string.Format("Cannot configure SegmentThumbnailGeneratorJob while in state {0}", this.State));
                }

                // Setting DeviceTrackProperty does not change State. The job's readiness depends
                // only on the segment and the media manager.
                m_deviceTrackProperty = value;
            }
        }

        /// <summary>
        /// To specify the view index
        /// </summary>
        public int ViewIndex
        {
            set
            {
                if (this.IsAlive)
                {
                    throw new InvalidOperationException(string.Format("Cannot configure SegmentThumbnailGeneratorJob while in state {0}", this.State));
                }

                this.m_viewIndex = value;
            }
        }

        /// <summary>
        /// Media manager
        /// </summary>
        public Renmevik.Model.Session.IMediaManager MediaManager
        {
            set
            {
                if (this.IsAlive)
                {
                    throw new InvalidOperationException(string.Format("Cannot configure ThumbnailGeneratorJob while in state {0}", this.State));
                }

                m_mediaManager = value;

                if (m_segment != null && m_mediaManager != null)
                {
                    State = BackgroundWorkerState.Ready;
                }
                else
                {
                    State = BackgroundWorkerState.Unknown;
                }
            }
        }
        #endregion

        #region Logger

        /// <summary>
        /// The logger
        /// </summary>
        public IComponentLogger Logger
        {
            get;
            set;
        }
        #endregion


        #region Base class override
        /// <summary>
        /// To be called in an eventhand on the worker thread
        /// </summary>
        protected override void DoWorkInternal()
        {
            // Every failure is logged and swallowed here. Progress is still set to 1, so session
            // progress reaches completion even when a thumbnail fails.
            try
            {
                LogInfo(string.Format("Creating thumbnail for segment view[{1}] at {0}",
                                      this.m_segment.CueIn, this.m_viewIndex));
                Scene scene = this.m_segment.Scene;
                long synchOffset = 0;
                Media media = this.GetVideoMediaOfSceneView(scene, this.m_viewIndex, out synchOffset);
                // When no video media is found, nothing is created and no exception is raised.
                // Only the lookup's own log entries remain.
                if (media != null)
                {
                    string documentPath;
                    // An IScene supplies its document directly. Otherwise the scene's grandparent
                    // is expected to be a Document; if it is not, the cast gives null and the
                    // resulting exception is caught below.
                    if ((scene as Renmevik.Library.IScene) != null)
                    {
                        documentPath = (scene as Renmevik.Library.IScene).Document.MediaRootDir;
                    }
                    else
                    {
                        documentPath = (scene.Parent.Parent as Renmevik.Library.Base.Document).MediaRootDir;
                    }
                    // Sometimes relative paths are returned maybe due to an untimely call when scene's 
                    // media root directory has not been resolved yet
                    if (!Path.IsPathRooted(documentPath))
                    {
                        documentPath = m_mediaManager.GetFullPath(documentPath);
                    }

                    ThumbnailDescriptor descriptor = new ThumbnailDescriptor();
                    // The capture position is the sync offset plus the segment cue-in; for
                    // example, an offset of 2000 and a cue-in of 500 give 2500.
                    descriptor.Position = synchOffset + m_segment.CueIn;
                    descriptor.MaxSize = MediaHelper.THUMBNAIL_MAX_WIDTH_OR_HEIGHT_FOR_SEGMENT;
                    descriptor.Quality = MediaHelper.THUMBNAIL_QUALITY;
                    string fileName;
                    // When a device track property is set, it takes precedence over the segment.
                    // This holds both for reading the thumbnail name here and for writing the
                    // result back below.
                    if (m_deviceTrackProperty == null)
                    {
                        fileName = m_segment.Thumbnail;
                    }
                    else
                    {
                        fileName = m_deviceTrackProperty.Thumbnail;
                    }
                    if (string.IsNullOrEmpty(fileName))
                    {
                        // Should not happen anymore as any segment should come along with a thumbnail path
                        string tmp = DataFormatter.CreateUniversalSortableNameFromDateTime(DateTime.UtcNow);
                        // The fallback name joins the UTC timestamp, the cue-in and MaxSize with
                        // "_". For example, a cue-in of 1200 gives "<timestamp>_1200_480".
                        tmp = tmp + DEFAULT_NAME_SEPARATOR + m_segment.CueIn;
                        tmp = tmp + DEFAULT_NAME_SEPARATOR + descriptor.MaxSize;
                        descriptor.DestPath = MediaHelper.BuildMediaFileName(documentPath, tmp, ".jpg", true);
                    }
                    else
                    {
						// Separators are only rewritten on platforms where the two separators
						// differ. This lets the rooted check below see native separators.
						if (Path.DirectorySeparatorChar != Path.AltDirectorySeparatorChar) 
							fileName = fileName.Replace (Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

                        if (!Path.IsPathRooted(fileName))
                        {
                            fileName = m_mediaManager.GetFullPath(fileName);
                        }
                        // At this point the Uri constructor requires an absolute path.
                        descriptor.DestPath = new Uri(fileName);
                    }

                    LogInfo(string.Format("Segment thumbnail for view[{1}] will be created as {0}", 
                                          descriptor.DestPath, this.m_viewIndex));
                    Uri srcUri = GetMediaUri(media);

                    FrameRate frameRate = new FrameRate(media.VideoProperties);
                    // The orientation is derived from the transformed width and height of the
                    // video.
                    VideoOrientationEnum orientation = VideoOrientation.GetVideoOrientationFromTransformedSize(media.VideoProperties.Width, media.VideoProperties.Height);
					
                    bool result = this.m_imageCreator.CreateFileImage(srcUri, frameRate, orientation, descriptor);
                    if (!result)
                    {
                        string failureMessage = string.Format("An error occurred while attempting to extract thumbnail for view[{2}] from {0} at position {1}", srcUri, descriptor.Position, this.m_viewIndex);
                        this.LogError(failureMessage);
						// The error is logged here and then thrown. It is caught below, where it
						// is logged a second time.
						throw new Exception(failureMessage);
                    }
                    // Store the relative path to the created file
                    string relativePath = m_mediaManager.GetRelativePath(descriptor.DestPath.LocalPath);

                    // The result is written back to the same object the file name was taken from.
                    if (m_deviceTrackProperty == null)
                    {
                        m_segment.Thumbnail = relativePath;
                        // phase 2: after the thumbnail creation of segments imported over remote service the thumbanil will always be updated
                        // as the segment paths refer to local machine, therefore reset any existing URL
                        ISegment remoteSegment = m_segment as ISegment;
                        if (remoteSegment != null)
                        {
                            remoteSegment.ThumbnailRemote = null;
                        }
                    }
                    else
                    {
                        m_deviceTrackProperty.Thumbnail = relativePath;
                        // phase 2: after the thumbnail creation of segments imported over remote service the thumbnail will always be updated
                        // as the segment paths refer to local machine, therefore reset any existing URL
                        IDeviceTrackProperty remoteDeviceTrackProperty = m_deviceTrackProperty as IDeviceTrackProperty;
                        if (remoteDeviceTrackProperty != null)
                        {
                            remoteDeviceTrackProperty.ThumbnailRemote = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Failed creating thumbnail in ThumbnailGeneratorJob. See below for details.";
                LogError(msg, ex);
            }
            // This line is reached on success, on failure and when no media is found.
            Progress = 1;
        }

        /// <summary>
		/// Segment work, not used yet
        /// </summary>
        /// <param name="segment"></param>
        private void DoWorkForSegment(Renmevik.Library.Base.Segment segment)
        {
        }

        /// <summary>
        /// Provide a media uri to capture a frame to be used as a thumbnail
        /// </summary>
        /// <param name="media">A scene view's media object</param>
        /// <returns>src uri</returns>
        private Uri GetMediaUri(Media media)
        {
            string infoURL;
            Uri uri;

            // The remote source is used only when both the local URL and the preview URL are
            // empty.
            if (string.IsNullOrEmpty(media.LocalURL) && string.IsNullOrEmpty(media.PreviewPDURL))
            {
                // No local path => no source for segment - thumbnail => remote path must exist
                IMedia remoteMedia = media as IMedia;
                if (remoteMedia == null || !remoteMedia.HasRemoteMedia)
                {
                    // Hmm, cannot do any thumbnail work
                    throw new Exception("Document has no media neither local nor remote");
                }
                // The remote local URL is preferred; the remote preview URL is the fallback.
                infoURL = !string.IsNullOrEmpty(remoteMedia.LocalURLRemote) ? remoteMedia.LocalURLRemote : remoteMedia.PreviewPDURLRemote;
                uri = new Uri(infoURL);
            }
            else
            {
                infoURL = !string.IsNullOrEmpty(media.LocalURL) ? media.LocalURL : media.PreviewPDURL;

                // Using RelativeOrAbsolute keeps a relative path from throwing. The path is
                // resolved only when it is neither rooted nor an absolute URI, and the Uri built
                // below then requires it to be absolute.
                uri = new Uri(infoURL, UriKind.RelativeOrAbsolute);
                if (!Path.IsPathRooted(infoURL) && ! uri.IsAbsoluteUri)
                {
                    infoURL = this.m_mediaManager.GetFullPath(infoURL);
                }
                uri = new Uri(infoURL);
            }
            return uri;
        }

        #region MediaGenerationManager object helper members
        /// <summary>
        /// Retrieves a the Video media of a scene view, also returns the sync offset of the Video media, if found
        /// </summary>
        /// <param name="scene"> The scene</param>
        /// <param name="viewIndex"></param>
        /// <param name="synchOffset"></param>
        /// <returns>The video media, null if it could not be found</returns>
        private Media GetVideoMediaOfSceneView(Scene scene, int viewIndex, out long synchOffset)
        {
            Media media = null;
            synchOffset = 0;
            if (scene != null)
            {
                // We get the sync offset of the scene, it is cumulative if there is a device offset
                long sceneSynchOffset = scene.SynchTimeOffset.Ticks;
				if ((scene.DeviceTracks != null) && (scene.DeviceTracks.Count != 0))
				{
					foreach (DeviceTrack track in scene.DeviceTracks)
					{
						// Only tracks whose Kind is Guid.Empty are considered.
						if (track != null && track.Kind == System.Guid.Empty)
						{
							// A track without media is only logged here. It can still match the
							// view index, but it yields no media.
							if ((track.MediaList == null) || (track.MediaList.Count == 0))
							{
								LogError("DeviceTracks are corrupted, no Media !! EVIL !! FAIL !!");
							}

							int trackId = track.TrackId;
							// The view index is compared with TrackId, not with the track's
							// position in the list.
							if (trackId == viewIndex)
							{
                                // We found the track that matches the view index
								if ((track.MediaList != null) && (track.MediaList.Count != 0))
								{
                                    // We get the first media, in the future, we may have multiple media, so maybe we should some how figure which one to take...
                                    // We get the synch offset of that track.
									media = track.MediaList[0].Media;
                                    synchOffset = track.SynchOffset.Ticks;
                                    // View 0 inherits the scene offset only when the track itself
                                    // has no offset. Other views never use the scene offset.
                                    if (viewIndex == 0 && synchOffset == 0 && sceneSynchOffset != 0)
                                    {
                                        synchOffset = sceneSynchOffset;
                                    }
                                    // The first matching track that has media wins.
                                    break;
								}
							}
						}
                    }
                }
				else
				{
					LogError("Scene does not have a DeviceTrack collection !!");
				}
            }
			else
			{
				LogError("Scene is null !");
			}
            // The result is null when no track matches, when the scene is null or when there are
            // no device tracks. In that case synchOffset stays 0.
            return media;
        }
        #endregion

        #endregion
        #region Implementation Section [Private/Protected]
        /// <summary>
        /// Logs an exception
        /// </summary>
        /// <param name="ex"></param>
        protected override void LogError(Exception ex)
        {
            Renmevik.Component.ReporterLib.LogHelper.LogException(Logger, ex);
        }

        /// <summary>
        /// Logs an error message with an exception
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ex"></param>
        protected override void LogError(string msg, Exception ex)
        {
            Renmevik.Component.ReporterLib.LogHelper.LogException(Logger, msg, ex);
        }

        /// <summary>
        /// Logs an error message
        /// </summary>
        /// <param name="msg"></param>
        protected override void LogError(string msg)
        {
            Renmevik.Component.ReporterLib.LogHelper.LogError(Logger, msg);
        }

        /// <summary>
        /// Logs a warning message
        /// </summary>
        /// <param name="msg"></param>
        protected override void LogWarning(string msg)
        {
            Renmevik.Component.ReporterLib.LogHelper.LogWarning(Logger, msg);
        }

        /// <summary>
        /// Logs an information message
        /// </summary>
        /// <param name="msg"></param>
        protected override void LogInfo(string msg)
        {
            Renmevik.Component.ReporterLib.LogHelper.LogInfo(Logger, msg);
        }

        /// <summary>
        /// Logs a verbose message
        /// </summary>
        /// <param name="msg"></param>
        protected override void LogVerbose(string msg)
        {
            Renmevik.Component.ReporterLib.LogHelper.LogVerbose(Logger, msg);
        }

        #endregion
    }
}
