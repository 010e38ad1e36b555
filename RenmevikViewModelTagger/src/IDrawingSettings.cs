using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.Reporter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Defaults for each drawing tool: font sizes, colors and stroke thicknesses. The Persist*
    /// methods write one tool's chosen value back into its matching property.
    /// </summary>
    public interface IDrawingSettings : ISettings
    {
        /// <summary>
        /// Font size for the angle being drawn
        /// </summary>
        double AngleFontSize { get; set; }
        /// <summary>
        /// Max size for the arc radius for display of angle being drawn
        /// </summary>
        double AngleMaxArcRadius { get; set; }
        /// <summary>
        /// Font size for the text being drawn
        /// </summary>
        double TextFontSize { get; set; }
        /// <summary>
        /// Font size for the measure being drawn
        /// </summary>
        double MeasureFontSize { get; set; }
        /// <summary>
        /// Font size for the time code being drawn
        /// </summary>
        double TimeCodeFontSize { get; set; }
        /// <summary>
        /// relative size [0, 1] of the time code text box
        /// </summary>
        Vector2 RelativeTimeCodeTextBoxSize { get; set; }

        /// <summary>
        /// Enable Anchors or Not
        /// </summary>
        bool EnableAnchors { get; set; }

        /// <summary>
        /// Anchor Size
        /// </summary>
        double AnchorSize { get; set; }

        /// <summary>
        /// Highlight Anchor Size
        /// </summary>
        double HighlightAnchorSize { get; set; }

        /// <summary>
        /// Anchor Touch Size in Pixels
        /// </summary>
        double AnchorTouchSizeInPixels { get; set; }
        
        /// <summary>
        /// Default measurement unit
        /// </summary>
        LengthUnit LengthMeasureUnit { get; set; }
        
        /// <summary>
        /// Define the default drawing tool
        /// </summary>
        DrawingToolIdsEnum DefaultDrawingTool { get; set; }

        /// <summary>
        /// Define the default shape color in UI
        /// </summary>
        DrawingColorIdsEnum EllipseColor { get; set; }

        /// <summary>
        /// Define the default shape color in UI
        /// </summary>
        DrawingColorIdsEnum RectangleColor { get; set; }

        /// <summary>
        /// Define the default shape color in UI
        /// </summary>
        DrawingColorIdsEnum ArrowColor { get; set; }

        /// <summary>
        /// Define the default shape color in UI
        /// </summary>
        DrawingColorIdsEnum LineColor { get; set; }

        /// <summary>
        /// Define the default shape color in UI
        /// </summary>
        DrawingColorIdsEnum MeasureColor { get; set; }

        /// <summary>
        /// Define the default shape color in UI
        /// </summary>
        DrawingColorIdsEnum ScribbleColor { get; set; }

        /// <summary>
        /// Define the default shape color in UI
        /// </summary>
        DrawingColorIdsEnum AngleColor { get; set; }

        /// <summary>
        /// Define the default shape color in UI
        /// </summary>
        DrawingColorIdsEnum TextColor { get; set; }

        /// <summary>
        /// Define the default text color in UI
        /// </summary>
        DrawingColorIdsEnum TimeCodeColor { get; set; }

        /// <summary>
        /// Define the default shape color in UI
        /// </summary>
        DrawingColorIdsEnum SmartArrowColor { get; set; }

        /// <summary>
        /// Define the default shape color in UI
        /// </summary>
        DrawingColorIdsEnum SmartSightColor { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double EllipseStrokeThickness { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double RectangleStrokeThickness { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double ArrowStrokeThickness { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double LineStrokeThickness { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double MeasureStrokeThickness { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double ScribbleStrokeThickness { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double AngleStrokeThickness { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double TextStrokeThickness { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double TimeCodeStrokeThickness { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double SmartArrowStrokeThickness { get; set; }

        /// <summary>
        /// Define the edge default thickness
        /// </summary>
        double SmartSightStrokeThickness { get; set; }

        /// <summary>
        /// The TextInputHandlerFactory
        /// </summary>
        ITextInputHandlerFactory TextInputHandlerFactory { get; set; }

        /// <summary>
        /// Persist the color info of a drawing tool in its setting
        /// </summary>
        /// <param name="tool">The drawing tool id</param>
        /// <param name="color">The drawing color id</param>
        void PersistColor(DrawingToolIdsEnum tool, DrawingColorIdsEnum color);

        /// <summary>
        /// Persist the stroke thickness info of a drawing tool in its setting
        /// </summary>
        /// <param name="tool">The drawing tool id</param>
        /// <param name="thickness">The thickness value</param>
        void PersistStrokeThickness(DrawingToolIdsEnum tool, double thickness);

        /// <summary>
        /// Persist the font size info of a drawing tool in its setting
        /// </summary>
        /// <param name="tool">The drawing tool id</param>
        /// <param name="fontSize">The font size</param>
        void PersistFontSize(DrawingToolIdsEnum tool, double fontSize);
    }
}
