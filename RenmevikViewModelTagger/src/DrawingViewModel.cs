/*
 * Owns the drawing tool set, the colour and size palettes, the selection and the undo history for
 * the drawing on the video. Each change follows a fixed order: PushDocument clones the target
 * group's children into a pending snapshot, the change is made, and then Commit moves that
 * snapshot onto the undo stack or Rollback puts it back into the group. Undo pops the newest
 * snapshot and replaces the group's children with it, so each history entry is a full copy rather
 * than a difference. Changing the document owner or the group first finishes the current tool's
 * work, then wipes the history, selection and shown anchors. Settings supply each tool's
 * attributes and the default tool, and each palette choice is written back to the settings per
 * tool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The ViewModel for drawing on the video. It is the event source of the drawing tools: the
	/// view's pointer and keyboard events come in through IUIEventListener (in view space), go out
	/// to the current tool in model space, and the tool's shapes go into the drawing document of
	/// DrawingDocumentOwner (or DrawingGroup when set). Each change is pushed first, then committed
	/// (kept, undoable) or rolled back (the document restored as it was).
	/// A shape just drawn is selected and the selection tool takes over (a click on an empty place
	/// goes back to the drawing tool); hit tests find the top shape under a point (or an anchor of
	/// a selected shape within the anchor touch size), and the shapes lying inside a rectangle.
	/// </summary>
	public class DrawingViewModel : DisposableViewModelBase, IDrawingViewModel, IDrawingEventSource
	{
		#region Fields

		private readonly IVideoPlayerViewModel m_videoPlayerViewModel;
		private readonly ICaptureComponentFactory m_captureComponentFactory;
		private IDrawingSettings m_drawingSettings;
		private IDrawingDocumentOwner m_drawingDocumentOwner;
		private IGroup m_drawingGroup;
		private IDrawingTool m_currentDrawingTool;
		/// <summary>
		/// The tool last replaced through the CurrentDrawingTool setter, used by
		/// SelectPreviousDrawingToolCommand.
		/// </summary>
		private IDrawingTool m_previousDrawingTool;
		/// <summary>
		/// The drawing tool the selection tool was pushed over (TryPopDrawingTool goes back to it).
		/// </summary>
		private IDrawingTool m_pushedDrawingTool;
		/// <summary>
		/// Starts true, so the default tool that the constructor selects through DrawingSettings is
		/// activated at once.
		/// </summary>
		private bool m_isActive = true;
		private bool m_isDrawing;
		/// <summary>
		/// IsToolbarExpanded is true only while both this flag and m_isToolbarExpanded2 are set.
		/// </summary>
		private bool m_isToolbarExpanded1;
		private bool m_isToolbarExpanded2;
		/// <summary>
		/// Set by PushDocument and consumed by Commit or Rollback. Null means nothing is pending,
		/// and then Commit adds no undo step.
		/// </summary>
		private List<INode> m_pendingSnapshot;
		/// <summary>
		/// Each entry holds the group's children as they were before one committed change. CanRedo
		/// is always false, so a popped entry is gone for good.
		/// </summary>
		private readonly Stack<List<INode>> m_undoStack = new Stack<List<INode>>();
		private readonly NodeList m_selection = new NodeList();
		/// <summary>
		/// Pairs of a node and an anchor index, added by ShowAnchor and emptied by HideAllAnchors,
		/// ClearSelection and ResetHistory.
		/// </summary>
		private readonly List<KeyValuePair<INode, int>> m_shownAnchors = new List<KeyValuePair<INode, int>>();
		private IEditingToolFactory m_editingToolFactory;
		private IEditingToolViewModel m_editingToolViewModel;
		/// <summary>
		/// Made on the first AddAudioAnnotationAndStartRecording, reused by later calls and
		/// disposed with this view model.
		/// </summary>
		private AudioAnnotationRecorderViewModel m_audioAnnotationRecorderViewModel;

		private ICommand m_clearCommand;
		private ICommand m_undoCommand;
		private ICommand m_selectDrawingToolCommand;
		private ICommand m_selectColorCommand;
		private ICommand m_selectPreviousDrawingToolCommand;
		private ICommand m_deleteSelectedShapesCommand;

		#endregion Fields

		#region Construction/destruction

		public DrawingViewModel(IDocumentLocking documentLocking, IDrawingSettings drawingSettings, IVideoPlayerViewModel videoPlayerViewModel, ICaptureComponentFactory captureComponentFactory)
		{
			DocumentLocking = documentLocking;
			m_videoPlayerViewModel = videoPlayerViewModel;
			m_captureComponentFactory = captureComponentFactory;

			// Tools and palettes have to exist before DrawingSettings is assigned below, because
			// its setter applies settings to every tool and looks colours up in ColorPalette.
			SelectionDrawingTool = new SelectionDrawingTool();
			ScribbleDrawingTool = new ScribbleDrawingTool();
			LineDrawingTool = new LineDrawingTool();
			ArrowDrawingTool = new ArrowDrawingTool();
			SmartArrowDrawingTool = new SmartArrowDrawingTool();
			EllipseDrawingTool = new EllipseDrawingTool();
			RectangleDrawingTool = new RectangleDrawingTool();
			AngleDrawingTool = new AngleDrawingTool();
			TextDrawingTool = new TextDrawingTool();
			TimeCodeDrawingTool = new TimeCodeDrawingTool();
			MeasureDrawingTool = new MeasureDrawingTool();
			DrawingTools = new List<IDrawingTool> { SelectionDrawingTool, ScribbleDrawingTool, LineDrawingTool, ArrowDrawingTool, SmartArrowDrawingTool, EllipseDrawingTool, RectangleDrawingTool, AngleDrawingTool, TextDrawingTool, TimeCodeDrawingTool, MeasureDrawingTool };

			ColorPalette = new List<IDrawingColor>
			{
				new DrawingColor(DrawingColorIdsEnum.Red, new Color(1, 0, 0, 1)),
				new DrawingColor(DrawingColorIdsEnum.Yellow, new Color(1, 1, 0, 1)),
				new DrawingColor(DrawingColorIdsEnum.Green, new Color(0, 1, 0, 1)),
				new DrawingColor(DrawingColorIdsEnum.Blue, new Color(0, 0, 1, 1)),
				new DrawingColor(DrawingColorIdsEnum.Purple, new Color(0.5, 0, 0.5, 1)),
				new DrawingColor(DrawingColorIdsEnum.White, new Color(1, 1, 1, 1)),
				new DrawingColor(DrawingColorIdsEnum.Black, new Color(0, 0, 0, 1)),
				new DrawingColor(DrawingColorIdsEnum.Ruby, new Color(0.88, 0.07, 0.37, 1)),
			};
			StrokeThicknessPalette = new List<double> { 0.5, 1, 2, 4 };
			FontSizePalette = new List<double> { 2, 3, 4, 6 };

			DrawingSettings = drawingSettings;

			// Each binding marks the routed command handled, and CanExecute mirrors the matching
			// Can property; delete needs a non-empty selection.
			AddLocalCommandBinding(ClearCommand, (s, e) => { Clear(); e.Handled = true; }, (s, e) => e.CanExecute = CanClear);
			AddLocalCommandBinding(UndoCommand, (s, e) => { Undo(); e.Handled = true; }, (s, e) => e.CanExecute = CanUndo);
			// A parameter that is not a tool becomes null, which finishes and detaches the current
			// tool and leaves none selected.
			AddLocalCommandBinding(SelectDrawingToolCommand, (s, e) => { CurrentDrawingTool = e.Parameter as IDrawingTool; e.Handled = true; }, (s, e) => e.CanExecute = CanSelectDrawingTool);
			AddLocalCommandBinding(SelectColorCommand, (s, e) => { SelectColor(e.Parameter as IDrawingColor); e.Handled = true; }, (s, e) => e.CanExecute = CanSelectColor);
			// The setter stores the tool it leaves as the new previous tool, so repeated use
			// toggles between two tools; for example, Line, then Arrow, then this command gives
			// Line, and running it again gives Arrow.
			AddLocalCommandBinding(SelectPreviousDrawingToolCommand, (s, e) => { CurrentDrawingTool = m_previousDrawingTool; e.Handled = true; }, (s, e) => e.CanExecute = CanSelectPreviousDrawingTool);
			AddLocalCommandBinding(DeleteSelectedShapesCommand, (s, e) => { DeleteSelectedShapes(); e.Handled = true; }, (s, e) => e.CanExecute = SelectionCount > 0);
		}

		/// <summary>
		/// The current tool finishes its work and is detached before the editing tool view model is
		/// disposed through SetEditingToolViewModel(null).
		/// </summary>
		protected override void DisposeDerived()
		{
			if (m_currentDrawingTool != null)
			{
				m_currentDrawingTool.Finish();
				m_currentDrawingTool.Activate(null);
				m_currentDrawingTool = null;
			}
			SetEditingToolViewModel(null);
			if (m_audioAnnotationRecorderViewModel != null)
			{
				m_audioAnnotationRecorderViewModel.Dispose();
				m_audioAnnotationRecorderViewModel = null;
			}
			m_drawingDocumentOwner = null;
			m_drawingGroup = null;
			base.DisposeDerived();
		}

		#endregion Construction/destruction

		#region Events

		public event FullViewRequestedHandler FullViewRequested;
		public event EditTextRequestedHandler EditTextRequested;
		public event EditReferenceMeasureRequestedHandler EditReferenceMeasureRequested;
		public event MouseDrawingEventHandler MouseMove;
		public event MouseDrawingEventHandler MouseUp;
		public event MouseDrawingEventHandler MouseDown;
		public event KeyEventHandler KeyDown;
		public event KeyEventHandler KeyUp;
		public event CharEventHandler CharPressed;
		public event KeyboardVisibilityChangedHandler KeyboardVisibilityChanged;

		#endregion Events

		#region Commands

		/// <summary>
		/// Each command is created on first access, once per instance; the bindings in the
		/// constructor force all six into existence.
		/// </summary>
		public ICommand ClearCommand => m_clearCommand ?? (m_clearCommand = new RoutedCommand("Drawing.Clear", typeof(DrawingViewModel)));
		public ICommand UndoCommand => m_undoCommand ?? (m_undoCommand = new RoutedCommand("Drawing.Undo", typeof(DrawingViewModel)));
		public ICommand SelectDrawingToolCommand => m_selectDrawingToolCommand ?? (m_selectDrawingToolCommand = new RoutedCommand("Drawing.SelectDrawingTool", typeof(DrawingViewModel)));
		public ICommand SelectColorCommand => m_selectColorCommand ?? (m_selectColorCommand = new RoutedCommand("Drawing.SelectColor", typeof(DrawingViewModel)));
		public ICommand SelectPreviousDrawingToolCommand => m_selectPreviousDrawingToolCommand ?? (m_selectPreviousDrawingToolCommand = new RoutedCommand("Drawing.SelectPreviousDrawingTool", typeof(DrawingViewModel)));
		public ICommand DeleteSelectedShapesCommand => m_deleteSelectedShapesCommand ?? (m_deleteSelectedShapesCommand = new RoutedCommand("Drawing.DeleteSelectedShapes", typeof(DrawingViewModel)));

		#endregion Commands

		#region Properties

		public IViewBoxManager ViewBoxManager { get; set; }

		public IViewBoxManager ParentViewBoxManager { get; set; }

		/// <summary>
		/// Model units per logical pixel of the view box in use (1 without one).
		/// </summary>
		public double CumulativePixelScale
		{
			get
			{
				IViewBoxManager manager = ViewBoxManager ?? ParentViewBoxManager;
				// Maps a one-pixel horizontal vector into model space and takes the absolute size
				// of its X, so a mirrored axis still gives a positive scale. For example, a view
				// box mapping 1 view unit to 0.25 model units gives 0.25.
				return manager == null ? 1 : System.Math.Abs(manager.ScaleViewToModel(new Vector2(1, 0)).X);
			}
		}

		public IDrawingDocumentOwner DrawingDocumentOwner
		{
			get { return m_drawingDocumentOwner; }
			set
			{
				if (m_drawingDocumentOwner == value)
					return;
				// The old document's work is finished, and its snapshots are dropped below,
				// because restoring them into the new document would mix the two drawings.
				FinishCurrentWork();
				m_drawingDocumentOwner = value;
				ResetHistory();
				RaisePropertyChanged("DrawingDocumentOwner");
				RaisePropertyChanged("HasDrawings");
			}
		}

		public IGroup DrawingGroup
		{
			get { return m_drawingGroup; }
			set
			{
				if (m_drawingGroup == value)
					return;
				// Same order as for the owner: finish on the old group, switch, then reset the
				// history.
				FinishCurrentWork();
				m_drawingGroup = value;
				ResetHistory();
				RaisePropertyChanged("DrawingGroup");
				RaisePropertyChanged("HasDrawings");
			}
		}

		public IEditingToolFactory EditingToolFactory
		{
			set { m_editingToolFactory = value; }
		}

		public IEditingToolViewModel EditingToolViewModel => m_editingToolViewModel;

		public IDocumentLocking DocumentLocking { get; set; }

		public IDrawingTool CurrentDrawingTool
		{
			get { return m_currentDrawingTool; }
			set
			{
				if (m_currentDrawingTool == value)
					return;
				// Any tool switch, including the one TryPopDrawingTool makes, forgets the pushed
				// tool; PushSelectionTool sets it again after its own switch.
				m_pushedDrawingTool = null;
				if (m_currentDrawingTool != null)
				{
					// The old tool finishes its work and is detached before the new one is
					// attached.
					m_currentDrawingTool.Finish();
					m_currentDrawingTool.Activate(null);
					m_previousDrawingTool = m_currentDrawingTool;
				}
				m_currentDrawingTool = value;
				// An inactive view model stores the tool but attaches it only when IsActive turns
				// true.
				if (m_currentDrawingTool != null && m_isActive)
					m_currentDrawingTool.Activate(this);
				RaisePropertyChanged("CurrentDrawingTool");
				RaisePropertyChanged("CurrentColor");
				RaisePropertyChanged("CurrentStrokeThickness");
				RaisePropertyChanged("CurrentFontSize");
				RaisePropertyChanged("CanModifyStrokeThickness");
				RaisePropertyChanged("CanModifyFontSize");
			}
		}

		/// <summary>
		/// Setting it gives every tool the colour, stroke and font size the settings hold for it
		/// and selects the default tool.
		/// </summary>
		public IDrawingSettings DrawingSettings
		{
			get { return m_drawingSettings; }
			set
			{
				// Null settings leave the tools' attributes and the current tool as they were.
				m_drawingSettings = value;
				if (m_drawingSettings != null)
				{
					foreach (IDrawingTool tool in DrawingTools)
					{
						ApplySettings(tool);
					}
					// A default id that matches no tool in DrawingTools falls back to the scribble
					// tool.
					CurrentDrawingTool = DrawingTools.FirstOrDefault(t => t.Id == m_drawingSettings.DefaultDrawingTool) ?? ScribbleDrawingTool;
				}
				RaisePropertyChanged("DrawingSettings");
			}
		}

		public List<IDrawingTool> DrawingTools { get; private set; }
		public IDrawingTool SelectionDrawingTool { get; private set; }
		public IDrawingTool ScribbleDrawingTool { get; private set; }
		public IDrawingTool LineDrawingTool { get; private set; }
		public IDrawingTool ArrowDrawingTool { get; private set; }
		public IDrawingTool SmartArrowDrawingTool { get; private set; }
		public IDrawingTool EllipseDrawingTool { get; private set; }
		public IDrawingTool RectangleDrawingTool { get; private set; }
		public IDrawingTool AngleDrawingTool { get; private set; }
		public IDrawingTool TextDrawingTool { get; private set; }
		public IDrawingTool TimeCodeDrawingTool { get; private set; }
		public IDrawingTool MeasureDrawingTool { get; private set; }

		public List<IDrawingColor> ColorPalette { get; private set; }
		public List<double> StrokeThicknessPalette { get; private set; }
		public List<double> FontSizePalette { get; private set; }

		public Color CurrentColor
		{
			get
			{
				// The result is null when there is no tool, no line attribute, or a stroke that is
				// not a SolidColorBrush.
				var brush = m_currentDrawingTool?.LineAttribute?.Stroke as SolidColorBrush;
				return brush?.Color;
			}
		}

		public double CurrentStrokeThickness => m_currentDrawingTool?.LineAttribute?.StrokeThickness ?? 0;

		/// <summary>
		/// Tools without a text attribute report 0.
		/// </summary>
		public double CurrentFontSize => TextAttributeOf(m_currentDrawingTool)?.Size ?? 0;

		public bool IsActive
		{
			get { return m_isActive; }
			set
			{
				if (m_isActive == value)
					return;
				// Deactivating finishes the tool's work before detaching it; activating attaches
				// the same tool again.
				m_isActive = value;
				if (m_currentDrawingTool != null)
				{
					if (m_isActive)
					{
						m_currentDrawingTool.Activate(this);
					}
					else
					{
						m_currentDrawingTool.Finish();
						m_currentDrawingTool.Activate(null);
					}
				}
				RaisePropertyChanged("IsActive");
			}
		}

		public bool CanUndo => m_undoStack.Count > 0;
		public bool CanRedo => false;
		public bool CanSelectColor => m_currentDrawingTool != null && m_currentDrawingTool.LineAttribute != null;
		public bool CanSelectDrawingTool => m_isActive;
		public bool CanSelectPreviousDrawingTool => m_isActive && m_previousDrawingTool != null;
		public bool CanClear => HasDrawings;
		/// <summary>
		/// Unlike EnsureTargetGroup, this test never creates a document, so an owner without one
		/// reports no drawings.
		/// </summary>
		public bool HasDrawings => TargetGroup != null && TargetGroup.ChildCount > 0;
		public bool IsWorking => m_currentDrawingTool != null && m_currentDrawingTool.IsWorking;
		public bool IsDrawing => m_isDrawing;
		public bool IsToolbarExpanded => m_isToolbarExpanded1 && m_isToolbarExpanded2;

		public bool IsToolbarExpanded1
		{
			get { return m_isToolbarExpanded1; }
			set
			{
				m_isToolbarExpanded1 = value;
				RaisePropertyChanged("IsToolbarExpanded1");
				RaisePropertyChanged("IsToolbarExpanded");
			}
		}

		public bool IsToolbarExpanded2
		{
			get { return m_isToolbarExpanded2; }
			set
			{
				m_isToolbarExpanded2 = value;
				RaisePropertyChanged("IsToolbarExpanded2");
				RaisePropertyChanged("IsToolbarExpanded");
			}
		}

		public bool LastActionWasRolledBack { get; set; }

		public bool CanModifyStrokeThickness => m_currentDrawingTool != null && m_currentDrawingTool.LineAttribute != null;

		public bool CanModifyFontSize => TextAttributeOf(m_currentDrawingTool) != null;

		/// <summary>
		/// The group shapes go into: DrawingGroup when set, else the owner's drawing document,
		/// made when the owner has none yet.
		/// </summary>
		private IGroup TargetGroup
		{
			get
			{
				// This getter never creates a document; callers that need one go through
				// EnsureTargetGroup.
				if (m_drawingGroup != null)
					return m_drawingGroup;
				return m_drawingDocumentOwner?.DrawingDocument;
			}
		}

		#endregion Properties

		#region IDrawingViewModel methods

		public void Clear()
		{
			IGroup group = TargetGroup;
			// With nothing to clear, no undo step is recorded.
			if (group == null || group.ChildCount == 0)
				return;
			// The tool finishes first and the selection is dropped, then the snapshot is taken, so
			// one Undo brings every cleared shape back.
			FinishCurrentWork();
			ClearSelection();
			PushDocument(false);
			group.Clear();
			Commit();
		}

		public void Undo()
		{
			if (!CanUndo)
				return;
			// Finishes the tool's work first, because the restore replaces every child the tool
			// might still be editing.
			FinishCurrentWork();
			ClearSelection();
			// The popped list's nodes go into the group themselves; no snapshot of the state being
			// left is kept, since there is no redo.
			Restore(m_undoStack.Pop());
			RaiseHistoryChanged();
		}

		public void SelectColor(IDrawingColor color)
		{
			if (color == null || !CanSelectColor)
				return;
			// Each stroke gets a new brush built from its own Clone() of the palette colour rather
			// than the palette's Color object.
			m_currentDrawingTool.LineAttribute.Stroke = new SolidColorBrush(color.Color.Clone());
			TextAttribute textAttribute = TextAttributeOf(m_currentDrawingTool);
			if (textAttribute != null)
				textAttribute.Stroke = new SolidColorBrush(color.Color.Clone());
			// The choice is persisted under the tool's id and the colour's id, and ApplySettings
			// reads it back on the next settings assignment.
			m_drawingSettings?.PersistColor(m_currentDrawingTool.Id, color.Id);
			RaisePropertyChanged("CurrentColor");
		}

		public void SelectStrokeThickness(double strokeThickness)
		{
			// Only tools with a line attribute take the value, and it is persisted per tool id.
			if (!CanModifyStrokeThickness)
				return;
			m_currentDrawingTool.LineAttribute.StrokeThickness = strokeThickness;
			m_drawingSettings?.PersistStrokeThickness(m_currentDrawingTool.Id, strokeThickness);
			RaisePropertyChanged("CurrentStrokeThickness");
		}

		public void SelectFontSize(double fontSize)
		{
			TextAttribute textAttribute = TextAttributeOf(m_currentDrawingTool);
			// Only text tools take a font size; other tools leave this call without effect.
			if (textAttribute == null)
				return;
			textAttribute.Size = fontSize;
			m_drawingSettings?.PersistFontSize(m_currentDrawingTool.Id, fontSize);
			RaisePropertyChanged("CurrentFontSize");
		}

		public void ClearSelection()
		{
			// Each node's IsSelected flag is reset before the list is emptied, and the shown
			// anchors go with the selection.
			foreach (INode node in m_selection)
				node.IsSelected = false;
			m_selection.Clear();
			HideAllAnchors();
		}

		public void SelectAll()
		{
			IGroup group = TargetGroup;
			// A null group still clears the current selection, because SelectShapes always starts
			// by clearing it.
			SelectShapes(group == null ? new NodeList() : ToNodeList(group.Children));
		}

		public void FinishCurrentWork()
		{
			// Only a tool that reports work in progress is finished; the drawing flag is reset
			// either way.
			if (m_currentDrawingTool != null && m_currentDrawingTool.IsWorking)
				m_currentDrawingTool.Finish();
			m_isDrawing = false;
		}

		public void UpdateMeasures(IMeasure measure)
		{
			IGroup group = TargetGroup;
			if (group == null)
				return;
			// Rescales the other measures from the given one at the current time; no undo step is
			// recorded.
			group.Accept(new UpdateNonReferenceMeasuresVisitor(measure, GetTime()));
			SetDirty();
		}

		/// <summary>
		/// Puts the keyword on the drawing as a text in the text tool's attribute, at the centre of
		/// the view box (one undo step), selected so it can be moved.
		/// </summary>
		public void AddKeyword(string keywordString)
		{
			if (String.IsNullOrEmpty(keywordString) || EnsureTargetGroup() == null)
				return;
			FinishCurrentWork();
			// The text goes to the centre of the view box when it is valid, and otherwise to the
			// model origin.
			var textNode = new TextNode(keywordString, ViewBox.IsValid ? ViewBox.Center : new Vector2(0, 0));
			TextAttribute textAttribute = TextAttributeOf(TextDrawingTool);
			if (textAttribute != null)
			{
				textNode.TextAttribute = textAttribute.Clone();
				// The tool's size is in logical pixels and is converted to model units; for
				// example, size 4 at a pixel scale of 0.25 becomes 1.
				textNode.TextAttribute.Size = TransformLogicalPixelToModel(textAttribute.Size);
			}
			// Pushing before the add and committing after it makes the keyword one undo step.
			PushDocument(true);
			AddShape(textNode);
			Commit();
			// Because the selection tool is pushed, TryPopDrawingTool can return to the tool in
			// use before the keyword was added.
			PushSelectionTool(textNode);
		}

		/// <summary>
		/// Records an audio comment on the item the drawing belongs to (an IDrawingDocumentOwnerExtended's
		/// AnnotatableItem), through the capture factory's microphone, until StopAudioAnnotationRecording.
		/// </summary>
		public void AddAudioAnnotationAndStartRecording()
		{
			// Only owners implementing IDrawingDocumentOwnerExtended provide an item; with any
			// other owner, nothing happens.
			IAnnotatableItem annotatableItem = (m_drawingDocumentOwner as IDrawingDocumentOwnerExtended)?.AnnotatableItem;
			if (annotatableItem == null || m_captureComponentFactory == null)
				return;
			FinishCurrentWork();
			if (m_audioAnnotationRecorderViewModel == null)
				m_audioAnnotationRecorderViewModel = new AudioAnnotationRecorderViewModel(m_captureComponentFactory);
			// The recorder is activated before StartRecord is called.
			m_audioAnnotationRecorderViewModel.Activate(true);
			m_audioAnnotationRecorderViewModel.StartRecord(annotatableItem);
		}

		public void StopAudioAnnotationRecording()
		{
			if (m_audioAnnotationRecorderViewModel == null)
				return;
			m_audioAnnotationRecorderViewModel.StopRecord();
		}

		private void DeleteSelectedShapes()
		{
			IGroup group = TargetGroup;
			if (group == null || m_selection.Count == 0)
				return;
			PushDocument(false);
			// The removal runs over a copy of the selection, and one undo step brings every
			// removed shape back.
			foreach (INode node in m_selection.ToList())
				group.RemoveChild(node);
			ClearSelection();
			Commit();
		}

		#endregion IDrawingViewModel methods

		#region IUIEventListener

		public void RaiseMouseDown(Vector2 position)
		{
			if (!m_isActive)
				return;
			// IsDrawing is set before the tools see the press.
			m_isDrawing = true;
			RaisePropertyChanged("IsDrawing");
			// View positions are turned into model coordinates by ToModel before any tool receives
			// them.
			MouseDown?.Invoke(this, new MouseDrawingEventArgs(ToModel(position)));
		}

		public void RaiseMouseMove(Vector2 position)
		{
			if (!m_isActive)
				return;
			MouseMove?.Invoke(this, new MouseDrawingEventArgs(ToModel(position)));
		}

		public void RaiseMouseUp(Vector2 position)
		{
			if (!m_isActive)
				return;
			// The tools see the release before IsDrawing turns false.
			MouseUp?.Invoke(this, new MouseDrawingEventArgs(ToModel(position)));
			m_isDrawing = false;
			RaisePropertyChanged("IsDrawing");
		}

		/// <summary>
		/// Ends the press in progress as cancelled: the tool rolls its shape back.
		/// </summary>
		public void CancelCurrentWork(Vector2 position)
		{
			// Unlike the Raise methods, this runs even when the view model is inactive, and it
			// passes the cancel flag as true.
			MouseUp?.Invoke(this, new MouseDrawingEventArgs(ToModel(position), true));
			m_isDrawing = false;
			RaisePropertyChanged("IsDrawing");
		}

		/// <summary>
		/// A key pressed on the view (the edited text's keys).
		/// </summary>
		public void RaiseKeyDown(Key key, ModifierKeys modifiers)
		{
			if (m_isActive)
				KeyDown?.Invoke(this, new KeyEventArgs(key, modifiers));
		}

		/// <summary>
		/// A character typed on the view.
		/// </summary>
		public void RaiseChar(char character)
		{
			if (m_isActive)
				CharPressed?.Invoke(this, new CharEventArgs(character));
		}

		public void RaiseKeyboardDisplayed(Rect2 keyboardRect)
		{
			// The state is stored before the event fires, so handlers can read IsKeyboardVisible
			// and KeyboardRect.
			IsKeyboardVisible = true;
			KeyboardRect = keyboardRect;
			KeyboardVisibilityChanged?.Invoke(this, new KeyboardEventArgs(true, keyboardRect));
		}

		public void RaiseKeyboardHidden()
		{
			IsKeyboardVisible = false;
			// The hidden event carries the last rectangle that was shown.
			KeyboardVisibilityChanged?.Invoke(this, new KeyboardEventArgs(false, KeyboardRect));
		}

		#endregion IUIEventListener

		#region IDrawingEventSource

		public DataTime GetTime()
		{
			// The first time part is the current video position; the second is always the one from
			// DataTime.Zero.
			return new DataTime(CurrentVideoPosition, DataTime.Zero.Time2);
		}

		public bool MustCorrectSectionTime()
		{
			return false;
		}

		public DataTime GetSectionTime()
		{
			return GetTime();
		}

		/// <summary>
		/// Keeps the document as it is now, for the Commit (undoable) or Rollback that follows.
		/// </summary>
		public void PushDocument(bool pendingUndo)
		{
			// Makes sure a document exists, so the snapshot and the following AddShape use the
			// same group. A second push before Commit replaces the pending snapshot.
			EnsureTargetGroup();
			m_pendingSnapshot = Snapshot();
		}

		public double TransformLogicalPixelToModel(double value)
		{
			// The absolute value keeps the result non-negative; for example, 8 pixels at a scale
			// of 0.25 gives 2.
			return System.Math.Abs(value * CumulativePixelScale);
		}

		public Rect2 ViewBox
		{
			get
			{
				IViewBoxManager manager = ViewBoxManager ?? ParentViewBoxManager;
				// Without a view box manager, the document's own view box is used, and failing
				// that an empty Rect2 (AddKeyword checks IsValid).
				return manager != null ? manager.ViewBox : (m_drawingDocumentOwner?.DrawingDocument?.ViewBox ?? new Rect2());
			}
		}

		public long CurrentVideoPosition => m_videoPlayerViewModel != null ? m_videoPlayerViewModel.VideoPosition : 0;

		public void AddShape(INode node)
		{
			// Needs either DrawingGroup or an owner; with neither, EnsureTargetGroup returns null
			// and this call throws.
			EnsureTargetGroup().AddChild(node);
		}

		public void Commit()
		{
			// Without a pending snapshot no undo step is added, but measures are still updated and
			// the flags still raised.
			if (m_pendingSnapshot != null)
			{
				m_undoStack.Push(m_pendingSnapshot);
				m_pendingSnapshot = null;
			}
			LastActionWasRolledBack = false;
			UpdateMeasuresOnChange();
			SetDirty();
			RaiseHistoryChanged();
		}

		public void Rollback()
		{
			if (m_pendingSnapshot != null)
			{
				// Restoring replaces the children with the snapshot and clears the selection.
				// Without a pending snapshot the document stays as it is, but
				// LastActionWasRolledBack is still set.
				Restore(m_pendingSnapshot);
				m_pendingSnapshot = null;
			}
			LastActionWasRolledBack = true;
			RaiseHistoryChanged();
		}

		/// <summary>
		/// Goes back to the drawing tool the selection tool was pushed over, if it was.
		/// </summary>
		public bool TryPopDrawingTool()
		{
			if (m_pushedDrawingTool == null)
				return false;
			// The setter clears m_pushedDrawingTool, so each push can be popped only once.
			CurrentDrawingTool = m_pushedDrawingTool;
			return true;
		}

		/// <summary>
		/// Selects the node just drawn, for editing: the selection tool takes over, until
		/// TryPopDrawingTool goes back to the tool in use now.
		/// </summary>
		public void PushSelectionTool(INode node)
		{
			// The current tool is captured before ActivateSelectionTool, because the setter
			// replaces it and clears m_pushedDrawingTool.
			IDrawingTool pushed = m_currentDrawingTool;
			ActivateSelectionTool(node);
			// When the selection tool is already current, the setter returns early and leaves the
			// earlier pushed tool in place. For example, Scribble draws and pushes, so Scribble is
			// kept; a second push from the selection tool keeps Scribble.
			if (pushed != SelectionDrawingTool)
				m_pushedDrawingTool = pushed;
		}

		public void PushSelectionToolSoon(INode node)
		{
			// Here the push happens at once, just as in PushSelectionTool.
			PushSelectionTool(node);
		}

		/// <summary>
		/// Selects the node and makes the selection tool the current one (nothing to go back to).
		/// </summary>
		public void ActivateSelectionTool(INode node)
		{
			SelectShapes(ToNodeList(new[] { node }));
			CurrentDrawingTool = SelectionDrawingTool;
		}

		public void ActivateSelectionToolSoon(INode node)
		{
			ActivateSelectionTool(node);
		}

		public bool RemoveTextNodeIfEmpty(ITextNode textNode)
		{
			// A node counts as empty when Text is null or its value at the current time is empty;
			// a node without a parent is left alone and gives false.
			if (textNode == null || textNode.Parent == null || (textNode.Text != null && !String.IsNullOrEmpty(textNode.Text.GetValue(GetTime()))))
				return false;
			textNode.Parent.RemoveChild(textNode);
			return true;
		}

		/// <summary>
		/// Sets the text the provider edits; a text to edit is also handed to the view
		/// (EditTextRequested), which opens its keyboard or editor.
		/// </summary>
		public void SetEditedTextNode(IEditedTextNodeProvider etnp, ITextNode textNode)
		{
			if (etnp != null)
				etnp.EditedTextNode = textNode;
			// A null node only clears the provider's edited node and raises no event.
			if (textNode != null)
				EditTextRequested?.Invoke(textNode, GetTime());
		}

		/// <summary>
		/// Opens the editing tool the factory makes for the node and the action.
		/// </summary>
		public void RequestSpecialAction(INode node, int specialActionIndex)
		{
			if (m_editingToolFactory == null)
				return;
			// The previous editing tool view model is disposed when the new one replaces it.
			// TargetGroup may be null here, and it is passed on as it is.
			SetEditingToolViewModel(m_editingToolFactory.CreateEditingToolViewModel(TargetGroup, node, specialActionIndex));
		}

		public void RequestFullView(bool activate)
		{
			FullViewRequested?.Invoke(activate);
		}

		/// <summary>
		/// The top shape under the point (within the anchor touch size of its stroke); looking for
		/// anchors (when the settings enable them), the selected shape with the anchor closest to
		/// the point within that size comes first.
		/// </summary>
		public HitTestResult HitTest(Vector2 hitPoint, bool findClosestAnchor)
		{
			NodeList hitNodes = new NodeList();
			IGroup group = TargetGroup;
			if (group == null)
				return new HitTestResult(null, -1, hitNodes);
			// The touch size is converted from pixels to model units; for example, 20 pixels at a
			// scale of 0.25 gives 5. Without settings it is 0.
			double eps = m_drawingSettings != null ? TransformLogicalPixelToModel(m_drawingSettings.AnchorTouchSizeInPixels) : 0;
			// The visitor collects the shapes hit at the current video position, in the group's
			// order.
			group.Accept(new HitTestVisitor(CurrentVideoPosition, hitPoint, eps, new InfinityNodeTimeProvider(), hitNodes));

			if (findClosestAnchor && (m_drawingSettings == null || m_drawingSettings.EnableAnchors))
			{
				INode anchorNode = null;
				int anchorIndex = -1;
				// Starting at eps limits anchors to within the touch size. Because the test uses
				// <=, a later anchor at an equal distance wins; with eps 5 and two anchors both 3
				// away, the second one is chosen.
				double closest = eps;
				foreach (INode node in m_selection)
				{
					List<Vector2> anchors = ShapeAnchors.GetAnchors(node, GetTime());
					for (int i = 0; i < anchors.Count; i++)
					{
						double distance = (anchors[i] - hitPoint).Length();
						if (distance <= closest)
						{
							closest = distance;
							anchorNode = node;
							anchorIndex = i;
						}
					}
				}
				// An anchor hit returns the selected node with the anchor's index; otherwise the
				// index is -1.
				if (anchorNode != null)
					return new HitTestResult(anchorNode, anchorIndex, hitNodes);
			}
			// The last hit is the one drawn on top.
			return new HitTestResult(hitNodes.LastOrDefault(), -1, hitNodes);
		}

		/// <summary>
		/// The shapes shown now that lie wholly inside the rectangle (the top one as Node).
		/// </summary>
		public HitTestResult HitTest(Rect2 hitRect, bool findClosestAnchor)
		{
			NodeList hitNodes = new NodeList();
			IGroup group = TargetGroup;
			if (group != null)
			{
				// The time is taken relative to the group's start, and long.MinValue means no
				// offset. For example, position 5000 with start 2000 gives 3000.
				long time = CurrentVideoPosition - (group.Start == long.MinValue ? 0 : group.Start);
				foreach (INode node in group.Children)
				{
					// Shapes hidden at that time and shapes flagged Temporary are never selected
					// by a rectangle.
					if (!node.IsVisibleAtTime(time, 0) || (node.TempFlags & TempNodeFlags.Temporary) != 0)
						continue;
					List<Vector2> outline = ShapeAnchors.GetOutline(node, new DataTime(time, DataTime.Zero.Time2));
					// A shape with an empty outline is never taken; every outline point must lie
					// inside the rectangle.
					if (outline.Count > 0 && outline.All(p => hitRect.Contains(p)))
						hitNodes.Add(node);
				}
			}
			return new HitTestResult(hitNodes.LastOrDefault(), -1, hitNodes);
		}

		public void SelectShapes(NodeList shapes)
		{
			// The selection is replaced by the given shapes, not added to.
			ClearSelection();
			foreach (INode node in shapes)
			{
				node.IsSelected = true;
				m_selection.Add(node);
			}
		}

		/// <summary>
		/// Sets the selected shapes' times to the current video position.
		/// </summary>
		public void ResetDrawingObjectTimeOnSelectedShapes()
		{
			long position = CurrentVideoPosition;
			foreach (INode node in m_selection)
				node.Shift(position - node.Start);
			SetDirty();
		}

		public void SetDirty()
		{
			RaisePropertyChanged("HasDrawings");
			RaisePropertyChanged("CanClear");
		}

		public void ShowAnchor(INode node, int anchorIndex)
		{
			m_shownAnchors.Add(new KeyValuePair<INode, int>(node, anchorIndex));
		}

		public void HideAllAnchors()
		{
			m_shownAnchors.Clear();
		}

		public void SetAnchorPos(INode node, int index, DataTime time, Vector2 pos)
		{
			ShapeAnchors.SetAnchor(node, index, time, pos);
		}

		public NodeList Selection => m_selection;

		public int SelectionCount => m_selection.Count;

		public void TranslateSelectedShapes(Vector2 offset)
		{
			foreach (INode node in m_selection)
			{
				// Moves each node at the current video position and lets the node commit the
				// change itself; no document undo step is recorded.
				node.Accept(new MoveVisitor(offset, CurrentVideoPosition, null));
				node.Commit();
			}
		}

		public HitTestResult HighlightAnchor(Vector2 pos)
		{
			// A hit test that also looks for the closest anchor of a selected shape.
			return HitTest(pos, true);
		}

		public bool IsKeyboardVisible { get; private set; }

		public Rect2 KeyboardRect { get; private set; }

		#endregion IDrawingEventSource

		#region Helpers

		private Vector2 ToModel(Vector2 position)
		{
			IViewBoxManager manager = ViewBoxManager ?? ParentViewBoxManager;
			// Without a view box manager, view and model coordinates are the same.
			return manager != null ? manager.TransformViewToModel(position) : position;
		}

		private IGroup EnsureTargetGroup()
		{
			// A document is created only when DrawingGroup is unset and the owner has none.
			if (TargetGroup == null && m_drawingDocumentOwner != null)
				m_drawingDocumentOwner.DrawingDocument = new Document();
			return TargetGroup;
		}

		private List<INode> Snapshot()
		{
			IGroup group = TargetGroup;
			// The history keeps the result of Clone() for each child, not the live nodes.
			return group == null ? new List<INode>() : group.Children.Select(n => n.Clone()).ToList();
		}

		private void Restore(List<INode> snapshot)
		{
			// The shapes selected are replaced by the snapshot's copies.
			ClearSelection();
			IGroup group = EnsureTargetGroup();
			if (group == null)
				return;
			// The group is cleared and the snapshot is added in its order, which keeps the top
			// shape last. The snapshot's own nodes enter the group, so each snapshot is restored
			// once: Undo pops it and Rollback nulls it.
			group.Clear();
			foreach (INode node in snapshot)
				group.AddChild(node);
			SetDirty();
		}

		/// <summary>
		/// The first measure of a drawing becomes its reference (in the settings' length unit): the
		/// view is asked for its real length (EditReferenceMeasureRequested, then UpdateMeasures).
		/// The other measures take their lengths from the reference after each change.
		/// </summary>
		private void UpdateMeasuresOnChange()
		{
			IGroup group = TargetGroup;
			if (group == null)
				return;
			var findReference = new FindMeasureVisitor(true);
			// First looks for a measure already marked as the reference.
			group.Accept(findReference);
			IMeasure reference = findReference.FoundMeasure;
			if (reference == null)
			{
				// With none marked, the first measure found becomes the reference, takes the
				// settings' length unit, and the view is asked for its real length.
				var findMeasure = new FindMeasureVisitor(false);
				group.Accept(findMeasure);
				reference = findMeasure.FoundMeasure;
				if (reference == null)
					return;
				reference.IsReference = true;
				if (m_drawingSettings != null)
					reference.Unit = m_drawingSettings.LengthMeasureUnit;
				EditReferenceMeasureRequested?.Invoke(reference);
			}
			// All the other measures then take their lengths from the reference at the current
			// time.
			group.Accept(new UpdateNonReferenceMeasuresVisitor(reference, GetTime()));
		}

		private void ResetHistory()
		{
			// The pending snapshot and the undo entries belong to the old group, so both are
			// dropped.
			m_pendingSnapshot = null;
			m_undoStack.Clear();
			m_selection.Clear();
			m_shownAnchors.Clear();
			RaiseHistoryChanged();
		}

		private void RaiseHistoryChanged()
		{
			RaisePropertyChanged("CanUndo");
		}

		private void SetEditingToolViewModel(IEditingToolViewModel editingToolViewModel)
		{
			// The editing tool being replaced is disposed before the new one is stored.
			if (m_editingToolViewModel != null)
				m_editingToolViewModel.Dispose();
			m_editingToolViewModel = editingToolViewModel;
			RaisePropertyChanged("EditingToolViewModel");
		}

		private static NodeList ToNodeList(IEnumerable<INode> nodes)
		{
			NodeList list = new NodeList();
			list.AddRange(nodes);
			return list;
		}

		private static TextAttribute TextAttributeOf(IDrawingTool tool)
		{
			return (tool as IBaseTextDrawingTool)?.TextAttribute;
		}

		private Color ColorOf(DrawingColorIdsEnum id)
		{
			// An id missing from ColorPalette makes First throw InvalidOperationException.
			return ColorPalette.First(c => c.Id == id).Color.Clone();
		}

		/// <summary>
		/// Gives the tool the colour, stroke thickness and font size the settings keep for it.
		/// </summary>
		private void ApplySettings(IDrawingTool tool)
		{
			DrawingColorIdsEnum color;
			double thickness;
			// The font size stays 0 for tools that have no font size in the settings.
			double fontSize = 0;
			switch (tool.Id)
			{
				case DrawingToolIdsEnum.Ellipse: color = m_drawingSettings.EllipseColor; thickness = m_drawingSettings.EllipseStrokeThickness; break;
				case DrawingToolIdsEnum.Rectangle: color = m_drawingSettings.RectangleColor; thickness = m_drawingSettings.RectangleStrokeThickness; break;
				case DrawingToolIdsEnum.Arrow: color = m_drawingSettings.ArrowColor; thickness = m_drawingSettings.ArrowStrokeThickness; break;
				case DrawingToolIdsEnum.Line: color = m_drawingSettings.LineColor; thickness = m_drawingSettings.LineStrokeThickness; break;
				case DrawingToolIdsEnum.Scribble: color = m_drawingSettings.ScribbleColor; thickness = m_drawingSettings.ScribbleStrokeThickness; break;
				case DrawingToolIdsEnum.TimeCode: color = m_drawingSettings.TimeCodeColor; thickness = m_drawingSettings.TimeCodeStrokeThickness; fontSize = m_drawingSettings.TimeCodeFontSize; break;
				case DrawingToolIdsEnum.Measure: color = m_drawingSettings.MeasureColor; thickness = m_drawingSettings.MeasureStrokeThickness; fontSize = m_drawingSettings.MeasureFontSize; break;
				case DrawingToolIdsEnum.SmartArrow: color = m_drawingSettings.SmartArrowColor; thickness = m_drawingSettings.SmartArrowStrokeThickness; break;
				case DrawingToolIdsEnum.Angle: color = m_drawingSettings.AngleColor; thickness = m_drawingSettings.AngleStrokeThickness; fontSize = m_drawingSettings.AngleFontSize; break;
				case DrawingToolIdsEnum.Text: color = m_drawingSettings.TextColor; thickness = m_drawingSettings.TextStrokeThickness; fontSize = m_drawingSettings.TextFontSize; break;
				// The selection tool and any other id keep their attributes unchanged.
				default: return;
			}
			// New attributes replace the old ones, and each brush gets its own colour from
			// ColorOf.
			tool.LineAttribute = new LineAttribute { Stroke = new SolidColorBrush(ColorOf(color)), StrokeThickness = thickness };
			// Any tool implementing IBaseTextDrawingTool gets a text attribute with the same
			// colour and the size chosen above.
			if (tool is IBaseTextDrawingTool)
				((IBaseTextDrawingTool)tool).TextAttribute = new TextAttribute { Size = fontSize, Stroke = new SolidColorBrush(ColorOf(color)) };
			// The angle and text tools also take their extra settings: the maximum arc radius and
			// the text input handler factory.
			if (tool is AngleDrawingTool)
				((AngleDrawingTool)tool).MaxArcRadius = m_drawingSettings.AngleMaxArcRadius;
			else if (tool is TextDrawingTool)
				((TextDrawingTool)tool).TextInputHandlerFactory = m_drawingSettings.TextInputHandlerFactory;
		}

		#endregion Helpers
	}
}
