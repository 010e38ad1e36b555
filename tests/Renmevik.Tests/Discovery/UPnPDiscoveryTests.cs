/*
 * Publishes services over SSDP on the loopback address and finds them again with the locator. A
 * scan finds services by type; a removed service disappears, and a renamed definition shows its
 * new name. Also checks that a definition needs the device id, and how an advertised type string
 * is read back.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Renmevik.ServiceDiscovery;
using Rssdp;
using Rssdp.Infrastructure;
using Xunit;

namespace Renmevik.Tests.Discovery
{
    /// <summary>
    /// Publishing and locating over SSDP on 127.0.0.1, at a free port for each test.
    /// </summary>
    public class UPnPDiscoveryTests
    {
        /// <summary>
        /// Every scan listens for one second, so each test takes a few seconds.
        /// </summary>
        private static readonly TimeSpan ScanTime = TimeSpan.FromSeconds(1);

        public UPnPDiscoveryTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test, giving a
            // new port and a new device id each time.
            SsdpSettings.Address = IPAddress.Loopback;
            // Binding to port 0 makes the system pick a free port. The probe is disposed right
            // away so the SSDP code can bind that port.
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                SsdpSettings.Port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            UPnPDeviceDefinitionFactory.DeviceUniqueId = Guid.NewGuid().ToString();
            // This host name is what scans report as FriendlyName.
            UPnPDeviceDefinitionFactory.HostDeviceName = "Pitch camera";
        }

        [Fact]
        public async Task PublishedDeviceIsFoundByItsTypeUntilWithdrawn()
        {
            var streamLocation = new Uri("rtsp://127.0.0.1:8554/live");
            using (var publisher = new UPnPDevicePublisher())
            {
                // One publisher carries two services of different types, and AddService returns a
                // Guid used later to remove just the streaming one.
                Guid stream = publisher.AddService(UPnPDeviceDefinitionFactory.CreateServiceDefinition(UPnPDeviceType.rtspstreaming, streamLocation));
                publisher.AddService(UPnPDeviceDefinitionFactory.CreateServiceDefinition(UPnPDeviceType.livecollaboration, new Uri("http://127.0.0.1:5000/")));
                var locator = new UPnPDeviceLocator();

                // Single makes the test fail if the scan finds no device or more than one.
                var found = (await locator.ScanAsync(UPnPDeviceType.rtspstreaming, ScanTime)).Single();
                Assert.Equal(UPnPDeviceType.rtspstreaming, found.DeviceType);
                Assert.Equal(streamLocation, found.ServiceLocation);
                Assert.Equal("Pitch camera", found.FriendlyName);
                Assert.Equal(UPnPDeviceDefinitionFactory.DeviceUniqueId, found.DeviceId);

                publisher.RemoveService(stream);
                // After removal, a streaming scan finds nothing, while the collaboration service
                // is still found.
                Assert.Empty(await locator.ScanAsync(UPnPDeviceType.rtspstreaming, ScanTime));
                Assert.Equal(UPnPDeviceType.livecollaboration, (await locator.ScanAsync(UPnPDeviceType.livecollaboration, ScanTime)).Single().DeviceType);
            }
        }

        [Fact]
        public async Task RenamingAPublishedDefinitionChangesWhatIsFound()
        {
            using (var publisher = new UPnPDevicePublisher())
            {
                var definition = UPnPDeviceDefinitionFactory.CreateServiceDefinition(UPnPDeviceType.remotecontrol, new Uri("http://127.0.0.1:5001/"));
                publisher.AddService(definition);
                // The rename comes after AddService and is still what the scan reports.
                definition.FriendlyName = "Bench tablet";

                var found = await new UPnPDeviceLocator().ScanAsync(UPnPDeviceType.remotecontrol, ScanTime);
                Assert.Equal("Bench tablet", found.Single().FriendlyName);
            }
        }

        [Fact]
        public void DefinitionsNeedTheDeviceUniqueId()
        {
            // The definition factory throws InvalidOperationException when the device id is null.
            // The next test's constructor sets a new id.
            UPnPDeviceDefinitionFactory.DeviceUniqueId = null;
            Assert.Throws<InvalidOperationException>(() => UPnPDeviceDefinitionFactory.CreateServiceDefinition(UPnPDeviceType.rtspstreaming, new Uri("rtsp://127.0.0.1/")));
        }

        /// <summary>
        /// The type string must match a member name exactly, including case, or be a number, and
        /// "2" reads as rtspstreaming. A name in the wrong case, an unknown name, an empty string
        /// and null all give undefined.
        /// </summary>
        [Theory]
        [InlineData("rtspstreaming", UPnPDeviceType.rtspstreaming)]
        [InlineData("livecollaboration", UPnPDeviceType.livecollaboration)]
        [InlineData("2", UPnPDeviceType.rtspstreaming)]
        [InlineData("RtspStreaming", UPnPDeviceType.undefined)]
        [InlineData("MediaServer", UPnPDeviceType.undefined)]
        [InlineData("", UPnPDeviceType.undefined)]
        [InlineData(null, UPnPDeviceType.undefined)]
        public void AdvertisedTypeIsReadBackByMemberName(string advertisedType, UPnPDeviceType expected)
        {
            var device = new UPnPDiscoveredDevice(new SsdpRootDevice { DeviceType = advertisedType });
            Assert.Equal(expected, device.DeviceType);
        }
    }
}
