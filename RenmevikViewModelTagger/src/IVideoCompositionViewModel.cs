/*
 * Declares the video composition view model, which combines the main, timeline, zoom, UI input and
 * export contracts. It holds a document with per-track video view models, a drawing view model, a
 * video player view model and section views. It adds a lock flag, zoom modes, and opening and
 * closing of the document.
 */
using Renmevik.Component.Media;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;
using Renmevik.Windows.Input;

namespace Renmevik.ViewModel.Tagger
{
	public interface IVideoCompositionViewModel : IMainViewModel, IVideoCompositionTimelineViewModel, IZoomViewModel, IUIEventListener, IVideoCompositionExportViewModel
	{
		#region Properties

		int CurrentTrackIndex { get; }

		bool IsLocked { get; set; }

		ViewBoxConstraintMode ViewBoxConstraintModeForShiftAndZoom { get; set; }
		StretchMode StretchModeForInitialZoom { get; set; }


		SectionView[] SectionViews { get; set; }

		IPresenterItemDocument Document { get; }

		IDrawingViewModel DrawingViewModel { get; }

		IVideoPlayerViewModel VideoPlayerViewModel { get; }

		IVideoTrackViewModel[] VideoTrackViewModels { get; }

		IPresenterContext PresenterContext { get; }

		#endregion Properties

		#region Methods

		void OpenDocument();

		void CloseDocument();

		#endregion Methods
	}
}
