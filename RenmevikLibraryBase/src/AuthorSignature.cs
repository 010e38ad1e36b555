using System;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Who last changed an annotation and when.
    /// </summary>
    public class AuthorSignature
    {
        public string Author { get; set; }
        public DateTime ModifiedDate { get; set; }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Signature");
            DocumentXml.Write(writer, "Author", Author);
            DocumentXml.Write(writer, "ModifiedDate", ModifiedDate);
            writer.WriteEndElement();
        }

        internal static AuthorSignature FromXml(XElement element)
        {
            if (element == null)
                return null;
            return new AuthorSignature
            {
                Author = DocumentXml.String(element, "Author"),
                ModifiedDate = DocumentXml.Date(element, "ModifiedDate"),
            };
        }
    }
}
