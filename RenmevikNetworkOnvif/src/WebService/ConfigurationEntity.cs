using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    /// <summary>
    /// Base of every ONVIF configuration: its name, use count and token attribute.
    /// </summary>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class ConfigurationEntity
    {
        public string Name { get; set; }

        public int UseCount { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token { get; set; }
    }
}
