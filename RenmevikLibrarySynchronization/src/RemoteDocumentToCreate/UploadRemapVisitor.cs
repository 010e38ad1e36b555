/*
 * Rewrites the file paths held by document elements, using the base class's Remap and
 * RemapRootDir. Two settings steer every visit: SourcePath chooses whether a path is read from the
 * element's own field or from the Remote field of its remote interface, and PathToMap chooses
 * which of the two receives the result. Both start as LocalPath, so by default local paths are
 * remapped in place. A visit writes only when Remap returns true, except that drawings and segment
 * thumbnails are reset to null when it returns false. Documents also get a new media root
 * directory, and media items fall back to their local URL when no preview URL is set.
 */
using System;

using Renmevik.Component.ReporterLib;
using Renmevik.Common;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;

namespace Renmevik.Library.Synchronization.RemoteDocumentToCreate {
	
	/// <summary>
	/// An instance keeps SourcePath and PathToMap between visits, so one configured instance
	/// applies the same direction to every element it visits.
	/// </summary>
	public class UploadRemapVisitor : UploadRemapVisitorBase
	{
	    public UploadRemapVisitor(IBackgroundTransferManager transferManager, IMediaManager mediaManager, Guid sessionId)
			: base(transferManager, mediaManager, sessionId)
		{
			// The two settings are independent. For example, SourcePath RemotePath with PathToMap
			// LocalPath reads ThumbnailRemote and writes Thumbnail.
			this.SourcePath = PathType.LocalPath;
			this.PathToMap = PathType.LocalPath;
		}

		// Specify where to get the source paths to map
		public PathType SourcePath { get; set; }
		
		// Specify where to set the new mapped path
		public PathType PathToMap { get; set; }

		public override void VisitAudioComment(AudioComment comment)
		{
			Uri fromPath;
			if( this.SourcePath == PathType.LocalPath )
				fromPath = comment.AudioURL;
			else
			{
				// The remote interface is fetched only in the branches that need it, so with both
				// settings at LocalPath no Guard call is made.
				var remoteComment = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment);
				fromPath = remoteComment.AudioURLRemote;
			}

			Uri toPath;
			// Remap reports through its return value whether a mapping was produced. When it
			// returns false, the audio URL is left as it was rather than cleared.
			if (this.Remap(fromPath, out toPath)) {
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping audio local path --> '{0}'", toPath.OriginalString) );
					comment.AudioURL = toPath;
				}
				else
				{
					var remoteComment = Guard.ArgumentNullOrWrongType<IAudioComment>("AudioComment", comment );
					LogHelper.LogInfo(Logger, string.Format("UploadRemapVisitor: Mapping audio remote path --> '{0}'", toPath.OriginalString ) );
					remoteComment.AudioURLRemote = toPath;
				}
			}
		}
			
		public override void VisitDocument(Document document)
		{
			// Document, attachment, media and thumbnail paths are strings and use a string form of
			// Remap. Audio and drawing paths are Uri values.
			string fromPath;
			if( this.SourcePath == PathType.LocalPath )
				fromPath = document.Thumbnail;
			else
			{
				var remoteDocument = Guard.ArgumentNullOrWrongType<IDocument>("Document", document);
				fromPath = remoteDocument.ThumbnailRemote;
			}

			string toPath;
			if (this.Remap(fromPath, out toPath))
			{
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping document thumbnail local path --> '{0}'", toPath) );
					document.Thumbnail = toPath;
				}
				else
				{
					var remoteDocument = Guard.ArgumentNullOrWrongType<IDocument>("Document", document );
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping document thumbnail remote path --> '{0}'", toPath ) );
					remoteDocument.ThumbnailRemote = toPath;
				}
			}

			//check media root dir
			if( PathToMap == PathType.LocalPath )
			{
				// The root directory is remapped whenever local paths are written, whatever
				// SourcePath is. The old value is kept only for the messages below.
				var mediaRootDir = document.MediaRootDir;
				// The new root is assigned before it is checked. If RemapRootDir yields null or
				// empty, the exception is thrown while the document already holds that empty
				// value.
				document.MediaRootDir = this.RemapRootDir();
				if (string.IsNullOrEmpty(document.MediaRootDir))
					throw ExceptionFactory.CreateException(string.Format("UploadRemapVisitor: Invalid remapping of the Media root dir '{0}' --> '{1}'", mediaRootDir, document.MediaRootDir));
				// Success is logged only after the check passes.
				LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Remapping Media root dir '{0}' --> '{1}'", mediaRootDir, document.MediaRootDir) );
			}
		}

		public override void VisitDrawing(Drawing drawing)
		{
			Uri fromPath;
			if( this.SourcePath == PathType.LocalPath )
				fromPath = drawing.ImageUri;
			else
			{
				var remoteDrawing = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);
				fromPath = remoteDrawing.ImageUriRemote;
			}
			
			Uri toPath;
			if (this.Remap(fromPath, out toPath)) {
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping drawing local path --> '{0}'", toPath.OriginalString) );
					drawing.ImageUri = toPath;
				}
				else
				{
					var remoteDrawing = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing );
					LogHelper.LogInfo(Logger, string.Format("UploadRemapVisitor: Mapping drawing remote path --> '{0}'", toPath.OriginalString ) );
					remoteDrawing.ImageUriRemote = toPath;
				}
			}
			else {
				// When Remap fails, the target image URI is set to null; only the local reset is
				// logged.
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Resetting drawing local path") );
					drawing.ImageUri = null;
				}
				else
				{
					var remoteDrawing = Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing );
					remoteDrawing.ImageUriRemote = null;
				}
			}
		}

		public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
		{
			string fromPath;
			if( this.SourcePath == PathType.LocalPath )
				fromPath = fileDescItem.DownloadURL;
			else
			{
				var remoteFileDescriptionItem = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
				fromPath = remoteFileDescriptionItem.DownloadURLRemote;
			}

			string toPath;
			// As with audio, a failed remap leaves the attachment path as it was.
			if (this.Remap(fromPath, out toPath)) {
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping file attachment local path --> '{0}'", toPath) );
					fileDescItem.DownloadURL = toPath;
				}
				else
				{
					var remoteFileDescriptionItem = Guard.ArgumentNullOrWrongType<IAttachedFile>("FileDescriptionItem", fileDescItem);
					LogHelper.LogInfo(Logger, string.Format("UploadRemapVisitor: Mapping file attachment remote path --> '{0}'", toPath ) );
					remoteFileDescriptionItem.DownloadURLRemote = toPath;
				}
			}
		}
			
		public override void VisitMedia(Media media)
		{
			// fromPath and toPath are reused for all three media fields. Each is reassigned before
			// use, because Remap's out parameter always sets toPath.
			string fromPath;
			//Calculate new thumb path
			if( this.SourcePath == PathType.LocalPath )
				fromPath = media.Thumbnail;
			else
			{
				var remoteMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
				fromPath = remoteMedia.ThumbnailRemote;
			}

			string toPath;
			if (this.Remap(fromPath, out toPath))
			{
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping media thumbnail local path --> '{0}'", toPath) );
					media.Thumbnail = toPath;
				}
				else
				{
					var remoteMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media );
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping media thumbnail remote path --> '{0}'", toPath ) );
					remoteMedia.ThumbnailRemote = toPath;
				}
			}

			// Calculate new local url path and map remote url
			if( this.SourcePath == PathType.LocalPath )
				fromPath = media.LocalURL;
			else
			{
				var remoteMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
				fromPath = remoteMedia.LocalURLRemote;
			}

			// The local URL is remapped before the fallback below reads it, so the fallback copies
			// the new path, not the old one.
			if (this.Remap(fromPath, out toPath))
			{
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping media local url local path --> '{0}'", toPath) );
					media.LocalURL = toPath;
				}
				else
				{
					var remoteMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media );
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping media local url remote path --> '{0}'", toPath) );
					remoteMedia.LocalURLRemote = toPath;
				}
			}

			// Calculate new previewpd url path and map remote url            
			if( this.SourcePath == PathType.LocalPath )
				fromPath = media.PreviewPDURL;
			else
			{
				var remoteMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
				fromPath = remoteMedia.PreviewPDURLRemote;
			}

			if (this.Remap(fromPath, out toPath))
			{
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping media previewpd  local path --> '{0}'", toPath) );
					media.PreviewPDURL = toPath;
				}
				else
				{
					var remoteMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media );
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping media previewpd  remote path --> '{0}'", toPath ) );
					remoteMedia.PreviewPDURLRemote = toPath;
				}
			}

			// fall back to the local url when no previewpd url is set
			if( this.PathToMap == PathType.LocalPath )
			{
				// Example with both settings at LocalPath: if PreviewPDURL is still empty after
				// its own remap step and LocalURL was mapped to a new path P, PreviewPDURL becomes
				// P. Unlike the remote branch, this copy is not logged.
				if (String.IsNullOrEmpty(media.PreviewPDURL))
					media.PreviewPDURL = media.LocalURL;
			}
			else
			{
				// The remote fallback reads and writes only the Remote fields, whatever SourcePath
				// is, and copies LocalURLRemote even when that is null.
				var remoteMedia = Guard.ArgumentNullOrWrongType<IMedia>("Media", media);
				if (String.IsNullOrEmpty(remoteMedia.PreviewPDURLRemote))
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping media previewpd remote path --> '{0}'", remoteMedia.LocalURLRemote ) );
					remoteMedia.PreviewPDURLRemote = remoteMedia.LocalURLRemote;
				}
			}
		}

		
		/// <summary>
		/// Scenes are left unchanged.
		/// </summary>
		public override void VisitScene(Scene scene)
		{
			
		}

		public override void VisitSegment(Segment segment)
		{
			string fromPath;
			if( this.SourcePath == PathType.LocalPath )
				fromPath = segment.Thumbnail;
			else
			{
				var remoteSegment = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment);
				fromPath = remoteSegment.ThumbnailRemote;
			}

			string toPath;
			if (this.Remap(fromPath, out toPath))
			{
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping segment thumbnail local path --> '{0}'", toPath ) );
					segment.Thumbnail = toPath;
				}
				else
				{
					var remoteSegment = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment );
					LogHelper.LogInfo(Logger, string.Format("UploadRemapVisitor: Mapping segment thumbnail remote path --> '{0}'", toPath ) );
					remoteSegment.ThumbnailRemote = toPath;
				}
			}
			else {
				// A failed thumbnail remap sets the target field to null, as for drawings.
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Resetting thumbnail local path") );
				    segment.Thumbnail = null;
				}
				else
				{
					var remoteSegment = Guard.ArgumentNullOrWrongType<ISegment>("Segment", segment );
					remoteSegment.ThumbnailRemote = null;
				}
			}
		}
			
		public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
		{
			string fromPath;
			if( this.SourcePath == PathType.LocalPath )
				fromPath = dtp.Thumbnail;
			else
			{
				var remoteSegment = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp);
				fromPath = remoteSegment.ThumbnailRemote;
			}

			string toPath;
			// A false result leaves the device track thumbnail as it was; it is not set to null
			// the way segment thumbnails are.
			if (this.Remap(fromPath, out toPath))
			{
				if( this.PathToMap == PathType.LocalPath )
				{
					LogHelper.LogInfo( this.Logger, string.Format("UploadRemapVisitor: Mapping DeviceTrackProperty thumbnail local path --> '{0}'", toPath) );
					dtp.Thumbnail = toPath;
				}
				else
				{
					var remoteDTP = Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>("DeviceTrackProperty", dtp );
					LogHelper.LogInfo(Logger, string.Format("UploadRemapVisitor: Mapping DeviceTrackProperty thumbnail remote path --> '{0}'", toPath ) );
					remoteDTP.ThumbnailRemote = toPath;
				}
			}
		}

		public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
		{
		}

		#region Nested type: PathType
		
		/// <summary>
		/// LocalPath selects the element's own properties; RemotePath selects the Remote properties
		/// reached through its remote interface.
		/// </summary>
		public enum PathType
		{
			LocalPath,

			RemotePath,
		}
		#endregion
	}
}
