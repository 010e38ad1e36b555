// Stand-in for Rssdp.SsdpRootDevice of the Rssdp package: a UPnP root device, what a publisher
// advertises and what a discovered device's description document is read back into.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Rssdp.Infrastructure;

namespace Rssdp
{
    /// <summary>
    /// A root device and its services. The publisher sets Location to where it serves the
    /// description document.
    /// </summary>
    public class SsdpRootDevice
    {
        private static readonly XNamespace DeviceNamespace = "urn:schemas-upnp-org:device-1-0";

        private readonly List<SsdpService> m_services = new List<SsdpService>();

        public SsdpRootDevice()
        {
            DeviceVersion = 1;
        }

        /// <summary>
        /// How long SSDP clients may keep this device's advertisement (CACHE-CONTROL max-age).
        /// </summary>
        public TimeSpan CacheLifetime { get; set; }
        public string DeviceTypeNamespace { get; set; }
        public string DeviceType { get; set; }
        public string FriendlyName { get; set; }
        public string Manufacturer { get; set; }
        public string ModelName { get; set; }
        public string Uuid { get; set; }

        public IEnumerable<SsdpService> Services
        {
            get
            {
                lock (m_services)
                    return m_services.ToArray();
            }
        }

        public void AddService(SsdpService service)
        {
            lock (m_services)
                m_services.Add(service);
        }

        internal int DeviceVersion { get; set; }

        internal Uri Location { get; set; }

        internal string FullDeviceType => SsdpTypeName.Format(DeviceTypeNamespace, "device", DeviceType, DeviceVersion);

        internal string Udn => "uuid:" + Uuid;

        /// <summary>
        /// The UPnP device description, built from the current values at each call.
        /// </summary>
        internal string ToDescriptionDocument()
        {
            XNamespace ns = DeviceNamespace;
            var root = new XElement(ns + "root",
                new XElement(ns + "specVersion", new XElement(ns + "major", 1), new XElement(ns + "minor", 0)),
                new XElement(ns + "device",
                    new XElement(ns + "deviceType", FullDeviceType),
                    FriendlyName == null ? null : new XElement(ns + "friendlyName", FriendlyName),
                    Manufacturer == null ? null : new XElement(ns + "manufacturer", Manufacturer),
                    ModelName == null ? null : new XElement(ns + "modelName", ModelName),
                    new XElement(ns + "UDN", Udn),
                    new XElement(ns + "serviceList", Services.Select(s => s.ToXml(ns)))));
            return new XDocument(new XDeclaration("1.0", "utf-8", null), root).ToString();
        }

        /// <summary>
        /// Reads a description document fetched from location; throws when it has no device.
        /// </summary>
        internal static SsdpRootDevice FromDescriptionDocument(Uri location, TimeSpan cacheLifetime, string document)
        {
            XNamespace ns = DeviceNamespace;
            XElement device = XDocument.Parse(document).Root?.Element(ns + "device");
            if (device == null)
                throw new FormatException($"The description document at {location} has no device element");

            var rootDevice = new SsdpRootDevice
            {
                Location = location,
                CacheLifetime = cacheLifetime,
                FriendlyName = (string)device.Element(ns + "friendlyName"),
                Manufacturer = (string)device.Element(ns + "manufacturer"),
                ModelName = (string)device.Element(ns + "modelName"),
            };

            string typeNamespace, type;
            int version;
            SsdpTypeName.Split((string)device.Element(ns + "deviceType"), "device", out typeNamespace, out type, out version);
            rootDevice.DeviceTypeNamespace = typeNamespace;
            rootDevice.DeviceType = type;
            rootDevice.DeviceVersion = version;

            string udn = (string)device.Element(ns + "UDN");
            if (udn != null && udn.StartsWith("uuid:", StringComparison.OrdinalIgnoreCase))
                udn = udn.Substring(5);
            rootDevice.Uuid = udn;

            XElement serviceList = device.Element(ns + "serviceList");
            if (serviceList != null)
            {
                foreach (XElement service in serviceList.Elements(ns + "service"))
                    rootDevice.AddService(SsdpService.FromXml(service, ns, location));
            }
            return rootDevice;
        }
    }
}
