/*
 * Repairs a stored match whose first scene still points at a recording buffer instead of a real
 * file. Recover runs on a thread-pool task. It reloads the match through the global cache and
 * checks its first scene's media path. If that path uses the buffer scheme, it swaps the buffer
 * device track for the first .mp4 found in the match's media folder. The two injected callbacks
 * read media properties for the new file and regenerate the scene thumbnail, and the optional
 * Logger receives progress and errors. Failures, including exceptions, resolve to false rather
 * than faulting the task.
 */
using System;
using System.Threading.Tasks;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// Recover calls this when it is not null and ignores the bool it returns.
    /// </summary>
    public delegate bool CreatePresenterItemThumbnailCallback(Renmevik.Model.Presenter.IPresenterItemScene scene);

    public class LiveDocumentFixer
    {
        /// <summary>
        /// Supplies PresenterDataGlobalCache, which Recover uses to find or create the match item.
        /// </summary>
        private IGlobalCacheManager m_globalCacheManager;
        /// <summary>
        /// Called with the chosen .mp4 path; a null result makes Recover return false.
        /// </summary>
        private GetMediaPropertiesCallback m_getMediaPropertiesCallback;
        /// <summary>
        /// Optional; when it is null, Recover skips regenerating the thumbnail.
        /// </summary>
        private CreatePresenterItemThumbnailCallback m_createPresenterItemThumbnailCallback;

        public LiveDocumentFixer(IGlobalCacheManager globalCacheManager, GetMediaPropertiesCallback getMediaPropertiesCallback, CreatePresenterItemThumbnailCallback createPresenterItemThumbnailCallback)
        {
            m_globalCacheManager = globalCacheManager;
            m_getMediaPropertiesCallback = getMediaPropertiesCallback;
            m_createPresenterItemThumbnailCallback = createPresenterItemThumbnailCallback;
        }

        /// <summary>
        /// Optional; every log call in Recover is guarded by a null check, so leaving it unset only
        /// silences logging.
        /// </summary>
        public IComponentLogger Logger
        {
            get;
            set;
        }

        /// <summary>
        /// True means either nothing needed fixing because the path is not a buffer, or the repair
        /// completed and was persisted. False covers a missing match or scenes, an empty path, no
        /// .mp4, unreadable media properties or any exception.
        /// </summary>
        public Task<bool> Recover(DCPReference matchContentReference)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (Logger != null)
                    {
                        Logger.LogInfo("LivedocumentFixer: Starting recovery");
                    }

                    //refresh the match
                    var piMatch = m_globalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(matchContentReference) as Presenter.IPresenterItemMatch;
                    (piMatch as PIMatch).GetMatch();

                    // GetMatch above reloads the match data before SceneList is read; only the
                    // first scene is examined below.
                    if (piMatch == null || piMatch.SceneList == null || piMatch.SceneList.Count == 0)
                    {
                        //doc is corrupted
                        if (Logger != null)
                        {
                            Logger.LogError("LivedocumentFixer: document is null or corrupted");
                        }
                        return false;
                    }

                    var scene = piMatch.SceneList[0] as PIScene;
                    string mediaPath = scene.MediaPath;
                    if (String.IsNullOrEmpty(mediaPath))
                    {
                        //error : the media path is null
                        if (Logger != null)
                        {
                            Logger.LogError("LivedocumentFixer: media path is null");
                        }
                        return false;
                    }

                    // Ordinal prefix test against the buffer scheme; any other path is treated as
                    // already pointing at a real file and is left untouched.
                    if (!mediaPath.StartsWith(MediaSchemes.BufferScheme, StringComparison.InvariantCulture))
                    {
                        //the media path does not  reference a buffer => File was moved in another project location. fine
                        if (Logger != null)
                        {
                            Logger.LogWarning(String.Format("LivedocumentFixer: media path is not referecing a buffer {0}", mediaPath));
                        }
                        return true;
                    }

                    //media path is currently referencing a buffer. let's fix it, in case the recording was not properly played for some reason.

                    //remove buffer
                    scene.RemoveDeviceTrack(new Uri(mediaPath));

                    //fetch media folder corresponding to the document
                    String mediaRootDir = System.IO.Path.Combine(TxManager.Instance.MediaBasePath, piMatch.MediaRootDir);
                    // The buffer track has already been removed by now, so any false returned from
                    // here on leaves the scene without it. Path.Combine returns
                    // piMatch.MediaRootDir unchanged if it is rooted. A missing folder throws, and
                    // the catch block then returns false.
                    System.Collections.Generic.IEnumerable<string> entries = System.IO.Directory.EnumerateFiles(mediaRootDir);
                    String newMediafilePath = null;
                    // Takes the first .mp4 in enumeration order. For example, "clip.MP4" gives
                    // ".MP4", which matches because the comparison ignores case, while a file with
                    // no extension gives an empty string and is skipped.
                    foreach (string fileName in entries)
                    {
                        String extension = System.IO.Path.GetExtension(fileName);
                        if (!String.IsNullOrEmpty(extension) && String.Compare(extension, ".mp4", true) == 0)
                        {
                            newMediafilePath = fileName;
                            break;
                        }
                    }

                    if (String.IsNullOrEmpty(newMediafilePath))
                    {
                        if (Logger != null)
                        {
                            Logger.LogError(String.Format("LivedocumentFixer: could not find mp4 in media folder"));
                        }
                        return false;
                    }

                    //create new media properties
                    var mp = m_getMediaPropertiesCallback(newMediafilePath);
                    if (mp == null)
                    {
                        if (Logger != null)
                        {
                            Logger.LogError(String.Format("LivedocumentFixer: could not retrieve media properties from file. The media file is probably corrupted"));
                        }
                        return false;
                    }

                    //add new device track
                    scene.AddDeviceTrack(new Uri(newMediafilePath), mp);

                    //update the scene's Cues
                    scene.CueIn = 0L;
                    // CueIn was reset to 0 above, so the cue range spans the whole new file, from
                    // zero to its reported Duration.
                    scene.CueOut = mp.Duration;

                    //update the scene thumbnail
                    if (m_createPresenterItemThumbnailCallback != null)
                    {
                        m_createPresenterItemThumbnailCallback(scene);
                    }

                    //update media are local
                    piMatch.MediaAreLocal = true;

                    ((IPresenterItemPersist)piMatch).UpdateDB(Presenter.PresenterItemPropertyEnum.MediaAreLocal);

                    // MediaAreLocal has just been set and persisted through UpdateDB, which is
                    // given only that one property to write.
                    if (Logger != null)
                    {
                        Logger.LogInfo("LivedocumentFixer: Successful recovery");
                    }

                    return true;
                }
                catch (Exception e)
                {
                    if (Logger != null)
                    {
                        Logger.LogError("LivedocumentFixer: an exception has been caught while recovering the document", e);
                    }
                    // Exceptions are logged and turned into false, so the returned task yields a
                    // result instead of carrying the exception.
                    return false;
                }
            });
        }
    }
}
