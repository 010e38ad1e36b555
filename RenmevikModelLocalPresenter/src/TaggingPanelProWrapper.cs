/*
 * Holds a pro tagging panel for the library as an opaque serialized string alongside a model
 * TaggingPanel object. The XML round trip touches only SerializedPanel, written as text inside a
 * "ppro" element. DeepCopyTo copies both the string and a clone of the model panel to a target of
 * the same type.
 */
using System.Xml;

namespace Renmevik.Model.LocalPresenter
{
    public class TaggingPanelProWrapper : Library.Base.ITaggingPanel, Library.Base.ITaggingPanel2
    {
        public string SerializedPanel { get; set; }

        private const string TOP_ELEMENT_NAME = "ppro";

        /// <summary>
        /// This object is cloned by DeepCopyTo; SerializedPanel is copied to the target as well.
        /// </summary>
        private Model.Tagging.ITaggingPanel m_taggingPanel = new Model.Tagging.TaggingPanel();

        internal TaggingPanelProWrapper()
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
                // Fixed to eTaggingPro, the kind that TaggingPanelWrapperFactory maps to this
                // class.
                return Library.Base.TaggingTemplateKindEnum.eTaggingPro;

            }
        }
        #endregion

        #region ITaggingPanel Members
        public void DeepCopyTo(Library.Base.ITaggingPanel target)
        {
            TaggingPanelProWrapper targetPanel = target as TaggingPanelProWrapper;
            // Targets of any other type are left unchanged.
            if (targetPanel != null)
            {
                targetPanel.TaggingPanel = m_taggingPanel.Clone();
                targetPanel.SerializedPanel = SerializedPanel;
            }
        }

        public void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement(TOP_ELEMENT_NAME);
            // The whole element content is read as one string; m_taggingPanel is not rebuilt from
            // it.
            SerializedPanel = reader.ReadContentAsString();
            reader.ReadEndElement();
        }

        public void SetParent(Library.IParentHood parent)
        {
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(TOP_ELEMENT_NAME);
            writer.WriteString(SerializedPanel);
            // A full end element is written, so an empty string still produces a separate opening
            // and closing tag.
            writer.WriteFullEndElement();

        }
        #endregion
    }
}
