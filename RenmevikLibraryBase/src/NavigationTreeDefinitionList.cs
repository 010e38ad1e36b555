using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The navigation trees a channel offers; saved as one Ntdl element.
    /// </summary>
    public class NavigationTreeDefinitionList : List<NavigationTreeDefinition>
    {
        private const string ROOT_ELEMENT = "Ntdl";

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ROOT_ELEMENT);
            foreach (NavigationTreeDefinition definition in this)
                definition.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Replaces the list by the Ntdl element the reader is on; throws XmlException on another
        /// element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XElement root = DocumentXml.LoadRoot(reader, ROOT_ELEMENT);
            this.Clear();
            this.AddRange(root.Elements("Ntd").Select(NavigationTreeDefinition.FromXml));
        }
    }
}
