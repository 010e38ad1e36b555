/*
 * Holds a playlist name, its result limit and an optional query made of a context reference and a
 * search context, and writes them as an Spl element. FromXml reads the same structure back. It
 * rebuilds the context reference from its path string and the search context through
 * SearchContext.ReadXml.
 */
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A playlist whose items are the result of a saved search, limited to MaxResultItemCount.
    /// </summary>
    [DataContract]
    public class SmartPlayList
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int MaxResultItemCount { get; set; }
        [DataMember]
        public SmartPlayListQuery Query { get; set; }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Spl");
            DocumentXml.Write(writer, "Name", Name);
            // Stored under the short element name Max, which FromXml reads with 0 as the default.
            DocumentXml.Write(writer, "Max", MaxResultItemCount);
            if (Query != null)
            {
                writer.WriteStartElement("Query");
                if (Query.Context != null)
                    DocumentXml.Write(writer, "Context", Query.Context.ToPathStringForm());
                if (Query.SearchContext != null)
                    Query.SearchContext.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        internal static SmartPlayList FromXml(XElement element)
        {
            SmartPlayList playlist = new SmartPlayList
            {
                Name = DocumentXml.String(element, "Name"),
                MaxResultItemCount = DocumentXml.Int(element, "Max", 0),
            };
            XElement query = element.Element("Query");
            if (query != null)
            {
                playlist.Query = new SmartPlayListQuery();
                string context = DocumentXml.String(query, "Context");
                // A missing Context leaves Query.Context null, as it was when it was written.
                if (context != null)
                    playlist.Query.Context = new DCPReference(context);
                XElement search = query.Element("SearchContext");
                if (search != null)
                {
                    // A new SearchContext starts with the default sorting, so any part missing
                    // from the XML keeps its default.
                    playlist.Query.SearchContext = new SearchContext();
                    // ReadXml takes an XmlReader, so the element is handed over through
                    // CreateReader, and the using block disposes the reader afterwards.
                    using (XmlReader reader = search.CreateReader())
                        playlist.Query.SearchContext.ReadXml(reader);
                }
            }
            return playlist;
        }
    }
}
