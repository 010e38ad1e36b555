using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Creates the segments of the tagger: each in the scene the player is on, from an event button
	/// or a template, saved to the document, with its thumbnail and drawing images made in the
	/// background (each image job is reported by a Started and a Finished event).
	/// </summary>
	public class TaggingViewModel : ViewModelBase, ITaggingViewModel
	{
		#region Events

		public event SegmentImageCreationStartedEventHandler SegmentImageCreationStarted;
		public event SegmentImageCreationFinishedEventHandler SegmentImageCreationFinished;
		public event SegmentUpdatedEventHandler SegmentUpdated;
		public event SegmentCreatedEventHandler SegmentCreated;
		public event SegmentsCreatedEventHandler SegmentsCreated;

		#endregion Events

		#region Construction

		public TaggingViewModel(IVideoPlayerViewModel videoPlayerViewModel, IVideoComponentFactory videoComponentFactory, IDocumentFastUpdateHintFactory fastUpdateHintFactory, TaggingPanel panel)
		{
			m_videoPlayerViewModel = videoPlayerViewModel;
			m_videoComponentFactory = videoComponentFactory;
			m_fastUpdateHintFactory = fastUpdateHintFactory;
			m_panel = panel ?? new TaggingPanel();
			m_importNotebookState = ImportNotebookState.Finished;

			AddLocalCommandBinding(CreateEventCommand,
				new EventHandler<ExecutedRoutedEventArgs>(CreateEvent_Execute),
				new EventHandler<CanExecuteRoutedEventArgs>(CreateEvent_CanExecute));
		}

		#endregion Construction

		#region Properties

		public ICommand CreateEventCommand
		{
			get { return TaggingCommands.CreateEventCommand; }
		}

		public TaggingPanel Panel
		{
			get { return m_panel; }
			set
			{
				m_panel = value;
				RaisePropertyChanged("Panel");
			}
		}

		public IVideoPlayerViewModel VideoPlayerViewModel
		{
			get { return m_videoPlayerViewModel; }
		}

		public bool KeepKeyPositionSelectedOnPlay
		{
			get { return m_keepKeyPositionSelectedOnPlay; }
			set
			{
				m_keepKeyPositionSelectedOnPlay = value;
				RaisePropertyChanged("KeepKeyPositionSelectedOnPlay");
			}
		}

		public ImportNotebookState ImportNotebookState
		{
			get { return m_importNotebookState; }
		}

		public double ImportNotebookProgress
		{
			get { return m_importNotebookProgress; }
		}

		#endregion Properties

		#region CreateEvent command

		/// <summary>
		/// Tags the player's position with the event button given as parameter, else with the
		/// panel's first button.
		/// </summary>
		private void CreateEvent_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			EventButton eventButton = e.Parameter as EventButton;
			if (eventButton == null && m_panel.Tools.Count > 0)
			{
				eventButton = m_panel.Tools[0];
			}

			long position = m_videoPlayerViewModel.VideoFieldPosition;
			if (eventButton == null)
			{
				CreateSegment(String.Empty, position, 0, 0, ColorTag.Default, null, true, true, false);
			}
			else
			{
				if (eventButton.Position.Ticks >= 0)
				{
					position = eventButton.Position.Ticks;
				}
				CreateSegment(eventButton.Label, position, eventButton.Preroll.Ticks, eventButton.Duration.Ticks, eventButton.Color, null, true, true, false);
			}
			e.Handled = true;
		}

		private void CreateEvent_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = GetCurrentScene() != null;
			e.Handled = true;
		}

		#endregion CreateEvent command

		#region Segment creation

		/// <summary>
		/// The segment starts preroll before videoPosition (not before the scene's start nor 0) and
		/// ends duration after that start; it is added to the player's current scene and saved.
		/// Null when the player is on no scene.
		/// </summary>
		public IPresenterItemSegment CreateSegment(string label, long videoPosition, long preroll, long duration, ColorTag color, List<List<string>> keywordList, bool createThumbnail, bool createDrawingImage, bool isTaggingSessionRemoteEvent)
		{
			IPresenterItemScene scene = GetCurrentScene();
			if (scene == null)
			{
				return null;
			}

			long start = videoPosition - preroll;
			long cueIn = System.Math.Max(start, System.Math.Max(scene.CueIn, 0));
			long cueOut = System.Math.Max(start + duration, cueIn);

			IPresenterItemSegment segment = scene.PresenterContext.GlobalCacheManager.PresenterItemFactory.CreateSegment(scene, cueIn, cueOut, label);
			segment.Color = color;
			CopyKeywordListToSegment(segment, keywordList);
			int viewIndex = m_videoPlayerViewModel.GetEnabledViewIndex(scene);
			if (!segment.IsDurationNotZero && viewIndex >= 0)
			{
				// A still shot is a key position to draw on: it gets an empty drawing for the view shown.
				segment.SetViewDrawingDocument(viewIndex, new Renmevik.Model.Drawing.Document { ViewBox = Renmevik.Model.Session.ViewBoxHelper.ComputeViewBoxFromMediaProperties(scene.MediaProperties) });
			}
			SaveNewSegment(segment);

			SegmentCreatedEventHandler handler = SegmentCreated;
			if (handler != null)
			{
				handler(this, new SegmentCreatedEventArgs(segment, isTaggingSessionRemoteEvent));
			}

			CreateImages(segment, createThumbnail, createDrawingImage, null);
			if (!segment.IsDurationNotZero && !m_videoPlayerViewModel.KeepSpecialSectorWhenAddingSector)
			{
				// The new key position, at the playhead, becomes the player's special sector.
				m_videoPlayerViewModel.GotoSector(segment, PlayModeEnum.SetPosition, false);
			}
			return segment;
		}

		/// <summary>
		/// A copy of the template (name, description, colour, keywords, length) starting at
		/// videoPosition in the player's current scene. Null when the player is on no scene.
		/// </summary>
		public IPresenterItemSegment CreateSegment(IPresenterItemSegment segmentTemplate, long videoPosition, bool createThumbnail, bool createDrawingImage)
		{
			IPresenterItemSegment segment = CreateSegmentFromTemplate(GetCurrentScene(), segmentTemplate, videoPosition);
			if (segment == null)
			{
				return null;
			}

			SegmentCreatedEventHandler handler = SegmentCreated;
			if (handler != null)
			{
				handler(this, new SegmentCreatedEventArgs(segment, false));
			}

			CreateImages(segment, createThumbnail, createDrawingImage, null);
			return segment;
		}

		/// <summary>
		/// Each inner list is one keyword (its components in order); a null list adds nothing.
		/// </summary>
		public static void CopyKeywordListToSegment(IPresenterItemSegment segment, List<List<string>> keywordList)
		{
			if (segment == null || keywordList == null)
			{
				return;
			}
			foreach (List<string> keywordComponents in keywordList)
			{
				if (keywordComponents != null && keywordComponents.Count > 0)
				{
					segment.AddKeyword(new Keyword(keywordComponents));
				}
			}
		}

		private IPresenterItemSegment CreateSegmentFromTemplate(IPresenterItemScene scene, IPresenterItemSegment segmentTemplate, long videoPosition)
		{
			if (scene == null || segmentTemplate == null)
			{
				return null;
			}

			long duration = System.Math.Max(segmentTemplate.CueOut - segmentTemplate.CueIn, 0);
			IPresenterItemSegment segment = scene.PresenterContext.GlobalCacheManager.PresenterItemFactory.CreateSegment(scene, videoPosition, videoPosition + duration, segmentTemplate.Name);
			segment.Description = segmentTemplate.Description;
			segment.Color = segmentTemplate.Color;
			if (!segmentTemplate.IsKeywordListNull)
			{
				foreach (Keyword keyword in segmentTemplate.KeywordList)
				{
					segment.AddKeyword(new Keyword(keyword));
				}
			}
			SaveNewSegment(segment);
			return segment;
		}

		private void SaveNewSegment(IPresenterItemSegment segment)
		{
			if (m_fastUpdateHintFactory != null)
			{
				segment.UpdateDB(PresenterItemPropertyEnum.AllProperties, m_fastUpdateHintFactory.CreateSegmentAddedHint(segment));
			}
			else
			{
				segment.UpdateDB(PresenterItemPropertyEnum.AllProperties);
			}
		}

		/// <summary>
		/// The scene the player is on (null on a playlist section or without a document).
		/// </summary>
		private IPresenterItemScene GetCurrentScene()
		{
			if (m_videoPlayerViewModel == null)
			{
				return null;
			}
			return m_videoPlayerViewModel.CurrentSection as IPresenterItemScene;
		}

		#endregion Segment creation

		#region Notebook import

		/// <summary>
		/// Copies the segments of one scene of the notebook into the player's current scene, shifted
		/// by the synchronization: the two scenes' recording times, the notebook scene's start at
		/// synchronizationPosition, or its first event at synchronizationPosition. Refused (empty
		/// list) when the player is on no scene, the scene index is out of range or the notebook is
		/// the open document.
		/// </summary>
		public List<IPresenterItemSegment> ImportNotebook(IPresenterItemMatch notebook, int sceneToImport, SynchronizationMethod synchronizationMethod, long synchronizationPosition, bool createThumbnail, bool createDrawingImage, out bool isImportAllowed)
		{
			var importedSegments = new List<IPresenterItemSegment>();
			IPresenterItemScene destinationScene = GetCurrentScene();
			isImportAllowed = destinationScene != null && notebook != null
				&& sceneToImport >= 0 && sceneToImport < notebook.SceneList.Count
				&& destinationScene.ParentMatch != notebook;
			if (!isImportAllowed)
			{
				return importedSegments;
			}

			IPresenterItemScene sourceScene = notebook.SceneList[sceneToImport];
			var sourceSegments = new List<IPresenterItemSegment>(sourceScene.SegmentList);
			long offset;
			switch (synchronizationMethod)
			{
				case SynchronizationMethod.UseRecordingTime:
					offset = (sourceScene.CreatedDate - destinationScene.CreatedDate).Ticks;
					break;
				case SynchronizationMethod.PlayheadOnFirstScene:
					offset = synchronizationPosition - sourceScene.CueIn;
					break;
				default:
					long firstCueIn = sourceScene.CueIn;
					if (sourceSegments.Count > 0)
					{
						firstCueIn = long.MaxValue;
						foreach (IPresenterItemSegment sourceSegment in sourceSegments)
						{
							firstCueIn = System.Math.Min(firstCueIn, sourceSegment.CueIn);
						}
					}
					offset = synchronizationPosition - firstCueIn;
					break;
			}

			SetImportNotebookState(ImportNotebookState.Importing, 0);
			for (int i = 0; i < sourceSegments.Count; i++)
			{
				IPresenterItemSegment segment = CreateSegmentFromTemplate(destinationScene, sourceSegments[i], sourceSegments[i].CueIn + offset);
				importedSegments.Add(segment);
				SetImportNotebookState(ImportNotebookState.Importing, (double)(i + 1) / sourceSegments.Count);
			}

			SegmentsCreatedEventHandler handler = SegmentsCreated;
			if (handler != null && importedSegments.Count > 0)
			{
				handler(this, new SegmentsCreatedEventArgs(importedSegments));
			}
			foreach (IPresenterItemSegment segment in importedSegments)
			{
				CreateImages(segment, createThumbnail, createDrawingImage, null);
			}
			SetImportNotebookState(ImportNotebookState.Finished, 1);
			return importedSegments;
		}

		private void SetImportNotebookState(ImportNotebookState state, double progress)
		{
			m_importNotebookState = state;
			m_importNotebookProgress = progress;
			RaisePropertyChanged("ImportNotebookState");
			RaisePropertyChanged("ImportNotebookProgress");
		}

		#endregion Notebook import

		#region Images

		public void CreateThumbnailImageAsync(IPresenterItemSector sector)
		{
			CreateImages(sector, true, false, null);
		}

		public void CreateDrawingImageAsync(IPresenterItemSector sector)
		{
			CreateImages(sector, false, true, null);
		}

		public void CreateDrawingImageAndThumbnailAsync(IPresenterItemSector sector, int[] viewIndices)
		{
			CreateImages(sector, true, true, viewIndices);
		}

		/// <summary>
		/// Draws the first view of the sector that has a drawing (else view 0) into an image in
		/// memory.
		/// </summary>
		public void CreateMemoryDrawingImageAsync(IPresenterItemSector sector, CreateMemoryImageCompletedHandler completedHandler, ICreateMemoryImageClientObject clientObject)
		{
			List<int> drawingViewIndices = GetDrawingViewIndices(sector, null);
			int viewIndex = drawingViewIndices.Count > 0 ? drawingViewIndices[0] : 0;
			IImageComposer imageComposer = m_videoComponentFactory.CreateImageComposer();
			imageComposer.CreateMemoryImageAsync(sector.GetViewDrawingDocument(viewIndex), MediaHelper.CreateDrawingImageThumbnailDescriptor(sector, viewIndex, false),
				(image, client) =>
				{
					imageComposer.Dispose();
					completedHandler(image, client);
				}, clientObject);
		}

		/// <summary>
		/// The thumbnail (first view) and the drawing images (of the given views, else of every view
		/// that has a drawing) of a sector, each made in the background between a Started and a
		/// Finished event; the Finished event comes on the dispatcher, after the segment is saved.
		/// </summary>
		private void CreateImages(IPresenterItemSector sector, bool createThumbnail, bool createDrawingImage, int[] viewIndices)
		{
			if (sector == null || m_videoComponentFactory == null)
			{
				return;
			}

			if (createThumbnail)
			{
				RaiseImageCreationStarted(sector);
				Task.Run(() =>
				{
					try
					{
						using (IPresenterItemThumbnailCreator thumbnailCreator = m_videoComponentFactory.CreatePresenterItemThumbnailCreator())
						{
							thumbnailCreator.CreateThumbnail(sector, MediaHelper.CreateThumbnailDescriptor(sector, 0, false));
						}
					}
					finally
					{
						ExtendedDispatcher.Dispatcher.BeginInvoke((Action)(() => FinishImageCreation(sector)));
					}
				});
			}

			if (createDrawingImage)
			{
				foreach (int viewIndex in GetDrawingViewIndices(sector, viewIndices))
				{
					RaiseImageCreationStarted(sector);
					IImageComposer imageComposer = m_videoComponentFactory.CreateImageComposer();
					ThumbnailDescriptor descriptor = MediaHelper.CreateDrawingImageThumbnailDescriptor(sector, viewIndex, false);
					imageComposer.CreateFileImageAsync(sector.GetViewDrawingDocument(viewIndex), descriptor,
						(success, client) =>
						{
							imageComposer.Dispose();
							var segment = sector as IPresenterItemSegment;
							if (success && segment != null)
							{
								segment.SetDrawingImage(viewIndex, descriptor.DestPath);
							}
							ExtendedDispatcher.Dispatcher.BeginInvoke((Action)(() => FinishImageCreation(sector)));
						}, new DrawingImageClient(sector));
				}
			}
		}

		private static List<int> GetDrawingViewIndices(IPresenterItemSector sector, int[] viewIndices)
		{
			var indices = new List<int>();
			foreach (int viewIndex in viewIndices ?? sector.ViewIndices ?? new int[0])
			{
				if (sector.HasViewDrawingDocument(viewIndex))
				{
					indices.Add(viewIndex);
				}
			}
			return indices;
		}

		private void RaiseImageCreationStarted(IPresenterItemSector sector)
		{
			SegmentImageCreationStartedEventHandler handler = SegmentImageCreationStarted;
			if (handler != null)
			{
				handler(this, new SegmentImageEventArgs(sector));
			}
		}

		private void FinishImageCreation(IPresenterItemSector sector)
		{
			var segment = sector as IPresenterItemSegment;
			if (segment != null)
			{
				segment.UpdateDB(PresenterItemPropertyEnum.IPI);
				SegmentUpdatedEventHandler updatedHandler = SegmentUpdated;
				if (updatedHandler != null)
				{
					updatedHandler(this, new SegmentUpdatedEventArgs(segment));
				}
			}

			SegmentImageCreationFinishedEventHandler handler = SegmentImageCreationFinished;
			if (handler != null)
			{
				handler(this, new SegmentImageEventArgs(sector));
			}
		}

		/// <summary>
		/// The sector whose drawing image is made: the image composer's client object (it names it in its log).
		/// </summary>
		private class DrawingImageClient : ICreateFileImageClientObject
		{
			private readonly IPresenterItemSector m_sector;

			public DrawingImageClient(IPresenterItemSector sector)
			{
				m_sector = sector;
			}

			public override string ToString()
			{
				return "drawing image of " + m_sector.Name;
			}
		}

		#endregion Images

		#region Members

		private IVideoPlayerViewModel m_videoPlayerViewModel;
		private IVideoComponentFactory m_videoComponentFactory;
		private IDocumentFastUpdateHintFactory m_fastUpdateHintFactory;
		private TaggingPanel m_panel;
		private bool m_keepKeyPositionSelectedOnPlay;
		private ImportNotebookState m_importNotebookState;
		private double m_importNotebookProgress;

		#endregion Members
	}
}
