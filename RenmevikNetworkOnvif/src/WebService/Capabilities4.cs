using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    /// <summary>
    /// Service capabilities of the device IO service (tmd:Capabilities).
    /// </summary>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Capabilities", Namespace="http://www.onvif.org/ver10/deviceIO/wsdl")]
    public partial class Capabilities4
    {
    }
}
