using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Model.Tagging
{
    /// <summary>
    /// Writes a tagging panel's content into the element the writer is in.
    /// </summary>
    public class XMLSerializer
    {
        private readonly XmlWriter m_writer;

        public XMLSerializer(XmlWriter writer)
        {
            m_writer = writer;
        }

        public void Write(ITaggingPanel taggingPanel)
        {
            foreach (XNode node in taggingPanel.Content)
            {
                node.WriteTo(m_writer);
            }
        }
    }
}
