/*
 * Covers two parts of using another phone's camera. The first is finding it through SSDP discovery
 * of a published RTSP streaming service. The second is converting its H.264 Annex B frames to
 * length-prefixed AVC. The discovery test publishes on loopback with a fresh device id, so the
 * scan finds only its own announcement. The conversion test reaches the protected converter
 * through a minimal subclass whose other members do nothing.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.ServiceDiscovery;
using Rssdp;
using Rssdp.Infrastructure;
using VAST.Common;
using MediaType = VAST.Common.MediaType;
using Xunit;

namespace Renmevik.Tests.MediaComponent
{
    /// <summary>
    /// A camera shared by another phone: found over UPnP, its H.264 stream turned into AVC.
    /// </summary>
    public class SharedCameraTests
    {
        /// <summary>
        /// The platform part of a feed composer (013 writes it over Android's codecs).
        /// </summary>
        class Composer : RTSPFeedStreamComposer
        {
            /// <summary>
            /// The base gets null; only the converter is used, so none of the members that depend
            /// on it are reached.
            /// </summary>
            public Composer() : base(null) { }
            /// <summary>
            /// Exposes the protected conversion over the whole array, from offset 0 to its full
            /// length.
            /// </summary>
            public PacketBuffer ToAvc(byte[] data) { return H264ConvertToAvcBitstream(data, 0, data.Length); }
            public override IVideoFormat VideoFormat { get { return null; } }
            public override IAudioFormat AudioFormat { get { return null; } }
            protected override bool ExtractVideoFormat(MediaType mt) { return false; }
            protected override bool ExtractAudioFormat(MediaType mt) { return false; }
            protected override void ResetMediaFormat() { }
            protected override IMediaSample VideoPacketToMediaSample(PacketBuffer packet, long pts, long dts) { return null; }
            protected override IMediaSample AudioPacketToMediaSample(PacketBuffer packet, long pts, long dts) { return null; }
            protected override PacketBuffer MakeH264PacketAvcIfRequired(PacketBuffer packet) { return packet; }
        }

        [Fact]
        public async Task AStreamPublishedOnTheNetworkIsFoundAsASharedCamera()
        {
            // SSDP runs over loopback, so the scan only sees announcements made on this machine.
            SsdpSettings.Address = IPAddress.Loopback;
            // Binding to port 0 makes the OS hand out a free port; the socket is closed at once
            // and its number is reused for SSDP.
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                SsdpSettings.Port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            // A fresh unique id keeps this publisher's device apart from any announcement left by
            // an earlier run.
            UPnPDeviceDefinitionFactory.DeviceUniqueId = Guid.NewGuid().ToString();
            UPnPDeviceDefinitionFactory.HostDeviceName = "Bench phone";
            var location = new Uri("rtsp://127.0.0.1:8554/live");
            using (var publisher = new UPnPDevicePublisher())
            {
                publisher.AddService(UPnPDeviceDefinitionFactory.CreateServiceDefinition(UPnPDeviceType.rtspstreaming, location));
                // The remote-control service is published as well; Single below throws on zero or
                // several results, so it proves the scan reports only the streaming service as a
                // camera.
                publisher.AddService(UPnPDeviceDefinitionFactory.CreateServiceDefinition(UPnPDeviceType.remotecontrol, new Uri("http://127.0.0.1:5001/")));

                ISharedCamera camera = (await new UPnPStreamDiscovery().ScanAsync(TimeSpan.FromSeconds(1))).Single();

                // The label comes from HostDeviceName, and the address is the RTSP location given
                // to the streaming service.
                Assert.Equal("Bench phone", camera.UserLabel);
                Assert.Equal(location, camera.Address);
            }
        }

        [Fact]
        public void AnnexBFramesLoseTheirLeadingDelimiterAndParameterSets()
        {
            byte[] annexB =
            {
                0, 0, 0, 1, 0x09, 0xF0,             // access unit delimiter
                0, 0, 0, 1, 0x67, 0x42, 0x00, 0x1E, // sequence parameter set
                0, 0, 0, 1, 0x68, 0xCE, 0x3C, 0x80, // picture parameter set
                0, 0, 0, 1, 0x65, 0x88, 0x84, 0x21, // IDR slice
            };
            using (var composer = new Composer())
            {
                PacketBuffer avc = composer.ToAvc(annexB);
                // As the byte comments mark them, the delimiter and both parameter sets are
                // dropped. The slice's four-byte start code becomes a four-byte big-endian length,
                // here 4 for its four bytes. Only the first ActualSize bytes of the buffer hold
                // data.
                Assert.Equal(new byte[] { 0, 0, 0, 4, 0x65, 0x88, 0x84, 0x21 }, avc.Buffer.Take(avc.ActualSize).ToArray());
                avc.Release();
            }
        }
    }
}
