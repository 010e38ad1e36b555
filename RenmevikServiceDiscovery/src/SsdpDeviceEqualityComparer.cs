/*
 * Treats two discovered SSDP devices as one when their description locations match as strings,
 * letting the locator's Distinct merge duplicate results.
 */
using Rssdp;
using System.Collections.Generic;

namespace Renmevik.ServiceDiscovery
{
    internal class SsdpDeviceEqualityComparer : IEqualityComparer<DiscoveredSsdpDevice>
    {
        public bool Equals(DiscoveredSsdpDevice x, DiscoveredSsdpDevice y)
        {
            return x.DescriptionLocation.ToString() == y.DescriptionLocation.ToString();
        }

        /// <summary>
        /// Hashes the same string that Equals compares, so hashing agrees with equality.
        /// </summary>
        public int GetHashCode(DiscoveredSsdpDevice obj)
        {
            return obj.DescriptionLocation.ToString().GetHashCode();
        }
    }
}
