using Renmevik.Model.Presenter;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Contract for the live replay screen. It combines live capture with an optional shared
	/// tagging session and a review of the result.
	/// </summary>
	public interface ILiveReplayViewModel : INotifyPropertyChanged
	{
		#region Events

		/// <summary>
		/// Raised when the user wants to open the Event Button settings.
		/// </summary>
		event OpenEventButtonSettingsHandler OpenEventButtonSettingsRequested;

		#endregion Events

		#region Properties

		ILiveDocumentViewModel LiveDocumentViewModel { get; }

		ILiveCollaborationViewModel LiveCollaborationViewModel { get; }

		/// <summary>
		/// Settable, so a host without collaboration support can turn that part off.
		/// </summary>
		bool SupportsLiveCollaboration { get; set; }

		#endregion Properties

		#region Methods

		void LoadFromConfiguration(ILiveReplayConfiguration configuration);

		void OpenEventButtonSettingsPage();

		#endregion Methods

		#region Properties

		ILiveReplayConfiguration Configuration { get; }

		/// <summary>
		/// Reports whether Connect may be called now.
		/// </summary>
		bool CanTryConnect { get; }

		Task Connect();

		/// <summary>
		/// True only during the InPreview state (don't be confused with the IsPreview property of the drawing view model).
		/// </summary>
		bool IsInPreview { get; }

		/// <summary>
		/// Will get reset + incremented as we are streaming a video into the tagger timeline
		/// </summary>
		float SessionCompletionProgress { get; }

		/// <summary>
		/// Reports whether StartSession may be called now, so the UI can enable its start control.
		/// </summary>
		bool CanStartSession { get; }

		/// <summary>
		/// Called by the tagger UI when the user is ready to start the session.
		/// </summary>
		void StartSession();

		void StopSession();

		/// <summary>
		/// Must return null if no document is available, or if the document is not
		/// in a state where it can be reviewed.
		/// </summary>
		/// <remarks>
		/// This will usually not be the document embedded in the <see cref="ILiveDocumentViewModel"/>,
		/// which will usually be a "LiveDocument", but instead the document returned by storing the
		/// recorded content into DCP.
		/// </remarks>
		IPresenterItemMatch DocumentForReview { get; }

		/// <summary>
		/// Is expected to be true only when DocumentForReview is not null.
		/// </summary>
		bool CanReview { get; }

		/// <summary>
		/// Review is entered and left in pairs, as is idle. The current phase is reported by State.
		/// </summary>
		void EnterReview();

		void ExitReview();

		void EnterIdle();

		void ExitIdle();

		LiveReplayState State { get; }

		/// <summary>
		/// Name of the participant in the shared session.
		/// </summary>
		string Participant { get; set; }

		#endregion Properties
	}
}
