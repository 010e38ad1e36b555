using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    /// <summary>
    /// Answer of GetCapabilities: the service addresses of the categories the device has; a category it lacks stays null.
    /// </summary>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Capabilities
    {
        public MediaCapabilities Media { get; set; }

        public PTZCapabilities PTZ { get; set; }
    }
}
