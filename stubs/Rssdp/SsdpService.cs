// Stand-in for Rssdp.SsdpService of the Rssdp package: a service listed in a root device's
// description document.
using System;
using System.Xml.Linq;
using Rssdp.Infrastructure;

namespace Rssdp
{
    /// <summary>
    /// A service of a device, with the URLs of its description (SCPD) and of its control point.
    /// </summary>
    public class SsdpService
    {
        public SsdpService()
        {
            ServiceVersion = 1;
        }

        public string ServiceTypeNamespace { get; set; }
        public string ServiceType { get; set; }
        public string Uuid { get; set; }
        public Uri ScpdUrl { get; set; }
        public Uri ControlUrl { get; set; }

        internal int ServiceVersion { get; set; }

        internal string FullServiceType => SsdpTypeName.Format(ServiceTypeNamespace, "service", ServiceType, ServiceVersion);

        internal XElement ToXml(XNamespace ns)
        {
            return new XElement(ns + "service",
                new XElement(ns + "serviceType", FullServiceType),
                Uuid == null ? null : new XElement(ns + "serviceId", $"urn:{ServiceTypeNamespace}:serviceId:{Uuid}"),
                ScpdUrl == null ? null : new XElement(ns + "SCPDURL", ScpdUrl.ToString()),
                ControlUrl == null ? null : new XElement(ns + "controlURL", ControlUrl.ToString()));
        }

        /// <summary>
        /// Relative URLs are taken against the description document's location.
        /// </summary>
        internal static SsdpService FromXml(XElement element, XNamespace ns, Uri location)
        {
            var service = new SsdpService();
            string typeNamespace, type;
            int version;
            SsdpTypeName.Split((string)element.Element(ns + "serviceType"), "service", out typeNamespace, out type, out version);
            service.ServiceTypeNamespace = typeNamespace;
            service.ServiceType = type;
            service.ServiceVersion = version;

            string serviceId = (string)element.Element(ns + "serviceId");
            if (serviceId != null)
                service.Uuid = serviceId.Substring(serviceId.LastIndexOf(':') + 1);
            service.ScpdUrl = ToUri(location, (string)element.Element(ns + "SCPDURL"));
            service.ControlUrl = ToUri(location, (string)element.Element(ns + "controlURL"));
            return service;
        }

        private static Uri ToUri(Uri location, string text)
        {
            return string.IsNullOrEmpty(text) ? null : new Uri(location, text);
        }
    }
}
