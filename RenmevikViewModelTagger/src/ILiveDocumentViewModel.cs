using Renmevik.Component.Media;
using Renmevik.Model.Presenter;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Contract for a live capture document. It owns the live document and must be disposed to
	/// release it.
	/// </summary>
	public interface ILiveDocumentViewModel : INotifyPropertyChanged, IDisposable
	{
		#region Events

		/// <summary>
		/// Raised when the <see cref="LiveDocument"/> previously owned by this <see cref="ILiveDocumentViewModel"/> instance
		/// is gonna be disposed and thus discarded. This is a good opportunity for any view to release resources associated
		/// with the live document.
		/// </summary>
		event LiveDocumentClosingHandler LiveDocumentClosing;

		event OpenSourceSettingsHandler OpenSettingsRequested;

		#endregion Events

		#region Properties

		/// <summary>
		/// Holds the identifier of the collection that receives the recorded content.
		/// </summary>
		long DestinationCollection { get; set; }

		#endregion Properties

		#region Methods

		void LoadFromConfiguration(ILiveDocumentConfiguration configuration);

		void OpenSourceSettingsPage();

		#endregion Methods

		#region Properties

		bool HasValidConfiguration { get; }

		ILiveDocumentConfiguration Configuration { get; }

		Task Connect();

		/// <summary>
		/// Defaults to long.MinValue when no position is given. The parameter is a long, so callers
		/// that want an explicit start must pass a real position.
		/// </summary>
		void StartSession(long atPosition = long.MinValue);

		void StopSession();

		LiveSessionState State { get; }

		IClock Clock { get; }

		long Duration { get; }

		IPresenterItemMatch LiveDocument { get; }

		bool CanStartSession { get; }

		bool IsSessionRunning { get; }

		/// <summary>
		/// Streaming, connection and recording each report their own error, so one failure does not
		/// hide another.
		/// </summary>
		Exception StreamingError { get; }

		Exception ConnectionError { get; }

		Exception RecordingError { get; }

		float RecordingProgress { get; }

		#endregion Properties

		#region InterruptRemainingRecording

		/// <summary>
		/// Stops the recording that is still pending after the session has stopped.
		/// </summary>
		void InterruptRemainingRecording();

		#endregion InterruptRemainingRecording
	}
}
