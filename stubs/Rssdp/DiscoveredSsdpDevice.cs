// Stand-in for Rssdp.DiscoveredSsdpDevice of the Rssdp package: one answer to an SSDP search.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Rssdp
{
    /// <summary>
    /// A device that answered a search: where its description document is, and how to read it.
    /// </summary>
    public class DiscoveredSsdpDevice
    {
        private static readonly HttpClient s_httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        internal DiscoveredSsdpDevice(Uri descriptionLocation, string usn, TimeSpan cacheLifetime)
        {
            DescriptionLocation = descriptionLocation;
            Usn = usn;
            CacheLifetime = cacheLifetime;
        }

        public Uri DescriptionLocation { get; }

        internal string Usn { get; }

        internal TimeSpan CacheLifetime { get; }

        /// <summary>
        /// Fetches the description document over HTTP and reads it; throws when the fetch fails or
        /// the document holds no device.
        /// </summary>
        public async Task<SsdpRootDevice> GetDeviceInfo()
        {
            string document = await s_httpClient.GetStringAsync(DescriptionLocation).ConfigureAwait(false);
            return SsdpRootDevice.FromDescriptionDocument(DescriptionLocation, CacheLifetime, document);
        }
    }
}
