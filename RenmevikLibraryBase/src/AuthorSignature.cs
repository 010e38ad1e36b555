/*
 * Records the author's account id, user name, creation date and modification date, and writes them
 * as attributes of a Signature element and reads them back from it.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Who made an annotation and who changed it last (account id and user name), and when.
    /// </summary>
    public class AuthorSignature
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Dates are written in round-trip "o" format, so reading them back keeps their
        /// DateTimeKind.
        /// </summary>
        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Signature");
            DocumentXml.Write(writer, "UserId", UserId);
            DocumentXml.Write(writer, "UserName", UserName);
            DocumentXml.Write(writer, "CreationDate", CreationDate);
            DocumentXml.Write(writer, "ModifiedDate", ModifiedDate);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A missing Signature element gives no signature rather than an empty one. A missing date
        /// reads as DateTime.MinValue, and a missing UserId reads as 0.
        /// </summary>
        internal static AuthorSignature FromXml(XElement element)
        {
            if (element == null)
                return null;
            return new AuthorSignature
            {
                UserId = DocumentXml.Int(element, "UserId", 0),
                UserName = DocumentXml.String(element, "UserName"),
                CreationDate = DocumentXml.Date(element, "CreationDate"),
                ModifiedDate = DocumentXml.Date(element, "ModifiedDate"),
            };
        }
    }
}
