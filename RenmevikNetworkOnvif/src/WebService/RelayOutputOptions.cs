using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/deviceIO/wsdl")]
    public partial class RelayOutputOptions
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token { get; set; }
    }
}
