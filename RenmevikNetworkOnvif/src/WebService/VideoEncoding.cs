using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum VideoEncoding
    {
        JPEG,

        MPEG4,

        H264,
    }
}
