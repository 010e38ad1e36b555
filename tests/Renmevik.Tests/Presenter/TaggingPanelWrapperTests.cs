/*
 * Round-trip tests for the tagging panel wrappers built by TaggingPanelWrapperFactory: plain and
 * pro panels are written to XML, read back and deep-copied. Write serializes a panel into a string
 * without an XML declaration. Read embeds a fragment in a temporary root so that the panel's
 * ReadXml starts right on its own element.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Xunit;

namespace Renmevik.Tests.Presenter
{
    /// <summary>
    /// The tagging panels a document keeps: written and read back through their wrappers.
    /// </summary>
    public class TaggingPanelWrapperTests
    {
        static string Write(ITaggingPanel panel)
        {
            var text = new StringWriter();
            // Omitting the declaration keeps the output down to the panel's element, which lets
            // the string be compared and embedded directly.
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                panel.WriteXml(writer);
            }
            return text.ToString();
        }

        /// <summary>
        /// ReadEndElement throws unless the panel consumed exactly its own element. So this also
        /// checks that ReadXml stops at the right place.
        /// </summary>
        static void Read(ITaggingPanel panel, string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader("<t>" + xml + "</t>")))
            {
                reader.ReadStartElement("t");
                panel.ReadXml(reader);
                reader.ReadEndElement();
            }
        }

        [Fact]
        public void PanelsComeBackAsTheyWereWritten()
        {
            var factory = new TaggingPanelWrapperFactory();
            // A plain panel's content is a list of XML elements, here a single button.
            var panel = (TaggingPanelWrapper)factory.CreateTaggingPanel(TaggingTemplateKindEnum.eTagging);
            panel.TaggingPanel.Content.Add(XElement.Parse("<button name=\"goal\" color=\"Red\"/>"));

            string xml = Write(panel);
            // Without a kind, the factory returns a plain TaggingPanelWrapper, which the cast
            // relies on.
            var read = (TaggingPanelWrapper)factory.CreateTaggingPanel();
            Read(read, xml);

            // XmlWriter writes a space before "/>", which is why the expected text differs from
            // the parsed input.
            Assert.Equal("<p><button name=\"goal\" color=\"Red\" /></p>", xml);
            Assert.Equal(xml, Write(read));

            // A copy is independent of its source.
            var copy = (TaggingPanelWrapper)factory.CreateTaggingPanel();
            // After the deep copy, renaming the source's button must leave the copy's output
            // unchanged. That shows the elements were not shared.
            read.DeepCopyTo(copy);
            ((XElement)read.TaggingPanel.Content[0]).SetAttributeValue("name", "foul");
            Assert.Equal(xml, Write(copy));

            var pro = (TaggingPanelProWrapper)factory.CreateTaggingPanel(TaggingTemplateKindEnum.eTaggingPro);
            // A pro panel holds its definition as an opaque string. The round trip must keep both
            // that string and the pro kind.
            pro.SerializedPanel = "{\"buttons\":[]}";
            var proRead = (TaggingPanelProWrapper)factory.CreateTaggingPanel(TaggingTemplateKindEnum.eTaggingPro);
            Read(proRead, Write(pro));
            Assert.Equal(pro.SerializedPanel, proRead.SerializedPanel);
            Assert.Equal(TaggingTemplateKindEnum.eTaggingPro, proRead.Kind);
        }

        [Fact]
        public void ACopyOfAProPanelReadFromXmlKeepsThePanel()
        {
            var factory = new TaggingPanelWrapperFactory();
            var pro = (TaggingPanelProWrapper)factory.CreateTaggingPanel(TaggingTemplateKindEnum.eTaggingPro);
            // Unlike the first test, this panel is filled by reading a hand-written ppro element.
            // The copy is then expected to serialize identically.
            Read(pro, "<ppro>{\"buttons\":[]}</ppro>");

            var copy = (TaggingPanelProWrapper)factory.CreateTaggingPanel(TaggingTemplateKindEnum.eTaggingPro);
            pro.DeepCopyTo(copy);

            Assert.Equal(Write(pro), Write(copy));
        }
    }
}
