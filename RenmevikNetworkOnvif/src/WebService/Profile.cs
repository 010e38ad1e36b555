using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    /// <summary>
    /// A media profile: the encoder settings a stream is made with; token names it in GetStreamUri.
    /// </summary>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class Profile
    {
        public string Name { get; set; }

        public VideoEncoderConfiguration VideoEncoderConfiguration { get; set; }

        public AudioEncoderConfiguration AudioEncoderConfiguration { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token { get; set; }
    }
}
