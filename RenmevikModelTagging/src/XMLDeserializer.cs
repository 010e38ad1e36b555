using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Model.Tagging
{
    /// <summary>
    /// Reads a tagging panel from the content of the element the reader is in, up to that
    /// element's end (where it leaves the reader).
    /// </summary>
    public class XMLDeserializer
    {
        private readonly XmlReader m_reader;

        public XMLDeserializer(XmlReader reader)
        {
            m_reader = reader;
        }

        public void Read(ITaggingPanel taggingPanel)
        {
            taggingPanel.Content.Clear();
            m_reader.MoveToContent();
            while (m_reader.NodeType != XmlNodeType.EndElement && !m_reader.EOF)
            {
                if (m_reader.NodeType == XmlNodeType.Element || m_reader.NodeType == XmlNodeType.Text || m_reader.NodeType == XmlNodeType.CDATA)
                {
                    taggingPanel.Content.Add(XNode.ReadFrom(m_reader));
                }
                else
                {
                    m_reader.Read();
                }
            }
        }
    }
}
