/*
 * Declares the main tagger view model in two layers. ITaggerViewModelBase covers a loaded
 * presenter item document: opening and closing it, presenting the document, a section or a sector
 * in a play mode, stepping to the next or previous sector, playing all sectors and deleting
 * sectors, mostly as Can and Do pairs next to commands. ITaggerViewModel adds child view models
 * for navigation, editing pages, presentation, layout, playback controls and info. It also adds
 * mode and visibility flags, live replay and tagging session hooks, event creation, and busy and
 * progress state.
 */
using Renmevik.Component.Media;
using Renmevik.Component.TaggingSession;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;
using Renmevik.Windows.Input;
using System.Windows.Input;

namespace Renmevik.ViewModel.Tagger
{
	public interface ITaggerViewModel : ITaggerViewModelBase
	{
		#region Events

		event OpenPresenterItemInfoEditorRequestedHandler OpenPresenterItemInfoEditorRequested;

		/// <summary>
		/// Raised only if the video could be successfully stored.
		/// </summary>
		event StillshotTakenHandler StillshotTaken;

		event ImportPresenterItemRequestedHandler ImportPresenterItemRequested;

		#endregion Events

		#region Properties

		ICommand EnterEditKeyPositionCommand { get; }
		ICommand ToggleEditorPaneCommand { get; }
		ICommand HideEditorPaneCommand { get; }

		ICommand TogglePresentationModeCommand { get; }

		ICommand OpenPresenterItemInfoEditorCommand { get; }
		ICommand ClosePresenterItemInfoEditorCommand { get; }

		IPresenterItemNavigatorViewModel PresenterItemNavigatorViewModel { get; }
		IPresenterItemEditorPageControlViewModel PresenterItemInfoEditorPagesViewModel { get; }
		IPresentationViewModel PresentationViewModel { get; }

		/// <summary>
		/// In this block, TaggerLayoutViewModel and VideoCompositionViewModel are the only child
		/// view models with setters, so callers can replace them. The other child view models are
		/// get-only.
		/// </summary>
		ITaggerLayoutViewModel TaggerLayoutViewModel { get; set; }

		IPlaybackControlsViewModel PlaybackControlsViewModel { get; }

		IPresenterItemInfoViewModel PresenterItemInfoViewModel { get; }

		IVideoCompositionViewModel VideoCompositionViewModel { get; set; }

		IPresenterItemDocument LastDocument { get; set; }

		/// <summary>
		/// This property has the same ITaggingSessionClient type that
		/// ILiveCollaborationViewModel.BookDefaultSession returns, so a booked session can be
		/// assigned here.
		/// </summary>
		ITaggingSessionClient TaggingSession { get; set; }

		bool IsLiveReplay { get; set; }

		bool IsSmallDevice { get; set; }

		bool IsDeviceLandscape { get; set; }

		TaggerMode TaggerMode { get; set; }

		EditTarget DrawingTarget { get; set; }

		bool IsInSectorEditMode { get; set; }

		bool IsInSplitScreenMode { get; set; }

		bool PresentationMode { get; set; }

		bool EditorPaneVisible { get; set; }

		string SpecialSectorDeltaTime { get; }

		bool IsDrawingEditingSupported { get; }

		bool IsPlayOptionsVisible { get; set; }

		bool IsPresenterItemInfoEditorVisible { get; set; }

		bool IsTextPropertyEditorVisible { get; set; }

		bool IsMatchNavigatorVisible { get; }

		bool IsFullView { get; set; }

		bool IsNavigationBarVisible { get; }

		#endregion Properties

		#region Methods

		void SetBufferSource(IMediaBufferSource bufferSource);

		/// <summary>
		/// Takes an EventButton, the same type that ILiveReplayConfiguration holds, and returns the
		/// segment it creates.
		/// </summary>
		IPresenterItemSegment AddEvent(EventButton eventDescription);

		void UpdatePresenterItemProperty(IPresenterItem presenterItem, PropertyToEditEnum propertyToEdit, string value);

		void TryToggleFullView();

		void JumpToLive();

		#endregion Methods

		#region Properties

		/// <summary>
		/// Read-only status. IsGrowingDocument and SectorCreationProgress report work in progress
		/// next to IsBusy and IsReady.
		/// </summary>
		bool IsReady { get; }

		bool IsDocumentLoaded { get; }

		bool IsBusy { get; }

		bool IsGrowingDocument { get; }

		SectorCreationProgress SectorCreationProgress { get; }

		#endregion Properties
	}

	/// <summary>
	/// The base contract, built on IMainViewModel. It has no live, layout or mode members;
	/// ITaggerViewModel adds those.
	/// </summary>
	public interface ITaggerViewModelBase : IMainViewModel
	{
		#region Events

		event MedialessDocumentOpenedHandler MedialessDocumentOpened;

		event EmptyDocumentOpenedHandler EmptyDocumentOpened;

		#endregion Events

		#region Properties

		ICommand PresentDocumentCommand { get; }
		ICommand PresentSectorCommand { get; }
		ICommand PresentNextSectorCommand { get; }
		ICommand PresentPreviousSectorCommand { get; }
		ICommand DeleteSectorCommand { get; }
		ICommand ToggleAudioPlayStopCommand { get; }

		ITaggingViewModel TaggingViewModel { get; }

		IDrawingViewModel DrawingViewModel { get; }

		IVideoPlayerViewModel VideoPlayerViewModel { get; }

		IAudioAnnotationPlayerAndRecorderViewModel AudioAnnotationPlayerAndRecorderViewModel { get; }

		IPresenterItemDocument PresenterItemDocument { get; }

		string PreviewImagePath { get; }

		bool IsTemporaryDocument { get; set; }

		bool IsEditable { get; set; }

		bool IsDrawingEnabled { get; set; }

		bool IsSplitscreenEnabled { get; set; }

		bool IsEditing { get; }

		bool CurrentPresenterItemHasAudioComment { get; }

		bool KeepKeyPositionSelectedOnPlay { get; set; }

		bool PauseOnKeyPosition { get; set; }

		bool UseSingleSectorMode { get; set; }

		bool CanCloseDocument { get; }

		#endregion Properties

		#region OpenPresenterItemDocument

		/// <summary>
		/// Opens a document with an initial content reference and a play mode. CloseDocument and
		/// CanCloseDocument are its counterparts.
		/// </summary>
		void OpenDocument(IPresenterItemDocument presenterItemDocument, Library.Base.DCPReference initContentReference, PlayModeEnum playMode);

		#endregion OpenPresenterItemDocument

		#region CloseDocument

		void CloseDocument();

		#endregion CloseDocument

		#region Present PresenterItemDocument

		void PresentDocument(PlayModeEnum playMode);

		#endregion Present PresenterItemDocument

		#region Present Section

		void PresentSection(IPresenterItemSection presenterItemSection, PlayModeEnum playMode);

		#endregion Present Section

		#region Present Sector

		/// <summary>
		/// Every Present method has a Can method with the same arguments, except PresentDocument
		/// and PresentSection, which have none.
		/// </summary>
		void PresentSector(IPresenterItemSector presenterItemSector, PlayModeEnum playMode);

		bool CanPresentSector(IPresenterItemSector presenterItemSector, PlayModeEnum playMode);

		#endregion Present Sector

		#region Present Current Sector

		void PresentCurrentSector(PlayModeEnum playMode);

		bool CanPresentCurrentSector(PlayModeEnum playMode);

		#endregion Present Current Sector

		#region Present Next Sector

		/// <summary>
		/// The eventsOnly flag appears both in the Can check and in the step itself. Pass the same
		/// value to both so that the check matches the action.
		/// </summary>
		void PresentNextSector(PlayModeEnum playMode, bool eventsOnly);

		bool CanPresentNextSector(PlayModeEnum playMode, bool eventsOnly);

		#endregion Present Next Sector

		#region Present Previous Sector

		void PresentPreviousSector(PlayModeEnum playMode, bool eventsOnly);

		bool CanPresentPreviousSector(PlayModeEnum playMode, bool eventsOnly);

		#endregion Present Previous Sector

		#region Play All Sectors

		void PlayAllSectors(bool eventsOnly);

		bool CanPlayAllSectors(bool eventsOnly);

		#endregion Play All Sectors

		#region Delete Sector

		bool DeleteSector(IPresenterItemSector presenterItemSector);

		/// <summary>
		/// Both delete methods return a bool, so callers learn the outcome from the result.
		/// DeleteAllSectors can be narrowed with onlyFilteredItems.
		/// </summary>
		bool DeleteAllSectors(bool onlyFilteredItems);

		#endregion Delete Sector

		#region TogglePlayPause

		void TogglePlayPause();

		#endregion TogglePlayPause
	}
}
