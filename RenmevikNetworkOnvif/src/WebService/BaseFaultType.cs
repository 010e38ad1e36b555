using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    /// <summary>
    /// WS-BaseFaults fault detail; the WS-Notification faults below derive from it.
    /// </summary>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docs.oasis-open.org/wsrf/bf-2")]
    public partial class BaseFaultType
    {
    }
}
