/*
 * Declares the tagging view model that creates segments and their images over a video player. A
 * segment is built from a template, or from an explicit label, position, preroll, duration, color
 * and keyword lists. Notebooks are imported into segments using a synchronization method and
 * position. Image creation is asynchronous and reports through start and finish events; segment
 * changes leave through created, updated and batch-created events.
 */
using Renmevik.ViewModel.Media;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Presenter;
using System.Collections.Generic;
using System.Windows.Input;
using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Tagger
{
	public interface ITaggingViewModel : IViewModelBase
	{
		#region Events

		event SegmentImageCreationStartedEventHandler SegmentImageCreationStarted;

		event SegmentImageCreationFinishedEventHandler SegmentImageCreationFinished;

		event SegmentUpdatedEventHandler SegmentUpdated;

		event SegmentCreatedEventHandler SegmentCreated;

		event SegmentsCreatedEventHandler SegmentsCreated;


		#endregion Events

		#region Properties

		ICommand CreateEventCommand { get; }

		TaggingPanel Panel { get; set; }

		IVideoPlayerViewModel VideoPlayerViewModel { get; }

		bool KeepKeyPositionSelectedOnPlay { get; set; }

		ImportNotebookState ImportNotebookState { get; }

		double ImportNotebookProgress { get; }

		#endregion Properties

		#region Methods

		void CreateThumbnailImageAsync(IPresenterItemSector sector);

		void CreateDrawingImageAsync(IPresenterItemSector sector);

		void CreateDrawingImageAndThumbnailAsync(IPresenterItemSector sector, int[] viewIndices);

		/// <summary>
		/// The memory image variant returns its result through a completion handler and carries a
		/// caller-supplied client object along with the request.
		/// </summary>
		void CreateMemoryDrawingImageAsync(IPresenterItemSector sector, CreateMemoryImageCompletedHandler completedHandler, ICreateMemoryImageClientObject clientObject);

		IPresenterItemSegment CreateSegment(IPresenterItemSegment segmentTemplate, long videoPosition, bool createThumbnail, bool createDrawingImage);

		IPresenterItemSegment CreateSegment(string label, long videoPosition, long preroll, long duration, ColorTag color, List<List<string>> keywordList, bool createThumbnail, bool createDrawingImage, bool isTaggingSessionRemoteEvent);

		/// <summary>
		/// Returns the created segments and also sets isImportAllowed through an out parameter.
		/// Import progress and state are exposed separately by ImportNotebookProgress and
		/// ImportNotebookState.
		/// </summary>
		List<IPresenterItemSegment> ImportNotebook(IPresenterItemMatch notebook, int sceneToImport, SynchronizationMethod synchronizationMethod, long synchronizationPosition, bool createThumbnail, bool createDrawingImage, out bool isImportAllowed);

		#endregion Methods
	}
}
