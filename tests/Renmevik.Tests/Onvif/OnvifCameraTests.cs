/*
 * Exercises the ONVIF client against an OnvifCameraServer run on loopback. The Camera class is
 * tested for reachability, identity, capabilities, profiles and stream URIs, the generated PTZ
 * proxy for moves, and ONVIFDiscovery for probing. xUnit makes a new instance for each test, so
 * the constructor starts a fresh server with two profiles, and Dispose stops it. Each test can
 * change that server's settings (PTZ service, credentials, clock offset) before the client talks
 * to it. The assertions read back both what the client parsed and what the server recorded.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using OnvifCamera;
using Renmevik.Network.Onvif;
using Renmevik.Network.Onvif.WebService;
using Xunit;

namespace Renmevik.Tests.Onvif
{
    /// <summary>
    /// The ONVIF client (Camera and the WCF proxies) against the stand-in camera over loopback.
    /// </summary>
    public class OnvifCameraTests : IDisposable
    {
        private readonly OnvifCameraServer m_server = new OnvifCameraServer();

        public OnvifCameraTests()
        {
            // The HD profile sets only token, name and path and leaves the rest at CameraProfile's
            // defaults; the SD profile sets its encoding values, and the first test checks them
            // through it.
            m_server.Profiles.Add(new CameraProfile { Token = "profile_hd", Name = "HD", StreamPath = "hd" });
            m_server.Profiles.Add(new CameraProfile { Token = "profile_sd", Name = "SD", Encoding = "MPEG4", Width = 640, Height = 360, GovLength = 12, StreamPath = "sd" });
            m_server.Start();
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        private Camera NewCamera()
        {
            // Each camera starts knowing only the device service address; the first test checks
            // that the media service endpoint is learned along the way.
            return new Camera { DeviceServiceEndpoint = m_server.DeviceServiceUri };
        }

        private static StreamSetup RtspUnicast()
        {
            // RTP unicast over RTSP, the stream setup used for every stream URI request here.
            return new StreamSetup { Stream = StreamType.RTPUnicast, Transport = new Transport { Protocol = TransportProtocol.RTSP } };
        }

        [Fact]
        public async Task CameraReadsIdentityProfilesAndStreamUri()
        {
            Camera camera = NewCamera();

            camera.CheckReachableAndInitDeltaTime();
            Assert.Equal(Camera.StatusEnum.ReachableAndOnvif, camera.Status);
            camera.GetDeviceInformation();
            Assert.True(camera.TryGetNameFromGetScope());
            camera.GetCapabilities();
            Profile[] profiles = await camera.GetEncodingProfilesAsync(false);
            Uri streamUri = await camera.GetStreamingUriAsync(RtspUnicast(), "profile_sd");

            Assert.Null(camera.Error);
            Assert.Equal("StandIn", camera.Manufacturer);
            Assert.Equal("Stand-in camera", camera.Name);
            // After the profile and stream calls, the status has moved on from ReachableAndOnvif
            // to Connected.
            Assert.Equal(Camera.StatusEnum.Connected, camera.Status);
            Assert.Equal(m_server.MediaServiceUri, camera.LastDiscoveredMediaServiceEndpoint);
            Assert.Equal(new[] { "profile_hd", "profile_sd" }, Array.ConvertAll(profiles, p => p.token));
            VideoEncoderConfiguration sd = profiles[1].VideoEncoderConfiguration;
            Assert.Equal(VideoEncoding.MPEG4, sd.Encoding);
            Assert.Equal(640, sd.Resolution.Width);
            Assert.Equal(12, sd.MPEG4.GovLength);
            // The SD profile never set a frame rate limit, so 25 comes from CameraProfile's
            // default.
            Assert.Equal(25, sd.RateControl.FrameRateLimit);
            Assert.Equal(new Uri("rtsp://127.0.0.1:554/sd"), streamUri);
        }

        [Fact]
        public void PtzClientSendsMovesTheCameraReceives()
        {
            // SOAP 1.2 without WS-Addressing over plain HTTP, built by hand so the generated
            // proxies can be used directly rather than through Camera.
            Binding binding = new CustomBinding(new TextMessageEncodingBindingElement(MessageVersion.CreateVersion(EnvelopeVersion.Soap12, AddressingVersion.None), Encoding.UTF8), new HttpTransportBindingElement());
            DeviceClient device = new DeviceClient(binding, new EndpointAddress(m_server.DeviceServiceUri));
            // Only the PTZ category is requested; its XAddr gives the address for the PTZ client.
            Capabilities capabilities = device.GetCapabilities(new GetCapabilitiesRequest(new[] { CapabilityCategory.PTZ })).Capabilities;
            device.Close();
            onvif20_ptz.PTZClient ptz = new onvif20_ptz.PTZClient(binding, new EndpointAddress(capabilities.PTZ.XAddr));

            // The timeout is the xs:duration PT2S, two seconds, and the server records it
            // unchanged.
            ptz.ContinuousMove(new onvif20_ptz.ContinuousMoveRequest("profile_hd", new PTZSpeed { PanTilt = new Vector2D { x = 0.5f, y = -0.25f }, Zoom = new Vector1D { x = 0.1f } }, "PT2S"));
            // true and false stop pan and tilt but not zoom, as the assertions on moves[1] show.
            ptz.Stop(new onvif20_ptz.StopRequest("profile_hd", true, false));
            ptz.Close();

            // The server keeps the PTZ requests in the order they arrived.
            PtzMove[] moves = m_server.PtzMoves;
            Assert.Equal(2, moves.Length);
            Assert.Equal("ContinuousMove", moves[0].Operation);
            Assert.Equal("profile_hd", moves[0].ProfileToken);
            Assert.Equal(0.5f, moves[0].Pan);
            Assert.Equal(-0.25f, moves[0].Tilt);
            Assert.Equal(0.1f, moves[0].Zoom);
            Assert.Equal("PT2S", moves[0].Timeout);
            Assert.Equal("Stop", moves[1].Operation);
            Assert.True(moves[1].StopPanTilt);
            Assert.False(moves[1].StopZoom);
        }

        [Fact]
        public void CameraWithoutPtzServiceIsNoPtz()
        {
            // Turned off before the camera asks, so GetCapabilities finds no PTZ service.
            m_server.HasPtz = false;
            Camera camera = NewCamera();

            camera.GetCapabilities();

            Assert.Equal(Camera.StatusEnum.NoPTZ, camera.Status);
        }

        [Theory]
        [InlineData("secret", true)]
        [InlineData("wrong", false)]
        public void CredentialsAreSentAsDigestOnTheCameraClock(string password, bool accepted)
        {
            m_server.UserName = "admin";
            m_server.Password = "secret";
            // The server's clock is set 3 hours off, so the right password is accepted only when
            // the digest is built on the camera's time, which the next call's clock check
            // provides.
            m_server.ClockOffset = TimeSpan.FromHours(-3);
            Camera camera = NewCamera();
            camera.AccessAccount = "admin";
            camera.AccessPassword = password;

            camera.CheckReachableAndInitDeltaTime();
            camera.GetDeviceInformation();

            // A rejected login leaves Error set and no manufacturer read, and the server's 400
            // status appears in the error message.
            Assert.Equal(accepted, camera.Error == null);
            Assert.Equal(accepted ? "StandIn" : null, camera.Manufacturer);
            if (!accepted)
            {
                Assert.Equal(Camera.StatusEnum.Error, camera.Status);
                Assert.Contains("400", camera.Error.Message);
            }
        }

        [Fact]
        public async Task UnknownProfileGivesNoStreamUriAndKeepsTheError()
        {
            Camera camera = NewCamera();

            // The unknown token makes the server answer with a SOAP fault, which the call keeps in
            // Error while returning null instead of throwing.
            Uri streamUri = await camera.GetStreamingUriAsync(RtspUnicast(), "no_such_profile");

            Assert.Null(streamUri);
            Assert.IsType<FaultException>(camera.Error);
        }

        [Fact]
        public void DiscoveryHandsTheAnsweringCameraToTheList()
        {
            CameraList list = new CameraList();
            // ProbeEndpoint sends the probe straight to the server's discovery port on loopback.
            ONVIFDiscovery discovery = new ONVIFDiscovery(list) { ProbeEndpoint = new IPEndPoint(IPAddress.Loopback, m_server.DiscoveryPort) };

            discovery.Reset();
            discovery.InitAndSendProbingMessage();
            // AddOrUpdate releases the semaphore, and the 5 s limit stops a missing answer from
            // hanging the test.
            bool found = list.Found.Wait(TimeSpan.FromSeconds(5));
            discovery.EndProbing();

            Assert.True(found);
            Assert.Equal(m_server.EndpointReference, list.CameraId);
            Assert.Equal(m_server.EndpointReference, list.Camera.EndPointAddrRef);
            Assert.Equal(m_server.DeviceServiceUri, list.Camera.DeviceServiceEndpoint);
        }

        /// <summary>
        /// Keeps only the last camera reported and signals Found each time; updateOld is never
        /// called.
        /// </summary>
        private class CameraList : ICameraList
        {
            public readonly SemaphoreSlim Found = new SemaphoreSlim(0);
            public string CameraId;
            public Camera Camera;

            public void AddOrUpdate(string cameraId, Camera newCam, Action<Camera> updateOld)
            {
                CameraId = cameraId;
                Camera = newCam;
                Found.Release();
            }
        }

        [Fact]
        public void UnreachableCameraThrowsAndIsInError()
        {
            Camera camera = NewCamera();
            // Disposing the server first leaves nothing listening at the device address.
            m_server.Dispose();

            // The failure surfaces as a CommunicationException and also leaves the camera's status
            // at Error.
            Assert.ThrowsAny<CommunicationException>(() => camera.CheckReachableAndInitDeltaTime());
            Assert.Equal(Camera.StatusEnum.Error, camera.Status);
        }
    }
}
