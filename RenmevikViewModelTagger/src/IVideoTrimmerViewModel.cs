using System;
using System.ComponentModel;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// View model for video trimming and export.
	/// This viewmodel has the playback operations from IMainViewModel and in addition can export parts
	/// of single video recordings to a video file.
	/// The export property CueIn and CueOut are specific for this viewmodel.
	/// </summary>
	public interface IVideoTrimmerViewModel : IMainViewModel, INotifyPropertyChanged
	{
		/// <summary>
		/// True when an export can be started with Start.
		/// </summary>
		bool CanStart { get; }

		/// <summary>
		/// True while an export is running and Cancel can stop it.
		/// </summary>
		bool CanCancel { get; }

		/// <summary>
		/// The current conversion progress to the video output file.
		/// Value between 0 and 1.
		/// Returns 1 when not converting.
		/// </summary>
		float ConversionProgress { get; }

		/// <summary>
		/// Starts exporting the range from CueIn to CueOut to a video file.
		/// </summary>
		void Start();

		/// <summary>
		/// Raised with the resulting presenter item when the export succeeds.
		/// </summary>
		event EventHandler<IPresenterItem> Finished;

		/// <summary>
		/// Raised with the cause when the export fails; LastError holds the same failure.
		/// </summary>
		event EventHandler<Exception> Failed;

		/// <summary>
		/// Get/set the CueIn property of the export. Exports result in a PresenterItem with this cue in.
		/// Immediately setting this property starts playback at this position
		/// </summary>
		/// <value>The cue in as measured from the beginning of the movie in milliseconds.</value>
		long CueIn { get; set; }


		/// <summary>
		/// Get/set the CueOut property of the export. Exports result in a PresenterItem with this cue out.
		/// Immediately setting this property starts playback at this position
		/// </summary>
		/// <value>The cue out as measured from the beginning of the movie in milliseconds.</value>
		long CueOut { get; set; }

		/// <summary>
		/// The Exception that indicates why the last export failed. Null if it didnt.
		/// </summary>
		Exception LastError { get; }

		/// <summary>
		/// Cancel the export of the output file.
		/// </summary>
		void Cancel ();

		/// <summary>
		/// Raised once an export has been stopped through Cancel.
		/// </summary>
		event EventHandler Canceled;

	}
}
