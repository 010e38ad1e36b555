using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Vector2D
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float x { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float y { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
        public string space { get; set; }
    }
}
