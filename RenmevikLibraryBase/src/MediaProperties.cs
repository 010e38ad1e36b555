/*
 * Holds video size, duration, frame rate as a numerator/denominator pair, average frame time,
 * pixel aspect ratio and frame type. It has a field-by-field copy and a VideoProperties XML form.
 * FromXml returns null for a missing element and otherwise passes a default for each field: 0 for
 * numbers, 1.0 for the aspect ratio and Undefined for the frame type. These are the same values a
 * new instance starts with.
 */
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Video properties of one media: size, duration and frame timing in reference time units.
    /// </summary>
    public class MediaProperties
    {
        /// <summary>
        /// Written to XML by name, so renaming a member changes how saved properties are read.
        /// Undefined is 0, which is also the value of a new instance.
        /// </summary>
        public enum FrameTypeKind
        {
            Undefined = 0,
            Progressive,
            Interlaced,
            Uncompressed,
            non_stereoscopic_3d
        }

        #region Properties
        public int Width { get; set; }
        public int Height { get; set; }
        public long Duration { get; set; }
        /// <summary>
        /// The frame rate is kept as a fraction, for example 30000 over 1001 for about 29.97 frames
        /// per second, so no precision is lost to a double.
        /// </summary>
        public int FrameRateNumerator { get; set; }
        public int FrameRateDenominator { get; set; }
        public long AverageTimePerFrame { get; set; }
        /// <summary>
        /// Starts at 1.0 so that a new instance and one read without this element agree.
        /// </summary>
        public double PixelAspectRatio { get; set; } = 1.0;
        public FrameTypeKind FrameType { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Every field is a value type, so plain assignment gives an independent copy. A new field
        /// must be added here too.
        /// </summary>
        public void DeepCopyTo(MediaProperties target)
        {
            target.Width = Width;
            target.Height = Height;
            target.Duration = Duration;
            target.FrameRateNumerator = FrameRateNumerator;
            target.FrameRateDenominator = FrameRateDenominator;
            target.AverageTimePerFrame = AverageTimePerFrame;
            target.PixelAspectRatio = PixelAspectRatio;
            target.FrameType = FrameType;
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("VideoProperties");
            DocumentXml.Write(writer, "Width", Width);
            DocumentXml.Write(writer, "Height", Height);
            DocumentXml.Write(writer, "Duration", Duration);
            DocumentXml.Write(writer, "FrameRateNumerator", FrameRateNumerator);
            DocumentXml.Write(writer, "FrameRateDenominator", FrameRateDenominator);
            DocumentXml.Write(writer, "AverageTimePerFrame", AverageTimePerFrame);
            DocumentXml.Write(writer, "PixelAspectRatio", PixelAspectRatio);
            // The frame type is written by enum name, not by number.
            DocumentXml.Write(writer, "FrameType", FrameType.ToString());
            writer.WriteEndElement();
        }

        internal static MediaProperties FromXml(XElement element)
        {
            // A media written without VideoProperties passes null here and gets null back.
            if (element == null)
                return null;
            return new MediaProperties
            {
                Width = DocumentXml.Int(element, "Width", 0),
                Height = DocumentXml.Int(element, "Height", 0),
                Duration = DocumentXml.Long(element, "Duration", 0),
                FrameRateNumerator = DocumentXml.Int(element, "FrameRateNumerator", 0),
                FrameRateDenominator = DocumentXml.Int(element, "FrameRateDenominator", 0),
                AverageTimePerFrame = DocumentXml.Long(element, "AverageTimePerFrame", 0),
                PixelAspectRatio = DocumentXml.Double(element, "PixelAspectRatio", 1.0),
                FrameType = DocumentXml.Enum(element, "FrameType", FrameTypeKind.Undefined),
            };
        }
        #endregion
    }
}
