using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    /// <summary>
    /// Base of the ONVIF entities a device has (video outputs, sources, ...); the token attribute names it.
    /// </summary>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class DeviceEntity
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token { get; set; }
    }
}
