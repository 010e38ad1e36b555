using Renmevik.Component.Media;
using System;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Contract for exporting a video composition, with progress, cancellation and error reporting.
	/// </summary>
	public interface IVideoCompositionExportViewModel
	{
		#region Events

		/// <summary>
		/// Export ends with exactly one of these events.
		/// </summary>
		event ExportFinishedHandler ExportFinished;

		event ExportCancelledHandler ExportCancelled;

		event ExportFailedHandler ExportFailed;

		#endregion Events

		#region Methods

		/// <summary>
		/// Create a video with an audio track containing all the tracks
		/// of the video composition.
		/// </summary>
		void Export();

		/// <summary>
		/// Leads to ExportCancelled, not ExportFailed.
		/// </summary>
		void CancelExport();

		IEncodingProfile EncodingProfile { get; set; }

		IEncodingOptions EncodingOptions { get; set; }

		bool IsExporting { get; set; }

		double ExportProgress { get; }

		VideoCompositionExportState ExportState { get; }

		/// <summary>
		/// Holds the error of the last failed export.
		/// </summary>
		Exception LastError { get; }

		#endregion Methods

		#region Properties

		/// <summary>
		/// When true, timecodes are left out of the exported video.
		/// </summary>
		bool MustHideTimeCodesForExport { get; set; }

		#endregion Properties
	}
}
