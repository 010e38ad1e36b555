using System;
using System.Xml.Serialization;

namespace Renmevik.Network.Onvif.WebService
{
    /// <summary>
    /// The schema's DateTime (a Date and a Time element); named apart from System.DateTime.
    /// </summary>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="DateTime", Namespace="http://www.onvif.org/ver10/schema")]
    public partial class OnvifDateTime
    {
        public Time Time { get; set; }

        public Date Date { get; set; }
    }
}
