using System;
using System.Linq;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Finds presenter items by their place in the content tree, and a scene's media by its file.
    /// </summary>
    public static class PIHelper
    {
        /// <summary>
        /// Gives the media of the tracks whose file is the given one (as a path or file uri, its
        /// path escaped or not) the new duration.
        /// </summary>
        public static void SetMediaDuration(DeviceTrackList deviceTracks, Uri media, long duration)
        {
            string mediaPath = Uri.UnescapeDataString(media.IsAbsoluteUri && media.IsFile ? media.LocalPath : media.OriginalString);
            foreach (TrimmedMedia trimmedMedia in deviceTracks.SelectMany(track => track.MediaList))
            {
                string localUrl = trimmedMedia.Media == null ? null : trimmedMedia.Media.LocalURL;
                Uri localUri;
                if (!String.IsNullOrEmpty(localUrl)
                    && (localUrl == media.OriginalString || localUrl == mediaPath
                        || (Uri.TryCreate(localUrl, UriKind.Absolute, out localUri) && localUri.IsFile && Uri.UnescapeDataString(localUri.LocalPath) == mediaPath)))
                {
                    if (trimmedMedia.Media.VideoProperties == null)
                    {
                        trimmedMedia.Media.VideoProperties = new MediaProperties();
                    }
                    trimmedMedia.Media.VideoProperties.Duration = duration;
                }
            }
        }

        /// <summary>
        /// The channel above an item (the item itself when it is one); null when there is none.
        /// A playlist's sector is in the channel of the segment it plays.
        /// </summary>
        public static IPresenterItemChannel GetParentChannel(IPresenterItem presenterItem)
        {
            IPresenterItem item = presenterItem;
            while (item != null && !(item is IPresenterItemChannel))
            {
                IPresenterItemSector sector = item as IPresenterItemSector;
                IPresenterItemSection section = item as IPresenterItemSection;
                IPlaylistSector playlistSector = item as IPlaylistSector;
                if (playlistSector != null && playlistSector.PresenterItem != null)
                {
                    item = playlistSector.PresenterItem;
                }
                else if (item.Parent != null)
                {
                    item = item.Parent;
                }
                else if (sector != null && sector.ParentSection != null)
                {
                    item = sector.ParentSection;
                }
                else if (section != null && section.ParentDocument != null)
                {
                    item = section.ParentDocument;
                }
                else
                {
                    // A server's item reached without its channel (a playlist's segment, whose
                    // match is in no collection) is in the channel that its reference names.
                    IPresenterContext context = item.PresenterContext;
                    DCPReference reference = item.ContentReference;
                    item = context != null && context.IsWeb && reference != null && reference.PoolId != 0
                        ? context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(reference.PoolId))
                        : null;
                }
            }
            return item as IPresenterItemChannel;
        }

        /// <summary>
        /// The segment of a match with the given id; null when the match has none.
        /// </summary>
        public static IPresenterItemSegment FindSegment(long segmentId, IPresenterItemMatch match)
        {
            return match.SceneList.SelectMany(scene => scene.SegmentList).FirstOrDefault(segment => segment.Id == segmentId);
        }

        /// <summary>
        /// The item of a document that a content reference names: the document, one of its
        /// sections, or a sector of one; null when the document has no such item.
        /// </summary>
        public static IPresenterItem FindPresenterItem(DCPReference contentReference, IPresenterItemDocument document)
        {
            if (contentReference.IsMatch)
            {
                return contentReference.MatchId == document.Id ? document : null;
            }
            IPresenterItemSection section = document.SectionList.FirstOrDefault(s => s.Id == contentReference.SceneId);
            if (section == null || contentReference.IsScene)
            {
                return section;
            }
            return section.SectorList.FirstOrDefault(s => s.Id == contentReference.SegmentId);
        }
    }
}
