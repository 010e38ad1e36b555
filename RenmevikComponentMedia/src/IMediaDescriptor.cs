using System;


namespace Renmevik.Component.Media
{
	public enum PreviewSource
	{
		HighQuality,
		LowQuality,
		Thumbnail,
		/// <summary>
		/// Falls back to high quality when progressive download is unavailable.
		/// </summary>
		ProgressiveDownloadOrHighQuality, // produce a media descriptor with the highest available
		/// <summary>
		/// GetPreviewSource maps this back to ProgressiveDownloadOrHighQuality for compositions.
		/// </summary>
		Buffer, // special media source when buffering data in memory during progressive download, only valid in MediaDescriptor
		/// <summary>
		/// The sources that MediaDescriptor.GetPreviewSource and the players name besides the ones above.
		/// </summary>
		HighQualityOrProgressiveDownload,
		ProgressiveDownload,
		Streaming,
		Medialess,
		Null,
		Buffered,
		Stream,
		HighDefinition,
		LowDefinition,
		Unknown,
		Match,
		MainViewDrawingSource,
		PreviewDocumentDrawingSource,
		/// <summary>
		/// A player's source unless told otherwise: the media itself (MediaDescriptor falls back to
		/// the streams when there is no media file).
		/// </summary>
		Normal = HighQuality,
		/// <summary>
		/// The source a composition's file renderer reads its videos from: the progressive
		/// download preview, else the media (as Buffer's note says of compositions).
		/// </summary>
		CompositionPath = ProgressiveDownloadOrHighQuality
	}

	// decriptor for a single or a composition of two different timelines
	public interface IMediaDescriptor
	{
		int MediaCount { get; }
		
		bool IsMedialess { get; set; }
		
		/// <summary>
		/// Units are not fixed here; implementations keep them as plain longs.
		/// </summary>
		long CueIn { get; set; }
		long CueOut { get; set; }
		long SyncOffset { get; set; }

		FrameRate FrameRate { get; set; }
		
		VideoOrientationEnum VideoOrientation { get; set; }

		int FrameType { get; set; }

		long MediaDuration { get; set; }

		double PixelAspectRatio { get; set; }

		MediaPathList GetMediaPath(PreviewSource previewSource);

		PreviewSource GetPreviewSource(PreviewSource previewSource);
	}
}
