/*
 * Trims the single local media file of a presenter item match in place to the span from CueIn to
 * CueOut. CanHandle decides whether a match qualifies, and Start checks it again and takes the
 * match's lock before the base trimmer runs. CreateConversionDocument describes a conversion from
 * the asset into a temporary .mp4. OnFinish puts the result over the original file, updates
 * duration and thumbnail data, and releases the lock, or on failure resets the match and raises
 * the fail event.
 */
using System;
using Renmevik.Common;
using Renmevik.Model.Data;
using Renmevik.Windows.Media;
using Renmevik.Player;
using Renmevik.Component.Media;
using Renmevik.MathLib;
using Renmevik.WindowsX;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;
using Renmevik.Component.ReporterLib;
using System.IO;
using Renmevik.Component;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Tagger
{
    public class DocumentTrimmerViewModel : InteractiveVideoTrimmerViewModel
    {
        private IPresenterItemMatch m_piMatch;
        
        public DocumentTrimmerViewModel(IPresenterItemMatch match, IVideoComponentFactory videoComponentFactory, ICompositionView compositionView, IPresenterContext presenterContext, IPlaybackSettings playbackSettings)
            : base(videoComponentFactory, compositionView, presenterContext, playbackSettings)
        {
            m_piMatch = match;
        }
        
        protected override void DisposeDerived()
        {
            base.DisposeDerived();
        }
        
        /// <summary>
        /// Returns true only for a non-null, unlocked match with local media and exactly one scene
        /// that has neither data source infos nor segments; a match implementing
        /// IPresenterItemSynchronization must also not have been synchronized yet.
        /// </summary>
        public static bool CanHandle(IPresenterItemMatch pimatch)
        {
            if (pimatch == null)
                return false;
            if (pimatch.IsLocked)
                return false;
            if (pimatch is IPresenterItemSynchronization && ((IPresenterItemSynchronization)pimatch).HasBeenSynchronized)
                return false;
            if (!pimatch.MediaAreLocal) //can't handle downloaded documents yet!
                return false;
            if (pimatch.SceneList == null || pimatch.SceneList.Count != 1)
                return false;
            var scene = pimatch.SceneList[0];
            if (scene.DataSourceManager.DataSourceInfos != null && scene.DataSourceManager.DataSourceInfos.Count > 0)
                return false;
            if (scene.SegmentList != null && scene.SegmentList.Count > 0)
                return false;
            return true;
        }

        public override void Start()
        {
            // When the check fails, the error goes to LastError and neither the lock nor
            // base.Start is reached.
            if (!CanHandle(m_piMatch))
            {
                LastError = new Exception("The trimming process could not start. Make sure your document is compatible.");
                return;
            }

            m_piMatch.AquireLock();
            base.Start();
        }

        /// <summary>
        /// Returns the first scene's MediaPath, or its PreviewPath when MediaPath is null or empty;
        /// returns null when there is no match or no scene.
        /// </summary>
        protected override string AssetURL
        {
            get
            {
                if (m_piMatch == null)
                    return null;
                if (m_piMatch.SceneList == null || m_piMatch.SceneList.Count == 0)
                    return null;
                if (String.IsNullOrEmpty(m_piMatch.SceneList[0].MediaPath))
                    return m_piMatch.SceneList[0].PreviewPath;
                return m_piMatch.SceneList[0].MediaPath;
            }
        }

        protected override IConversionDocument CreateConversionDocument()
        {
            var conversionDocument = new ConversionDocument();
            conversionDocument.InputPath = new Uri(AssetURL);
            // Output goes to a DocumentTrimmerTemp folder under the system temp path, created on
            // first use, with a file name built from the asset's name and an .mp4 extension.
            string tempFolderPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DocumentTrimmerTemp");
            if (!Directory.Exists(tempFolderPath))
                Directory.CreateDirectory(tempFolderPath);
            conversionDocument.OutputPath = MediaHelper.BuildMediaFileName(tempFolderPath, Path.GetFileName(AssetURL), ".mp4", true);
            conversionDocument.CueIn = CueIn;
            conversionDocument.CueOut = CueOut;
            conversionDocument.EncodingProfile = null;
            return conversionDocument;
        }

        protected override void OnFinish(IConversionDocument conversionDocument)
        {
            ClosePreview();
            try
            {
                //file sizes to compute impact on storage
                var inputFileInfo = new FileInfo(conversionDocument.InputPath.LocalPath);
                var inputFileSize = inputFileInfo.Length;
                
                var outputFileInfo = new FileInfo(conversionDocument.OutputPath.LocalPath);
                var outputFileSize = outputFileInfo.Length;

                // Output size minus input size in bytes, read before the copy below overwrites the
                // input; e.g. an 80 MB output from a 100 MB input gives -20 MB.
                var thumbnailsDelta = outputFileSize - inputFileSize;

                // The trimmed file replaces the original at the input path, and then the temporary
                // output is removed.
                File.Copy(conversionDocument.OutputPath.LocalPath, conversionDocument.InputPath.LocalPath, true);
                File.Delete(conversionDocument.OutputPath.LocalPath);

                var piScene = m_piMatch.SceneList[0];
                piScene.UpdateDeviceTrackDuration(new Uri(conversionDocument.InputPath.AbsolutePath), CueOut - CueIn, thumbnailsDelta);

                // Thumbnail 0 is cleared on both the scene and the match, then regenerated from
                // the trimmed media for the scene.
                var index = 0;
                piScene.ResetThumbnail(index);
                m_piMatch.ResetThumbnail(index);
                var piTumbnailCreator = m_videoComponentFactory.CreatePresenterItemThumbnailCreator();
                var thumbnailDescriptor = MediaHelper.CreateThumbnailDescriptor(piScene, index, false);
                piTumbnailCreator.CreateThumbnail(piScene, thumbnailDescriptor);
                piTumbnailCreator.Dispose();
                
                // The lock taken in Start is released before the thumbnail metadata is written and
                // the finish event is raised.
                m_piMatch.ReleaseLock();
                m_piMatch.UpdateDB(PresenterItemPropertyEnum.IPI_META_THUMBNAILS);
                RaiseFinishEvent(m_piMatch);
            }
            catch(Exception exception)
            {
                // Any exception in the steps above ends up here: it is logged, the match is reset
                // and listeners get the fail event instead of the finish event.
                LogHelper.LogException(SystemUIHandler, "DocumentTrimmerViewModel: failed trimming document", exception);
                m_piMatch.ResetMatch(false);
                RaiseFailEvent(exception);
            }
        }
    }
}
