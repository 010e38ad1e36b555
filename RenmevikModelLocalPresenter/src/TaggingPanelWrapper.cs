/*
 * Adapts the model TaggingPanel to the library's tagging panel interface, reporting kind eTagging
 * and storing the panel as structured XML inside a "p" element. ReadXml fills the existing
 * m_taggingPanel in place through the model XMLDeserializer. WriteXml emits it through
 * XMLSerializer. ReadStartElement requires the reader to be positioned at that element.
 */
using System.Xml;

namespace Renmevik.Model.LocalPresenter
{
    public class TaggingPanelWrapper : Library.Base.ITaggingPanel, Library.Base.ITaggingPanel2
    {
        private const string TOP_ELEMENT_NAME = "p";

        private Model.Tagging.ITaggingPanel m_taggingPanel = new Model.Tagging.TaggingPanel();

        internal TaggingPanelWrapper()
        {
        }

        public Renmevik.Model.Tagging.ITaggingPanel TaggingPanel
        {
            get
            {
                return this.m_taggingPanel;
            }
            set
            {
                this.m_taggingPanel = value;
            }
        }

        #region ITaggingPanel2 Members
        public Library.Base.TaggingTemplateKindEnum Kind
        {
            get
            {
                return Library.Base.TaggingTemplateKindEnum.eTagging;
            }
        }
        #endregion

        #region ITaggingPanel Members
        public void DeepCopyTo(Library.Base.ITaggingPanel target)
        {
            TaggingPanelWrapper targetPanel = target as TaggingPanelWrapper;
            if (targetPanel != null)
            {
                // Only the model panel is cloned; targets of another type are ignored.
                targetPanel.TaggingPanel = m_taggingPanel.Clone();
            }
        }

        public void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement(TOP_ELEMENT_NAME);
            Model.Tagging.XMLDeserializer xmlDeserializer = new Model.Tagging.XMLDeserializer(reader);
            // Deserializes into the current panel object instead of replacing it, so anyone
            // holding the TaggingPanel reference sees the loaded content.
            xmlDeserializer.Read(this.m_taggingPanel);
            reader.ReadEndElement();
        }

        public void SetParent(Library.IParentHood parent)
        {
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(TOP_ELEMENT_NAME);
            Model.Tagging.XMLSerializer xmlSerializer = new Model.Tagging.XMLSerializer(writer);
            xmlSerializer.Write(this.m_taggingPanel);
            writer.WriteFullEndElement();

        }
        #endregion
    }
}
