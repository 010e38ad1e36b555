/*
 * Shared helpers that map UPnPDeviceType values to display names, enum names and full URN search
 * targets and back. They also enumerate local IPv4 addresses, which the locator uses to derive its
 * unicast scan range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Renmevik.ServiceDiscovery
{
    internal static class UPnPConstants
    {
        internal const string RenmevikDeviceTypeNamespace = "renmevik-com";
        internal const string RenmevikServiceTypeNamespace = "renmevik-com";

        /// <summary>
        /// Returns an empty string for undefined and deviceinformation, which have no display name
        /// here.
        /// </summary>
        internal static string DeviceTypeToDisplayName(UPnPDeviceType deviceType)
        {
            switch (deviceType)
            {
                case UPnPDeviceType.rtspstreaming:
                    return "RTSP Stream";
                case UPnPDeviceType.livecollaboration:
                    return "Renmevik Live Collaboration";
                case UPnPDeviceType.remotecontrol:
                    return "Remote control";
            }
            return string.Empty;
        }

        /// <summary>
        /// The interpolated {1} is the integer 1, so e.g. rtspstreaming becomes
        /// urn:renmevik-com:device:rtspstreaming:1.
        /// </summary>
        internal static string DeviceTypeToFullDeviceType(UPnPDeviceType deviceType)
        {
            string t = DeviceTypeAsString(deviceType);
            return $"urn:{RenmevikDeviceTypeNamespace}:device:{t}:{1}";
        }

        /// <summary>
        /// Enum.GetName yields the member name, e.g. rtspstreaming; for a value with no named
        /// member it returns null.
        /// </summary>
        internal static string DeviceTypeAsString(UPnPDeviceType deviceType)
        {
            return Enum.GetName(typeof(UPnPDeviceType), deviceType);
        }

        /// <summary>
        /// Inverse of DeviceTypeAsString. Null or empty input and unparseable text both give
        /// undefined, because TryParse sets its out value to default (0) on failure. Matching is
        /// case-sensitive, and numeric text such as "2" parses to rtspstreaming.
        /// </summary>
        internal static UPnPDeviceType StringToDeviceType(string deviceTypeAsString)
        {
            UPnPDeviceType serviceType = UPnPDeviceType.undefined;
            if (string.IsNullOrEmpty(deviceTypeAsString))
                return serviceType;

            Enum.TryParse(deviceTypeAsString, out serviceType);
            return serviceType;
        }

        public static IPAddress[] GetAllLocalIPv4(bool removeLoopbackAddress)
        {
            var allIpV4Address = new List<KeyValuePair<string, IPAddress>>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Up)
                {
                    Console.WriteLine($"Network interface {ni.Name} is up. Detecting IPv4/loopback adress compatibility");
                    foreach (UnicastIPAddressInformation ip in ni.GetIPProperties().UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            if (!removeLoopbackAddress || !IPAddress.IsLoopback(ip.Address))
                            {
                                Console.WriteLine($"Address {ip.Address} on network interface {ni.Name} is compatible");
                                var ipEntry = new KeyValuePair<string, IPAddress>(ni.Name, ip.Address);
                                allIpV4Address.Add(ipEntry);
                            }
                        }
                    }
                }
            }
            return allIpV4Address.Select(kvp => kvp.Value).ToArray();
        }
    }
}
