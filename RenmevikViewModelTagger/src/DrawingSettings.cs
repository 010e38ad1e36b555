/*
 * Holds the drawing parameters for each tool (color, stroke thickness and, for labelled tools,
 * font size), plus anchor sizes, the default tool, the length unit and a version string. Most
 * setters store the value and then raise a property-change notification through the BindableObject
 * base, so listeners can react. The anchor, arc-radius, time-code box and version setters only
 * assign the field. The three Persist methods turn a tool id into the matching property, so a
 * caller can update one tool's setting without naming the property. Validate parses the stored
 * version string and then sets it to the current one, and GetObjectData refuses ISerializable
 * serialization.
 */
using Renmevik.Common;
using Renmevik.Math;
using Renmevik.Model.Data;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// This class stores all drawing parameters like colors and type sizes: one per type of drawing
    /// NOTE obviously this class needs to be thread safe since it is shared ACROSS sessions
    /// BEWARE: do not serialize this class directly but use Clone() instead. In this way, the object that serializes and the the object deserializes are decoupled
    /// </summary>

    public class DrawingSettings : BindableObject, IDrawingSettings, IVersionableSettings
    {

        /// <summary>
        /// Default label font size for angle drawings; text, measure and time-code labels below
        /// start from the same 3.5.
        /// </summary>
        private double m_angleFontSize = 3.5;
        /// <summary>
        /// Default upper bound for the angle arc radius; its property setter raises no change
        /// notification.
        /// </summary>
        private double m_angleMaxArcRadius = 8;

        private double m_textFontSize = 3.5;
        private double m_measureFontSize = 3.5;
        private double m_timeCodeFontSize = 3.5;

        /// <summary>
        /// Default time-code text box size as an X/Y pair of 4.5 by 1.2, exposed through
        /// RelativeTimeCodeTextBoxSize without notification.
        /// </summary>
        private Vector2 m_relativeTimeCodeTextBoxSize = new Vector2(4.5, 1.2);
        /// <summary>
        /// Anchors start enabled, and the highlighted size (3) is larger than the normal size (2);
        /// the touch size is kept separately at 12.
        /// </summary>
        private bool m_enableAnchors = true;
        private double m_anchorSize = 2;
        private double m_highlightAnchorSize = 3;
        private double m_anchorTouchSizeInPixels = 12;
        /// <summary>
        /// Initial value of DefaultDrawingTool; assigning the property raises a change
        /// notification.
        /// </summary>
        private DrawingToolIdsEnum m_defaultDrawingTool = DrawingToolIdsEnum.Scribble;


        /// <summary>
        /// Initial color for each tool; PersistColor and the color properties below overwrite these
        /// per tool.
        /// </summary>
        private DrawingColorIdsEnum m_ellipseColor = DrawingColorIdsEnum.White;
        private DrawingColorIdsEnum m_rectangleColor = DrawingColorIdsEnum.Blue;
        private DrawingColorIdsEnum m_arrowColor = DrawingColorIdsEnum.Green;
        /// <summary>
        /// Line and measure colors have no initializer, so they start at the enum's zero value
        /// rather than at a color chosen here.
        /// </summary>
        private DrawingColorIdsEnum m_lineColor;
        private DrawingColorIdsEnum m_measureColor;
        private DrawingColorIdsEnum m_scribbleColor = DrawingColorIdsEnum.Yellow;
        private DrawingColorIdsEnum m_angleColor = DrawingColorIdsEnum.Purple;
        private DrawingColorIdsEnum m_textColor = DrawingColorIdsEnum.Yellow;
        private DrawingColorIdsEnum m_timeCodeColor = DrawingColorIdsEnum.White;
        private DrawingColorIdsEnum m_smartArrowColor = DrawingColorIdsEnum.Green;
        private DrawingColorIdsEnum m_smartSightColor = DrawingColorIdsEnum.Green;

        // Stroke thickness per drawing tool type
        private double m_ellipseStrokeThickness = DefaultThickness;
        private double m_rectangleStrokeThickness = DefaultThickness;
        private double m_arrowStrokeThickness = DefaultThickness;
        private double m_lineStrokeThickness = DefaultThickness;
        private double m_measureStrokeThickness = DefaultThickness;
        private double m_scribbleStrokeThickness = DefaultThickness;
        private double m_angleStrokeThickness = DefaultThickness;
        /// <summary>
        /// Text and time-code strokes start at 0.3, half the 0.6 shared by every other tool.
        /// </summary>
        private double m_textStrokeThickness = 0.3;
        private double m_timeCodeStrokeThickness = 0.3;
        private double m_smartArrowStrokeThickness = DefaultThickness;
        private double m_smartSightStrokeThickness = DefaultThickness;

        /// <summary>
        /// Length measurements start in meters until LengthMeasureUnit is assigned.
        /// </summary>
        private LengthUnit m_lengthMeasureUnit = LengthUnit.Meter;

        /// <summary>
        /// A const is fixed at compile time, so the field initializers above can use it even though
        /// it is declared after them.
        /// </summary>
        const double DefaultThickness = 0.6;

        /// <summary>
        /// Field initializers run before this body, so every default above is already in place when
        /// the constructor body executes.
        /// </summary>
        public DrawingSettings()
        {
            ReadDrawingSettings();
        }

        void ReadDrawingSettings()
        {
        }

        /// <summary>
        /// The field is excluded from formatter serialization, and its property is marked
        /// XmlIgnore, so on a deserialized instance it stays null until it is assigned again at
        /// runtime.
        /// </summary>
        [NonSerialized]
        ITextInputHandlerFactory m_textInputHandlerFactory;

        /// <summary>
        /// A new instance starts at the current version; a loaded instance keeps its stored string
        /// until Validate replaces it.
        /// </summary>
        private string m_version = LATEST_VERSION;
        const string LATEST_VERSION = "1.0";



        /// <summary>
        /// Version of this file. Must increment if you need to break a compatibility.
        /// </summary>
        public string Version
        {
            // Plain storage with no parsing or notification; a malformed string is only detected
            // when Validate parses it.
            get { return m_version; }
            set { m_version = value; }
        }

        /// <summary>
        /// Version saved in this document: allows to access persisted information
        /// in a backwards compatible way.
        /// </summary>
        public void Validate()
        {
            // The System.Version constructor throws for a null or malformed string, so a corrupt
            // stored version makes Validate fail before the version is overwritten.
            Version loadedVersion = new Version(Version);
            Version mostRecentVersion = new Version(LATEST_VERSION);

            // Whatever was loaded, the instance leaves Validate stamped with LATEST_VERSION, for
            // example "1.0".
            Version = LATEST_VERSION;
        }

        #region ISerializable Members

        /// <summary>
        /// Always throws NotSupportedException, so any serialization path that calls GetObjectData
        /// on this instance fails immediately.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region SPECIFIC METHODS
        /// <summary>
        /// Routes the color to the property of the given tool, so that property's change
        /// notification fires; for example, (Arrow, Blue) sets ArrowColor to Blue. Edit,
        /// EllipseBy2Points and any unlisted value are ignored without error.
        /// </summary>
        public void PersistColor(DrawingToolIdsEnum tool, DrawingColorIdsEnum color)
        {
            switch (tool)
            {
                case DrawingToolIdsEnum.Ellipse:
                    this.EllipseColor = color;
                    break;
                case DrawingToolIdsEnum.Rectangle:
                    this.RectangleColor = color;
                    break;
                case DrawingToolIdsEnum.Line:
                    this.LineColor = color;
                    break;
                case DrawingToolIdsEnum.Measure:
                    this.MeasureColor = color;
                    break;
                case DrawingToolIdsEnum.Arrow:
                    this.ArrowColor = color;
                    break;
                case DrawingToolIdsEnum.Angle:
                    this.AngleColor = color;
                    break;
                case DrawingToolIdsEnum.Text:
                    this.TextColor = color;
                    break;
                case DrawingToolIdsEnum.TimeCode:
                    this.TimeCodeColor = color;
                    break;
                case DrawingToolIdsEnum.Scribble:
                    this.ScribbleColor = color;
                    break;
                case DrawingToolIdsEnum.SmartArrow:
                    this.SmartArrowColor = color;
                    break;
                case DrawingToolIdsEnum.SmartSight:
                    this.SmartSightColor = color;
                    break;
                case DrawingToolIdsEnum.Edit:
                case DrawingToolIdsEnum.EllipseBy2Points:
                default:
                    break;

            }
        }

        /// <summary>
        /// Same routing as PersistColor, but for stroke thickness; the value is not range-checked,
        /// so a negative or NaN thickness is stored as given.
        /// </summary>
        public void PersistStrokeThickness(DrawingToolIdsEnum tool, double thickness)
        {
            switch (tool)
            {
                case DrawingToolIdsEnum.Ellipse:
                    this.EllipseStrokeThickness = thickness;
                    break;
                case DrawingToolIdsEnum.Rectangle:
                    this.RectangleStrokeThickness = thickness;
                    break;
                case DrawingToolIdsEnum.Line:
                    this.LineStrokeThickness = thickness;
                    break;
                case DrawingToolIdsEnum.Measure:
                    this.MeasureStrokeThickness = thickness;
                    break;
                case DrawingToolIdsEnum.Arrow:
                    this.ArrowStrokeThickness = thickness;
                    break;
                case DrawingToolIdsEnum.Angle:
                    this.AngleStrokeThickness = thickness;
                    break;
                case DrawingToolIdsEnum.Text:
                    this.TextStrokeThickness = thickness;
                    break;
                case DrawingToolIdsEnum.TimeCode:
                    this.TimeCodeStrokeThickness = thickness;
                    break;
                case DrawingToolIdsEnum.Scribble:
                    this.ScribbleStrokeThickness = thickness;
                    break;
                case DrawingToolIdsEnum.SmartArrow:
                    this.SmartArrowStrokeThickness = thickness;
                    break;
                case DrawingToolIdsEnum.SmartSight:
                    this.SmartSightStrokeThickness = thickness;
                    break;

                case DrawingToolIdsEnum.Edit:
                case DrawingToolIdsEnum.EllipseBy2Points:
                default:
                    break;

            }
        }

        /// <summary>
        /// Only Measure, Angle, Text and TimeCode have font sizes here; any other tool, such as
        /// Ellipse, leaves the settings unchanged.
        /// </summary>
        public void PersistFontSize(DrawingToolIdsEnum tool, double fontSize)
        {
            switch (tool)
            {
                case DrawingToolIdsEnum.Measure:
                    this.MeasureFontSize = fontSize;
                    break;
                case DrawingToolIdsEnum.Angle:
                    this.AngleFontSize = fontSize;
                    break;
                case DrawingToolIdsEnum.Text:
                    this.TextFontSize = fontSize;
                    break;
                case DrawingToolIdsEnum.TimeCode:
                    this.TimeCodeFontSize = fontSize;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Properties

        #region FONTS
        /// <summary>
        /// Setters in this section store the value and raise a change notification on every
        /// assignment, even when the value is the same.
        /// </summary>
        public double AngleFontSize
        {
            get { return m_angleFontSize; }
            set
            {
                m_angleFontSize = value;
                this.RaisePropertyChanged(nameof(AngleFontSize));
            }
        }

        /// <summary>
        /// Unlike the font sizes, this setter only assigns the field and raises no change
        /// notification.
        /// </summary>
        public double AngleMaxArcRadius
        {
            get { return m_angleMaxArcRadius; }
            set { m_angleMaxArcRadius = value; }
        }

        public double TextFontSize
        {
            get { return m_textFontSize; }
            set
            {
                m_textFontSize = value;
                this.RaisePropertyChanged(nameof(TextFontSize));
            }
        }

        public double MeasureFontSize
        {
            get { return m_measureFontSize; }
            set
            {
                m_measureFontSize = value;
                this.RaisePropertyChanged(nameof(MeasureFontSize));
            }
        }

        public double TimeCodeFontSize
        {
            get { return m_timeCodeFontSize; }
            set
            {
                m_timeCodeFontSize = value;
                this.RaisePropertyChanged(nameof(TimeCodeFontSize));
            }
        }

        /// <summary>
        /// Replaces the whole pair and raises no change notification.
        /// </summary>
        public Vector2 RelativeTimeCodeTextBoxSize
        {
            get { return m_relativeTimeCodeTextBoxSize; }
            set { m_relativeTimeCodeTextBoxSize = value; }
        }
        #endregion

        #region ANCHORS
        /// <summary>
        /// The anchor properties only assign their fields: there is no validation and no change
        /// notification.
        /// </summary>
        public bool EnableAnchors
        {
            get { return m_enableAnchors; }
            set { m_enableAnchors = value; }
        }

        public double AnchorSize
        {
            get { return m_anchorSize; }
            set { m_anchorSize = value; }
        }

        public double HighlightAnchorSize
        {
            get { return m_highlightAnchorSize; }
            set { m_highlightAnchorSize = value; }
        }

        public double AnchorTouchSizeInPixels
        {
            get { return m_anchorTouchSizeInPixels; }
            set { m_anchorTouchSizeInPixels = value; }
        }
        #endregion

        /// <summary>
        /// Raises a change notification so listeners see the new default tool.
        /// </summary>
        public DrawingToolIdsEnum DefaultDrawingTool
        {
            get { return m_defaultDrawingTool; }
            set
            {
                m_defaultDrawingTool = value;
                this.RaisePropertyChanged(nameof(DefaultDrawingTool));
            }
        }

        #region COLORS
        /// <summary>
        /// Each color setter is the target of one PersistColor case and raises a notification named
        /// after the property.
        /// </summary>
        public DrawingColorIdsEnum EllipseColor
        {
            get { return m_ellipseColor; }
            set
            {
                m_ellipseColor = value;
                this.RaisePropertyChanged(nameof(EllipseColor));
            }
        }

        public DrawingColorIdsEnum RectangleColor
        {
            get { return m_rectangleColor; }
            set
            {
                m_rectangleColor = value;
                this.RaisePropertyChanged(nameof(RectangleColor));
            }
        }

        public DrawingColorIdsEnum ArrowColor
        {
            get { return m_arrowColor; }
            set
            {
                m_arrowColor = value;
                this.RaisePropertyChanged(nameof(ArrowColor));
            }
        }

        /// <summary>
        /// Returns the enum's zero value until it is assigned, because its field has no
        /// initializer.
        /// </summary>
        public DrawingColorIdsEnum LineColor
        {
            get { return m_lineColor; }
            set
            {
                m_lineColor = value;
                this.RaisePropertyChanged(nameof(LineColor));
            }
        }

        public DrawingColorIdsEnum MeasureColor
        {
            get { return m_measureColor; }
            set
            {
                m_measureColor = value;
                this.RaisePropertyChanged(nameof(MeasureColor));
            }
        }

        public DrawingColorIdsEnum ScribbleColor
        {
            get { return m_scribbleColor; }
            set
            {
                m_scribbleColor = value;
                this.RaisePropertyChanged(nameof(ScribbleColor));
            }
        }

        public DrawingColorIdsEnum AngleColor
        {
            get { return m_angleColor; }
            set
            {
                m_angleColor = value;
                this.RaisePropertyChanged(nameof(AngleColor));
            }
        }

        public DrawingColorIdsEnum TextColor
        {
            get { return m_textColor; }
            set
            {
                m_textColor = value;
                this.RaisePropertyChanged(nameof(TextColor));
            }
        }

        public DrawingColorIdsEnum TimeCodeColor
        {
            get { return m_timeCodeColor; }
            set
            {
                m_timeCodeColor = value;
                this.RaisePropertyChanged(nameof(TimeCodeColor));
            }
        }

        public DrawingColorIdsEnum SmartArrowColor
        {
            get { return m_smartArrowColor; }
            set
            {
                m_smartArrowColor = value;
                this.RaisePropertyChanged(nameof(SmartArrowColor));
            }
        }

        public DrawingColorIdsEnum SmartSightColor
        {
            get { return m_smartSightColor; }
            set
            {
                m_smartSightColor = value;
                this.RaisePropertyChanged(nameof(SmartSightColor));
            }
        }
        #endregion

        #region THICKNESSES
        /// <summary>
        /// Each thickness setter is the target of one PersistStrokeThickness case and notifies
        /// under its own property name.
        /// </summary>
        public double EllipseStrokeThickness
        {
            get { return m_ellipseStrokeThickness; }
            set
            {
                m_ellipseStrokeThickness = value;
                this.RaisePropertyChanged(nameof(EllipseStrokeThickness));
            }
        }

        public double RectangleStrokeThickness
        {
            get { return m_rectangleStrokeThickness; }
            set
            {
                m_rectangleStrokeThickness = value;
                this.RaisePropertyChanged(nameof(RectangleStrokeThickness));
            }
        }

        public double ArrowStrokeThickness
        {
            get { return m_arrowStrokeThickness; }
            set
            {
                m_arrowStrokeThickness = value;
                this.RaisePropertyChanged(nameof(ArrowStrokeThickness));
            }
        }

        public double LineStrokeThickness
        {
            get { return m_lineStrokeThickness; }
            set
            {
                m_lineStrokeThickness = value;
                this.RaisePropertyChanged(nameof(LineStrokeThickness));
            }
        }

        public double MeasureStrokeThickness
        {
            get { return m_measureStrokeThickness; }
            set
            {
                m_measureStrokeThickness = value;
                this.RaisePropertyChanged(nameof(MeasureStrokeThickness));
            }
        }

        public double ScribbleStrokeThickness
        {
            get { return m_scribbleStrokeThickness; }
            set
            {
                m_scribbleStrokeThickness = value;
                this.RaisePropertyChanged(nameof(ScribbleStrokeThickness));
            }
        }

        public double AngleStrokeThickness
        {
            get { return m_angleStrokeThickness; }
            set
            {
                m_angleStrokeThickness = value;
                this.RaisePropertyChanged(nameof(AngleStrokeThickness));
            }
        }

        /// <summary>
        /// Defaults to 0.3 rather than DefaultThickness.
        /// </summary>
        public double TextStrokeThickness
        {
            get { return m_textStrokeThickness; }
            set
            {
                m_textStrokeThickness = value;
                this.RaisePropertyChanged(nameof(TextStrokeThickness));
            }
        }

        /// <summary>
        /// Like TextStrokeThickness, this starts at 0.3.
        /// </summary>
        public double TimeCodeStrokeThickness
        {
            get { return m_timeCodeStrokeThickness; }
            set
            {
                m_timeCodeStrokeThickness = value;
                
                this.RaisePropertyChanged(nameof(TimeCodeStrokeThickness));
            }
        }

        public double SmartArrowStrokeThickness
        {
            get { return m_smartArrowStrokeThickness; }
            set
            {
                m_smartArrowStrokeThickness = value;
                this.RaisePropertyChanged(nameof(SmartArrowStrokeThickness));
            }
        }

        public double SmartSightStrokeThickness
        {
            get { return m_smartSightStrokeThickness; }
            set
            {
                m_smartSightStrokeThickness = value;
                this.RaisePropertyChanged(nameof(SmartSightStrokeThickness));
            }
        }

        #endregion

        /// <summary>
        /// Raises a change notification so that displays of measurements can follow the unit
        /// change.
        /// </summary>
        public LengthUnit LengthMeasureUnit
        {
            get { return m_lengthMeasureUnit; }
            set
            {
                m_lengthMeasureUnit = value;
                this.RaisePropertyChanged(nameof(LengthMeasureUnit));
            }
        }
        #endregion

        /// <summary>
        /// XmlSerializer cannot write interface-typed members, so this runtime-only factory is
        /// excluded from XML output.
        /// </summary>
        [XmlIgnore]
        public ITextInputHandlerFactory TextInputHandlerFactory
        {
            get { return m_textInputHandlerFactory; }
            set { m_textInputHandlerFactory = value; }
        }
    }


}
