using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Component.Media;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Event handler signature for a full view request
    /// </summary>
    /// <param name="activate">Activate/Desactivate full view mode</param>
    public delegate void FullViewRequestedHandler(bool activate);

    /// <summary>
    /// Event handler signature for a request to edit a text node
    /// </summary>
    /// <param name="textNode">The text node to edit</param>
    /// <param name="time">The media time</param>
    public delegate void EditTextRequestedHandler(ITextNode textNode, DataTime time);

    /// <summary>
    /// Event handler signature for a request to edit the reference measure
    /// </summary>
    /// <param name="measure">The measure to edit</param>
    public delegate void EditReferenceMeasureRequestedHandler(IMeasure measure);

    /// <summary>
    /// The ViewModel for drawing on the video
    /// </summary>
    public interface IDrawingViewModel : IViewModelBase, IUIEventListener, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Event raised when the full view mode is requested
        /// </summary>
        event FullViewRequestedHandler FullViewRequested;

        /// <summary>
        /// Event raised when a text edition is requested
        /// </summary>
        event EditTextRequestedHandler EditTextRequested;

        /// <summary>
        /// Event raised when a reference measure edition is requested
        /// </summary>
        event EditReferenceMeasureRequestedHandler EditReferenceMeasureRequested;

        /// <summary>
        /// Commands for the toolbar actions. Their enabled state follows the matching Can*
        /// properties below.
        /// </summary>
        ICommand ClearCommand { get; }
        ICommand UndoCommand { get; }
        ICommand SelectDrawingToolCommand { get; }
        ICommand SelectColorCommand { get; }
        ICommand SelectPreviousDrawingToolCommand { get; }
        ICommand DeleteSelectedShapesCommand { get; }

        IViewBoxManager ViewBoxManager { get; set; }
        IViewBoxManager ParentViewBoxManager { get; set; }
        double CumulativePixelScale { get; }

        IDrawingDocumentOwner DrawingDocumentOwner { get; set; }
        IGroup DrawingGroup { get; set; }
        /// <summary>
        /// Write-only. The factory is used to create editing-tool view models and is not exposed
        /// back.
        /// </summary>
        IEditingToolFactory EditingToolFactory { set; }
        IEditingToolViewModel EditingToolViewModel { get; }
        IDocumentLocking DocumentLocking { get; set; }

        IDrawingTool CurrentDrawingTool { get; set; }
        IDrawingSettings DrawingSettings { get; set; }
        List<IDrawingTool> DrawingTools { get; }
        IDrawingTool SelectionDrawingTool { get; }
        IDrawingTool ScribbleDrawingTool { get; }
        IDrawingTool LineDrawingTool { get; }
        IDrawingTool ArrowDrawingTool { get; }
        IDrawingTool SmartArrowDrawingTool { get; }
        IDrawingTool EllipseDrawingTool { get; }
        IDrawingTool RectangleDrawingTool { get; }
        IDrawingTool AngleDrawingTool { get; }
        IDrawingTool TextDrawingTool { get; }
        IDrawingTool TimeCodeDrawingTool { get; }
        IDrawingTool MeasureDrawingTool { get; }

        /// <summary>
        /// The palettes list the choices offered. The Current* values reflect the tool that is
        /// currently selected.
        /// </summary>
        List<IDrawingColor> ColorPalette { get; }
        List<double> StrokeThicknessPalette { get; }
        List<double> FontSizePalette { get; }
        Color CurrentColor { get; }
        double CurrentStrokeThickness { get; }
        double CurrentFontSize { get; }

        bool IsActive { get; set; }
        bool CanUndo { get; }
        bool CanRedo { get; }
        bool CanSelectColor { get; }
        bool CanSelectDrawingTool { get; }
        bool CanSelectPreviousDrawingTool { get; }
        bool CanClear { get; }
        bool HasDrawings { get; }
        bool IsWorking { get; }
        bool IsDrawing { get; }
        bool IsToolbarExpanded { get; }
        /// <summary>
        /// These two flags are settable individually, while IsToolbarExpanded is read-only.
        /// </summary>
        bool IsToolbarExpanded1 { get; set; }
        bool IsToolbarExpanded2 { get; set; }
        bool LastActionWasRolledBack { get; set; }
        bool CanModifyStrokeThickness { get; }
        bool CanModifyFontSize { get; }

        void Clear();
        void Undo();
        void SelectColor(IDrawingColor color);
        void SelectStrokeThickness(double strokeThickness);
        void SelectFontSize(double fontSize);
        void ClearSelection();
        void SelectAll();
        void FinishCurrentWork();
        void UpdateMeasures(IMeasure measure);
        void AddKeyword(string keywordString);
        void AddAudioAnnotationAndStartRecording();
        void StopAudioAnnotationRecording();
    }
}
