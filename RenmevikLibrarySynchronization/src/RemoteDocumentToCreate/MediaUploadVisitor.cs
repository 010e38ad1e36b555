/*
 * Schedules a background upload job for each local file an element refers to, using the base
 * class's IsJobScheduledFor and CreateJobFor. Each visit checks that the path is set and not
 * already scheduled before it creates a job, then sets the job's Description to that path, so a
 * path that already has a job is not queued again. Drawing and segment visits catch a missing-file
 * transfer error and log it. Any other exception from those visits, and any exception from the
 * other visits, reaches the caller.
 */
using System;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;

namespace Renmevik.Library.Synchronization.RemoteDocumentToCreate {
	
	public class MediaUploadVisitor : MediaUploadVisitorBase
	{
	    public MediaUploadVisitor(
				IBackgroundTransferManager transferManager, 
				IMediaManager mediaManager, 
				Guid sessionId)
			: base(transferManager, mediaManager, sessionId)
		{
		}

		public override void VisitAudioComment(AudioComment comment)
		{
			var mediaSrc = comment.AudioURL;
			// Description uses OriginalString, the Uri text exactly as it was given.
			if( mediaSrc != null && !this.IsJobScheduledFor(mediaSrc) )
			{
				var job = this.CreateJobFor(mediaSrc);
				job.Description = mediaSrc.OriginalString;
			}
		}

		public override void VisitDocument(Document document)
		{
			//thumbnail for the local 
			if (!String.IsNullOrEmpty(document.Thumbnail) && !this.IsJobScheduledFor(document.Thumbnail))
			{
				var job = this.CreateJobFor(document.Thumbnail);
				job.Description = document.Thumbnail;
			}
		}

		public override void VisitDrawing(Drawing drawing ) {
			try {
				if (drawing.ImageUri != null && !this.IsJobScheduledFor(drawing.ImageUri) )
				{
					var job = this.CreateJobFor(drawing.ImageUri);
					job.Description = drawing.ImageUri.OriginalString;
				}
			} catch (Exception ex) {
				// Only a BackgroundTransferException with code MissingFile is caught. The visit
				// then returns normally and the drawing gets no upload job.
				if ((ex is BackgroundTransferException) && 
						(ex as BackgroundTransferException).Code == BackgroundTransferExceptionCode.MissingFile) {
					LogHelper.LogException(Logger, "Drawing image will not be uploaded since reported missing", ex);
				} else {
					throw;
				}
			}
		}
			
		public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem ) {
			if (!String.IsNullOrEmpty(fileDescItem.DownloadURL) && !this.IsJobScheduledFor(fileDescItem.DownloadURL))
			{
				var job = this.CreateJobFor(fileDescItem.DownloadURL);
				job.Description = fileDescItem.DownloadURL;
			}
		}
			
		/// <summary>
		/// Thumbnail, local URL and preview URL are checked independently, so one media item can
		/// create up to three jobs. Each field is skipped on its own if it is empty or already
		/// scheduled.
		/// </summary>
		public override void VisitMedia(Media media) {
			//thumbnail for the local 
			if (!String.IsNullOrEmpty(media.Thumbnail) && !this.IsJobScheduledFor(media.Thumbnail))
			{
				var job = this.CreateJobFor(media.Thumbnail);
				job.Description = media.Thumbnail;
			}

			//local url
			if (!String.IsNullOrEmpty(media.LocalURL) && !this.IsJobScheduledFor(media.LocalURL))
			{
				var job = this.CreateJobFor(media.LocalURL);
				job.Description = media.LocalURL;
			}
			
			//previewpd url
			if (!String.IsNullOrEmpty(media.PreviewPDURL) && !this.IsJobScheduledFor(media.PreviewPDURL))
			{
				var job = this.CreateJobFor(media.PreviewPDURL);
				job.Description = media.PreviewPDURL;
			}
		}
		
		/// <summary>
		/// Scenes and overlays queue nothing.
		/// </summary>
		public override void VisitScene(Scene scene)
		{
		}
			
		public override void VisitSegment(Segment segment ) {
			try {
			if (!String.IsNullOrEmpty(segment.Thumbnail) && !this.IsJobScheduledFor(segment.Thumbnail))
				{
					var job = this.CreateJobFor(segment.Thumbnail);
					job.Description = segment.Thumbnail;
				}
			} catch (Exception ex) {
			if ((ex is BackgroundTransferException) && 
					(ex as BackgroundTransferException).Code == BackgroundTransferExceptionCode.MissingFile) {
					LogHelper.LogException(Logger, "Thumbnail image will not be uploaded since reported missing", ex);
				} else {
					throw;
				}
			}
		}
			
		public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp ) {
		
			//thumbnail for the local 
			if (!IsPathLocal(dtp.Thumbnail)) { 
				try {
					throw new Exception();
				} catch (Exception) {
				
				}
			}
			// A job is created only for a thumbnail that IsPathLocal accepts; a non-local
			// thumbnail gets no job.
			if (!String.IsNullOrEmpty(dtp.Thumbnail) && IsPathLocal(dtp.Thumbnail) && !this.IsJobScheduledFor(dtp.Thumbnail))
			{
				var job = this.CreateJobFor(dtp.Thumbnail);
				job.Description = dtp.Thumbnail;
			}
		}

		public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
		{
		}
	}
}
