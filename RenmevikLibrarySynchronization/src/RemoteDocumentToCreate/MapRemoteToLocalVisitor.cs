/*
 * Copies each element's local path fields into the matching remote fields, for every element kind
 * in ILocalVisitor. Each method gets the element's remote interface through
 * Guard.ArgumentNullOrWrongType and writes its Remote properties from the local ones. The
 * constructor keeps no state.
 */
using System;
using Renmevik.Common;
using Renmevik.Model.Session;
using Renmevik.Library.Base;

namespace Renmevik.Library.Synchronization.RemoteDocumentToCreate {
	public class MapRemoteToLocalVisitor : ILocalVisitor
	{
		public MapRemoteToLocalVisitor(IMediaManager mediaManager)
		{
		}

		#region ILocalVisitor implementation
		public virtual void VisitAudioComment (AudioComment comment)
		{
			var remoteComment = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment );
			// Audio and drawing copy only a non-null Uri, so a null local value leaves the
			// existing remote value in place.
			if( comment.AudioURL != null )
				remoteComment.AudioURLRemote = comment.AudioURL;
		}

		public virtual void VisitDocument (Document document)
		{
			var remoteDocument = Guard.ArgumentNullOrWrongType<IDocument>("Document", document );
			// This copy is unconditional, so a null local thumbnail clears the remote one; media,
			// segment and device track property copy the same way.
			remoteDocument.ThumbnailRemote = document.Thumbnail;
		}

		public virtual void VisitDrawing (Drawing drawing)
		{
			var remoteDrawing = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing );
			if( drawing.ImageUri != null )
				remoteDrawing.ImageUriRemote = drawing.ImageUri;
		}

		public virtual void VisitFileDescriptionItem (FileDescriptionItem fileDescItem)
		{
			var remoteFileDescriptionItem = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
			// Here an empty string counts as missing, just as null does.
			if (!String.IsNullOrEmpty(fileDescItem.DownloadURL))
				remoteFileDescriptionItem.DownloadURLRemote = fileDescItem.DownloadURL;
		}

		public virtual void VisitMedia (Media media)
		{
			var remoteMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media );
			remoteMedia.ThumbnailRemote = media.Thumbnail;
			remoteMedia.LocalURLRemote = media.LocalURL;
			remoteMedia.PreviewPDURLRemote = media.PreviewPDURL;
		}

		/// <summary>
		/// Scenes and overlays are left unchanged by this visitor.
		/// </summary>
		public virtual void VisitScene (Scene scene)
		{
		}

		public virtual void VisitSegment (Segment segment)
		{
			var remoteSegment = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment );
			remoteSegment.ThumbnailRemote = segment.Thumbnail;
		}
			
		public virtual void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
		{
			var remoteDTP = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);
			remoteDTP.ThumbnailRemote = dtp.Thumbnail;
		}

		public virtual void VisitGraphicDataOverlay(GraphicDataOverlay go)
		{
		}

		#endregion
	}
}
