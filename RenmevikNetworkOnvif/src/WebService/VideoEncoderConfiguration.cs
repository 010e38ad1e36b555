using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public partial class VideoEncoderConfiguration : ConfigurationEntity
    {
        public VideoEncoding Encoding { get; set; }

        public VideoResolution Resolution { get; set; }

        public VideoRateControl RateControl { get; set; }

        public Mpeg4Configuration MPEG4 { get; set; }

        public H264Configuration H264 { get; set; }
    }
}
