/*
 * Builds unique media file paths and the ThumbnailDescriptor objects that say which frame to
 * capture, at what size and quality, and where to save it. Public overloads take a scene, a
 * segment, a storyboard sector or a generic sector. Each one works out a maximum image dimension,
 * from a default or from the original video size, looks up any existing thumbnail or drawing image
 * for the view, and hands off to a private builder. When no image exists yet, the builder names a
 * new file in the scene's media root directory through BuildMediaFileName.
 */
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using System;
using System.IO;
using System.Linq;

namespace Renmevik.Component.Media
{
    public class MediaHelper
    {
        #region Fields
        private const string DEFAULT_NAME_SEPARATOR = "_";

        public const string THUMBNAIL_EXTENSION = ".jpg";
        public const double THUMBNAIL_QUALITY = 0.8;
        /// <summary>
        /// These are default caps for the longer image side, in the units of the media width and
        /// height, used when the original video size is not requested or not known.
        /// </summary>
        public const int THUMBNAIL_MAX_WIDTH_OR_HEIGHT_FOR_SCENE = 1280;
        public const int THUMBNAIL_MAX_WIDTH_OR_HEIGHT_FOR_SEGMENT = 480;
        public const int DRAWING_IMAGE_MAX_WIDTH_OR_HEIGHT_FOR_SEGMENT = 1280;
        #endregion

        #region General Methods
        /// <summary>
        /// Builds a new file name in the media root directory of the specified IPresenterItem.
        /// </summary>
        /// <param name="presenterItem"></param>
        /// <param name="fileName"></param>
        /// <param name="extension"></param>
        /// <param name="verifyFileAlreadyExists"></param>
        /// <returns></returns>
        public static Uri BuildMediaFileName(IPresenterItem presenterItem, string fileName, string extension, bool verifyFileAlreadyExists)
        {
            // Finds the media root directory by item kind: a match or a scene supplies its own,
            // and a segment uses its parent scene's. Any other item leaves the directory null,
            // which Path.Combine rejects with ArgumentNullException.
            Guard.ArgumentNull("presenterItem", presenterItem);

            string mediaRootDir = null;
            if (presenterItem is IPresenterItemMatch)
                mediaRootDir = (presenterItem as IPresenterItemMatch).MediaRootDir;
            else if (presenterItem is IPresenterItemScene)
                mediaRootDir = (presenterItem as IPresenterItemScene).MediaRootDir;
            else if (presenterItem is IPresenterItemSegment)
                mediaRootDir = (presenterItem.Parent as IPresenterItemScene).MediaRootDir;

            return BuildMediaFileName(mediaRootDir, fileName, extension, verifyFileAlreadyExists);
        }

        /// <summary>
        /// Builds mediaRootDir/fileName plus the extension, adding the leading dot when it is
        /// missing, so "jpg" and ".jpg" both give ".jpg". The Uri constructor rejects a relative
        /// result, so the root directory must be absolute.
        /// </summary>
        public static Uri BuildMediaFileName(string mediaRootDir, string fileName, string extension, bool verifyFileAlreadyExists)
        {
            string realExtension = string.IsNullOrEmpty(extension) ? string.Empty : extension;
            realExtension = realExtension.StartsWith(".") ? realExtension : ("." + realExtension);

            string fullFileName = fileName + realExtension;

            string dir = mediaRootDir;
            string resultPath = Path.Combine(dir, fullFileName);

            // With verification on, a numeric suffix is added until the name is free: if shot.jpg
            // exists, shot_1.jpg is tried next, then shot_2.jpg, and so on. Without verification,
            // a path that already exists is returned as is.
            if (verifyFileAlreadyExists)
            {
                // the method must verify here that the file is not already taken
                int counter = 0;
                while (File.Exists(resultPath))
                {
                    counter++;
                    string nextFullFileName = string.Format("{0}_{1}", fileName, counter) + realExtension;
                    resultPath = Path.Combine(dir, nextFullFileName);
                }
            }

            Uri retval = new Uri(resultPath);
            return retval;
        }
        #endregion

        #region Replace/Create Thumbnails

        /// <summary>
        /// Scene thumbnails use the larger scene default and pass no position, so the builder uses
        /// position 0 and leaves the position out of the file name.
        /// </summary>
        public static ThumbnailDescriptor CreateThumbnailDescriptor(IPresenterItemScene scene, int viewIndex, bool useOriginalVideoSize)
        {
            double maxWidth = GetMaxWidthOrHeight(scene, viewIndex, THUMBNAIL_MAX_WIDTH_OR_HEIGHT_FOR_SCENE, useOriginalVideoSize);
            string existingThumbnailPath = scene.GetThumbnail(viewIndex);

            return CreateThumbnailDescriptor(scene, viewIndex, null/*position*/, maxWidth, existingThumbnailPath);
        }

        /// <summary>
        /// A null segment returns null. Otherwise the size comes from the parent scene's media, and
        /// the thumbnail is taken at the segment's CueIn.
        /// </summary>
        public static ThumbnailDescriptor CreateThumbnailDescriptor(IPresenterItemSegment segment, int viewIndex, bool useOriginalVideoSize)
        {
            if (segment != null)
            {
                double maxWidth = GetMaxWidthOrHeight(segment.ParentScene, viewIndex, THUMBNAIL_MAX_WIDTH_OR_HEIGHT_FOR_SEGMENT, useOriginalVideoSize);


                // existingThumbnailPath
                string existingThumbnailPath = segment.GetThumbnail(viewIndex);



                return CreateThumbnailDescriptor(segment, viewIndex, maxWidth, existingThumbnailPath);
            }
            return null;
        }

        /// <summary>
        /// Works like the segment thumbnail, but the existing path comes from the segment's drawing
        /// image and the default size is the larger drawing-image cap.
        /// </summary>
        public static ThumbnailDescriptor CreateDrawingImageThumbnailDescriptor(IPresenterItemSegment segment, int viewIndex, bool useOriginalVideoSize)
        {
            if (segment != null)
            {
                double maxWidth = GetMaxWidthOrHeight(segment.ParentScene, viewIndex, DRAWING_IMAGE_MAX_WIDTH_OR_HEIGHT_FOR_SEGMENT, useOriginalVideoSize);
                string existingThumbnailPath = segment.GetDrawingImage(viewIndex);

                return CreateThumbnailDescriptor(segment, viewIndex, maxWidth, existingThumbnailPath);
            }
            return null;
        }

        /// <summary>
        /// Returns defaultValue unless original sizes are requested and the scene has media
        /// properties. The section view for viewIndex overrides the scene's properties when it has
        /// its own. The larger absolute dimension is used, so width 1920 and height -1080 give
        /// 1920. A zero result, as with missing dimensions, also falls back to the default.
        /// </summary>
        private static double GetMaxWidthOrHeight(IPresenterItemScene scene, int viewIndex, double defaultValue, bool useMediaProperties)
        {
            if (!useMediaProperties)
                return defaultValue;

            // we attempt to retrieve the max dimension from the original video properties if any
            if (scene == null || scene.MediaProperties == null)
                return defaultValue;

            MediaProperties mp = scene.MediaProperties;
            SectionView sectionView = scene.GetSectionView(viewIndex);
            if (sectionView != null && sectionView.MediaProperties != null)
                mp = sectionView.MediaProperties;

            double maxWidthOrHeight = System.Math.Max(System.Math.Abs(mp.Width), System.Math.Abs(mp.Height));
            if (maxWidthOrHeight == 0)    // we check if it's not N/A for example
                return defaultValue;

            return maxWidthOrHeight;
        }

        private static ThumbnailDescriptor CreateThumbnailDescriptor(IPresenterItemSegment segment, int viewIndex, double maxWidthOrHeight, string existingThumbnailPath)
        {
            IPresenterItemScene scene = segment.ParentScene;
            long position = segment.CueIn;

            return CreateThumbnailDescriptor(scene, viewIndex, position, maxWidthOrHeight, existingThumbnailPath);
        }

        /// <summary>
        /// A null scene returns null, and a missing position becomes 0. A new file is named from
        /// the scene's creation date plus the position, the view index (only when 0 or more) and
        /// the size. For example, position 4000000, view 1 and size 480 give
        /// date_4000000_1_480.jpg. An existing path is kept as the destination.
        /// </summary>
        private static ThumbnailDescriptor CreateThumbnailDescriptor(IPresenterItemScene scene, int viewIndex, long? position, double maxWidthOrHeight, string existingThumbnailPath)
        {
            if (scene != null)
            {
                ThumbnailDescriptor ret = new ThumbnailDescriptor();

                ret.Position = position != null ? position.Value : 0;
                ret.MaxSize = maxWidthOrHeight;
                ret.Quality = THUMBNAIL_QUALITY;

                Uri destUri = null;
                if (string.IsNullOrEmpty(existingThumbnailPath))
                {
                    // we create a file name
                    string fileNamePart = DataFormatter.CreateUniversalSortableNameFromDateTime(scene.CreatedDate);
                    if (position != null)
                        fileNamePart += "_" + position.Value;
                    if (viewIndex >= 0)
                        fileNamePart += "_" + viewIndex;
                    fileNamePart += "_" + maxWidthOrHeight;
                    destUri = BuildMediaFileName(scene, fileNamePart, THUMBNAIL_EXTENSION, true);

                }
                else
                {
                    destUri = new Uri(existingThumbnailPath);

                }

                ret.DestPath = destUri;
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Reads the size and the existing path from the sector's segment, which it reaches by
        /// casting the sector's presenter item.
        /// </summary>
        public static ThumbnailDescriptor CreateThumbnailDescriptor(IStoryboardSector storyboardSector, int viewIndex, bool useOriginalVideoSize)
        {
            IPresenterItemSegment segment = storyboardSector.PresenterItem as IPresenterItemSegment;
            double maxWidth = GetMaxWidthOrHeight(segment.ParentScene, viewIndex, THUMBNAIL_MAX_WIDTH_OR_HEIGHT_FOR_SEGMENT, useOriginalVideoSize);
            string existingThumbnailPath = segment.GetThumbnail(viewIndex);


            return CreateThumbnailDescriptor(storyboardSector, viewIndex, maxWidth, existingThumbnailPath);
        }

        public static ThumbnailDescriptor CreateDrawingImageThumbnailDescriptor(IStoryboardSector storyboardSector, int viewIndex, bool useOriginalVideoSize)
        {
            IPresenterItemSegment segment = storyboardSector.PresenterItem as IPresenterItemSegment;
            double maxWidth = GetMaxWidthOrHeight(segment.ParentScene, viewIndex, DRAWING_IMAGE_MAX_WIDTH_OR_HEIGHT_FOR_SEGMENT, useOriginalVideoSize);
            string existingThumbnailPath = segment.GetDrawingImage(viewIndex);

            return CreateThumbnailDescriptor(storyboardSector, viewIndex, maxWidth, existingThumbnailPath);
        }

        /// <summary>
        /// Works like the scene builder, but the position is the storyboard sector's CueIn and a
        /// new name starts with "sbsc_" plus the segment's ReferenceId. For example, view 0 and
        /// size 480 give sbsc_&lt;id&gt;_0_480.jpg. A null sector returns null.
        /// </summary>
        public static ThumbnailDescriptor CreateThumbnailDescriptor(IStoryboardSector storyboardSector, int viewIndex, double maxWidthOrHeight, string existingThumbnailPath)
        {
            if (storyboardSector == null)
                return null;

            IPresenterItemSegment segment = storyboardSector.PresenterItem as IPresenterItemSegment;
            IPresenterItemScene scene = segment.ParentScene;
            long position = storyboardSector.CueIn;

            ThumbnailDescriptor ret = new ThumbnailDescriptor();

            ret.Position = position;
            ret.MaxSize = maxWidthOrHeight;
            ret.Quality = THUMBNAIL_QUALITY;

            Uri destUri = null;
            if (string.IsNullOrEmpty(existingThumbnailPath))
            {
                // we create a file name
                string fileNamePart = string.Format("sbsc_{0}", segment.ReferenceId);

                if (viewIndex >= 0)
                    fileNamePart += "_" + viewIndex;
                fileNamePart += "_" + maxWidthOrHeight;
                destUri = BuildMediaFileName(scene, fileNamePart, MediaHelper.THUMBNAIL_EXTENSION, true);

            }
            else
            {
                destUri = new Uri(existingThumbnailPath);

            }

            ret.DestPath = destUri;
            return ret;
        }

        /// <summary>
        /// Dispatches on the sector's runtime type and tests for a segment before a storyboard
        /// sector, so an object that implements both is treated as a segment. Other kinds return
        /// null.
        /// </summary>
        public static ThumbnailDescriptor CreateThumbnailDescriptor(IPresenterItemSector sector, int viewIndex, bool useOriginalVideoSize)
        {
            if (sector is IPresenterItemSegment)
                return CreateThumbnailDescriptor(sector as IPresenterItemSegment, viewIndex, useOriginalVideoSize);

            if (sector is IStoryboardSector)
                return CreateThumbnailDescriptor(sector as IStoryboardSector, viewIndex, useOriginalVideoSize);

            return null;
        }

        /// <summary>
        /// Uses the same dispatch order as above, but produces drawing-image descriptors.
        /// </summary>
        public static ThumbnailDescriptor CreateDrawingImageThumbnailDescriptor(IPresenterItemSector sector, int viewIndex, bool useOriginalVideoSize)
        {
            if (sector is IPresenterItemSegment)
                return CreateDrawingImageThumbnailDescriptor(sector as IPresenterItemSegment, viewIndex, useOriginalVideoSize);

            if (sector is IStoryboardSector)
                return CreateDrawingImageThumbnailDescriptor(sector as IStoryboardSector, viewIndex, useOriginalVideoSize);

            return null;
        }
        #endregion
    }
}
