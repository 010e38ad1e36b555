/*
 * Imports a video file as a new match by driving the inherited trimmer workflow.
 * CreateConversionDocument runs first: it creates a temporary match and a conversion from the
 * asset URL to an .mp4 file under the match's media root, trimmed to the current cue points. The
 * match is kept in m_newMatch until an outcome handler runs. OnFinish adds the converted file as a
 * scene and publishes the match to the global cache, while OnCancel and OnFail delete it, and each
 * of them then clears m_newMatch.
 */
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using System;

using Renmevik.Component.Media;
using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.Component.TaggingSession;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Media;

namespace Renmevik.ViewModel.Tagger
{
    #region VideoImporterViewModel
    /// <summary>
    /// ViewModel used to import video clips.
    /// </summary>
    public class VideoImporterViewModel : InteractiveVideoTrimmerViewModel, IVideoImporterViewModel
    {
        #region Fields

        IPresenterItemMatch m_newMatch;
        string m_assetToImportURL;
        /// <summary>
        /// A value of -1 means no destination collection, which makes CreateConversionDocument call
        /// the factory overload without a date and collection id.
        /// </summary>
        long m_destinationCollectionId = -1;

        #endregion

        #region Constructors
        public VideoImporterViewModel(string assetURL, long destinationCollectionId, IVideoComponentFactory videoComponentFactory, ICompositionView compositionView, IPresenterContext presenterContext, IPlaybackSettings playbackSettings)
            : base(videoComponentFactory, compositionView, presenterContext, playbackSettings)
        {
            m_assetToImportURL = assetURL;
            m_destinationCollectionId = destinationCollectionId;
        }

        #endregion

        #region DisposableViewModelBase

        protected override void DisposeDerived()
        {
            base.DisposeDerived();
        }

        #endregion

        #region InteractiveVideoTrimmerViewModel overrides

        /// <summary>
        /// Relies on CreateConversionDocument having set m_newMatch. The scene is added and
        /// MediaAreLocal is set before the match goes into the cache, so the cached item already
        /// carries its media. The match is passed to RaiseFinishEvent and only then released from
        /// this view model.
        /// </summary>
        protected override void OnFinish(IConversionDocument conversionDocument)
        {
            // Create match in DB
            TaggerViewModelBase.StaticAddScene(m_newMatch, conversionDocument.OutputPath.LocalPath, m_videoComponentFactory);
            m_newMatch.MediaAreLocal = true;

            // Update UI after an import
            m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.AddPresenterItem(m_newMatch, true);

            // Notify the acquisition step has finished
            DCPReference matchRef = m_newMatch.ContentReference;
         
            RaiseFinishEvent(m_newMatch);
            m_newMatch = null;
        }

        protected override string AssetURL
        {
            get { return m_assetToImportURL; }
        }

        protected override IConversionDocument CreateConversionDocument()
        {
            // Create a new match
            if (m_destinationCollectionId == -1)
            {
                m_newMatch = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true);
            }
            else
            {
                m_newMatch = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true, DateTime.Now, m_destinationCollectionId);
            }

            // Fill info on match
            IMediaInfo mediaInfo = MediaInfoFactory.CreateMediaInfo(m_presenterContext.MediaManager, new Uri(AssetURL));
            if (mediaInfo != null)
            {
                mediaInfo.Init(null);

                // Only the last extension is dropped: for "clip.v2.mov", LastIndexOf('.') is 7,
                // giving "clip.v2". A file name without a dot is used as is, and when no file name
                // is available the match keeps whatever name CreateTempMatch gave it.
                if (!String.IsNullOrEmpty(mediaInfo.Filename))
                {
                    if ( mediaInfo.Filename.Contains(".") )
                    {
                        m_newMatch.Name = mediaInfo.Filename.Substring(0, mediaInfo.Filename.LastIndexOf('.'));
                    }
                    else
                    {
                        m_newMatch.Name = mediaInfo.Filename;
                    }
                }
            }

            // Create conversion
            IConversionDocument conversionDocument = new ConversionDocument();
            conversionDocument.InputPath = new Uri(AssetURL);

            // The output base name comes from the current time in a sortable form, so the
            // converted files sort by import time.
            DateTime now = DateTime.Now;
            string basename = Common.DataFormatter.CreateUniversalSortableNameFromDateTime(now);
            conversionDocument.OutputPath = MediaHelper.BuildMediaFileName(m_newMatch.MediaRootDir, basename, ".mp4", true);
            conversionDocument.CueIn = m_cueIn;
            conversionDocument.CueOut = m_cueOut - 1000000L;
            conversionDocument.EncodingProfile = null;

            return conversionDocument;
        }

        protected override void OnCancel()
        {
            DeleteNewMatch();
            base.OnCancel();
        }

        protected override void OnFail(Exception error)
        {
            DeleteNewMatch();
            base.OnFail(error);
        }

        /// <summary>
        /// Clears m_newMatch whether or not the delete succeeded, so a later outcome handler does
        /// not act on the discarded match.
        /// </summary>
        private void DeleteNewMatch()
        {
            try
            {
            m_newMatch.DeleteMatch();
            }
            catch (Exception)
            {
            // Eat the deletion error in this context.  We have may have already cancelled several other things and the VideoProcessingCancelled panel
            // says that nothing has changed at this point, but this "new" match not have been saved to disk yet...meaning this deletion would fail, which is okay.
            }

            m_newMatch = null;
        }

        #endregion
    }

    #endregion
}
