/*
 * Holds the XML nodes read for a tagging panel so that they can be written back unchanged, and can
 * copy them into an independent panel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renmevik.Model.Tagging
{
    /// <summary>
    /// A tagging panel: what XMLDeserializer read of it, written back as it was by XMLSerializer.
    /// </summary>
    public class TaggingPanel : ITaggingPanel
    {
        private readonly List<XNode> m_content = new List<XNode>();

        public List<XNode> Content
        {
            // Returns the live list, so callers change the panel's content directly.
            get { return m_content; }
        }

        public ITaggingPanel Clone()
        {
            TaggingPanel clone = new TaggingPanel();
            clone.m_content.AddRange(m_content.Select(CopyNode));
            return clone;
        }

        /// <summary>
        /// Elements and text nodes are deep-copied. Any other node kind, such as a comment, is
        /// shared between the original and the clone.
        /// </summary>
        private static XNode CopyNode(XNode node)
        {
            XElement element = node as XElement;
            if (element != null)
            {
                return new XElement(element);
            }
            XText text = node as XText;
            return text != null ? new XText(text) : node;
        }
    }
}
