/*
 * Converts attribute and element values of the document XML to and from typed values. Writers
 * leave out null strings and URIs, and readers return null or the given default when an attribute
 * is missing. Numbers, dates and enums are formatted so they parse back to the same value in any
 * culture.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Reads and writes the attribute values of the document XML: a missing attribute stands for
    /// null (or the given default), numbers and dates use the invariant culture.
    /// </summary>
    internal static class DocumentXml
    {
        public static void Write(XmlWriter writer, string name, string value)
        {
            if (value != null)
                writer.WriteAttributeString(name, value);
        }

        /// <summary>
        /// Int arguments also bind to this overload, because int converts implicitly to long.
        /// </summary>
        public static void Write(XmlWriter writer, string name, long value)
        {
            writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void Write(XmlWriter writer, string name, double value)
        {
            // The "R" format writes enough digits for double.Parse to give back the same value.
            writer.WriteAttributeString(name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void Write(XmlWriter writer, string name, DateTime value)
        {
            // The "o" format keeps fractional seconds and the kind or offset, which Date reads
            // back with RoundtripKind.
            writer.WriteAttributeString(name, value.ToString("o", CultureInfo.InvariantCulture));
        }

        public static void Write(XmlWriter writer, string name, Uri value)
        {
            // OriginalString keeps a relative URI as written rather than resolving it.
            if (value != null)
                writer.WriteAttributeString(name, value.OriginalString);
        }

        public static void WriteElement(XmlWriter writer, string name, string value)
        {
            if (value != null)
                writer.WriteElementString(name, value);
        }

        /// <summary>
        /// Loads the element the reader is on (or the first one after it); throws XmlException
        /// when it is not named rootName.
        /// </summary>
        public static XElement LoadRoot(XmlReader reader, string rootName)
        {
            XElement root = XElement.Load(reader);
            if (root.Name.LocalName != rootName)
                throw new XmlException("Expected a " + rootName + " element, found " + root.Name.LocalName);
            return root;
        }

        public static string String(XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute == null ? null : attribute.Value;
        }

        public static string ElementString(XElement element, string name)
        {
            XElement child = element.Element(name);
            return child == null ? null : child.Value;
        }

        /// <summary>
        /// A present attribute that is not a number throws a FormatException instead of falling
        /// back to the default.
        /// </summary>
        public static long Long(XElement element, string name, long defaultValue)
        {
            string value = String(element, name);
            return value == null ? defaultValue : long.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value is parsed as a long and then narrowed by a cast; in an unchecked context a
        /// value outside the int range keeps only its low 32 bits.
        /// </summary>
        public static int Int(XElement element, string name, int defaultValue)
        {
            return (int)Long(element, name, defaultValue);
        }

        public static double Double(XElement element, string name, double defaultValue)
        {
            string value = String(element, name);
            return value == null ? defaultValue : double.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A missing attribute gives DateTime.MinValue, so AuthorSignature dates that were never
        /// written read back as that value.
        /// </summary>
        public static DateTime Date(XElement element, string name)
        {
            string value = String(element, name);
            return value == null ? DateTime.MinValue : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        /// <summary>
        /// A relative path is kept relative, so it can still be resolved against the media root.
        /// </summary>
        public static Uri Uri(XElement element, string name)
        {
            string value = String(element, name);
            return value == null ? null : new Uri(value, UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// Enum.Parse accepts a name, a number, or comma-separated names for flags, and matches
        /// names case-sensitively; an unknown name throws ArgumentException.
        /// </summary>
        public static T Enum<T>(XElement element, string name, T defaultValue) where T : struct
        {
            string value = String(element, name);
            return value == null ? defaultValue : (T)System.Enum.Parse(typeof(T), value);
        }
    }
}
