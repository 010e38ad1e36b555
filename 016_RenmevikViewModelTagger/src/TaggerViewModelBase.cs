using System;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Base of the tagger view model. So far it holds what the importers and trimmers share with
    /// the tagger: adding a recorded or converted media file to a match as a new scene. The
    /// document, presenting and sector members TaggerViewModel overrides come with it (see README).
    /// </summary>
    public abstract class TaggerViewModelBase : ViewModelBase
    {
        #region Add scene

        /// <summary>
        /// Adds a scene playing the media file at mediaPath to the match (named like the match),
        /// with its thumbnail, and saves the match. False, and the match left as it was, when the
        /// file's media properties cannot be read.
        /// </summary>
        public static bool StaticAddScene(IPresenterItemMatch match, string mediaPath, IVideoComponentFactory videoComponentFactory)
        {
            MediaProperties mediaProperties = null;
            using (IMediaPropertiesRetriever propertiesRetriever = videoComponentFactory.CreateMediaPropertiesRetriever())
            {
                try
                {
                    mediaProperties = propertiesRetriever.GetMediaProperties(mediaPath);
                }
                catch (MediaComponentException)
                {
                }
            }
            if (mediaProperties == null)
            {
                return false;
            }

            IPresenterItemScene scene = match.PresenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempScene(true);
            if (!String.IsNullOrEmpty(match.Name))
            {
                scene.Name = match.Name;
            }
            match.AddScene(scene);
            scene.AddDeviceTrack(new Uri(mediaPath), mediaProperties);

            using (IPresenterItemThumbnailCreator thumbnailCreator = videoComponentFactory.CreatePresenterItemThumbnailCreator())
            {
                thumbnailCreator.CreateThumbnail(scene, MediaHelper.CreateThumbnailDescriptor(scene, 0, false));
            }

            match.UpdateDB(PresenterItemPropertyEnum.SubStructure);
            return true;
        }

        #endregion Add scene
    }
}
