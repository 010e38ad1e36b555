using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading.Tasks;

using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Network.Onvif.WebService;

namespace Renmevik.Network.Onvif
{
    /// <summary>
    /// An ONVIF IP camera: where its device service is, what the user set for it (label, account,
    /// fixed address, favourite) and the calls that read its identity, capabilities, media profiles
    /// and stream URIs. The probing calls report through Status and Error.
    /// </summary>
    public class Camera : BindableObject
    {
        /// <summary>
        /// Where the probing of the camera stands. The values are read as numbers by the media
        /// component's own status enum, so their order must not change.
        /// </summary>
        public enum StatusEnum
        {
            /// <summary>Not contacted yet.</summary>
            Idle,
            /// <summary>The host answered, but not the ONVIF date and time call.</summary>
            ReachableAndNotOnvif,
            /// <summary>The device service answered its date and time.</summary>
            ReachableAndOnvif,
            /// <summary>Capabilities read: media and PTZ services.</summary>
            Connected,
            /// <summary>Capabilities read: media service, no PTZ.</summary>
            NoPTZ,
            /// <summary>A call failed; Error holds why.</summary>
            Error,
        }

        /// <summary>
        /// Path of the device service when only an address is known (ONVIF's default).
        /// </summary>
        private const string DEFAULT_DEVICE_SERVICE_PATH = "/onvif/device_service";
        private const string NAME_SCOPE_PREFIX = "onvif://www.onvif.org/name/";
        private static readonly TimeSpan CALL_TIMEOUT = TimeSpan.FromSeconds(10);

        public Camera()
        {
            InitializeNoNotify();
        }

        #region properties

        public StatusEnum Status
        {
            get { return m_status; }
            protected set { SetField(ref m_status, value, "Status"); }
        }

        /// <summary>
        /// The failure of the last probing call, null when none failed.
        /// </summary>
        public Exception Error
        {
            get { return m_error; }
            set { SetField(ref m_error, value, "Error"); }
        }

        /// <summary>
        /// The device service address the camera was discovered at.
        /// </summary>
        public Uri DeviceServiceEndpoint
        {
            get { return m_deviceServiceEndpoint; }
            set { SetField(ref m_deviceServiceEndpoint, value, "DeviceServiceEndpoint"); }
        }

        /// <summary>
        /// The media service address its capabilities gave the last time they were read.
        /// </summary>
        public Uri LastDiscoveredMediaServiceEndpoint
        {
            get { return m_lastDiscoveredMediaServiceEndpoint; }
            set { SetField(ref m_lastDiscoveredMediaServiceEndpoint, value, "LastDiscoveredMediaServiceEndpoint"); }
        }

        /// <summary>
        /// The camera's WS-Discovery endpoint reference, its identity across address changes.
        /// </summary>
        public string EndPointAddrRef
        {
            get { return m_endPointAddrRef; }
            set { SetField(ref m_endPointAddrRef, value, "EndPointAddrRef"); }
        }

        /// <summary>
        /// An address the user fixed for the camera; calls go to it instead of the discovered host.
        /// </summary>
        public IPAddress FixedIPAddress
        {
            get { return m_fixedIPAddress; }
            set { SetField(ref m_fixedIPAddress, value, "FixedIPAddress"); }
        }

        /// <summary>
        /// The name from the camera's onvif://www.onvif.org/name/ scope.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { SetField(ref m_name, value, "Name"); }
        }

        public string Manufacturer
        {
            get { return m_manufacturer; }
            set { SetField(ref m_manufacturer, value, "Manufacturer"); }
        }

        public string UserLabel
        {
            get { return m_userLabel; }
            set { SetField(ref m_userLabel, value, "UserLabel"); }
        }

        /// <summary>
        /// The camera account the calls authenticate with (WS-Security UsernameToken); none when
        /// empty.
        /// </summary>
        public string AccessAccount
        {
            get { return m_accessAccount; }
            set { SetField(ref m_accessAccount, value, "AccessAccount"); }
        }

        public string AccessPassword
        {
            get { return m_accessPassword; }
            set { SetField(ref m_accessPassword, value, "AccessPassword"); }
        }

        public bool IsFavoriteForCapture
        {
            get { return m_isFavoriteForCapture; }
            set { SetField(ref m_isFavoriteForCapture, value, "IsFavoriteForCapture"); }
        }

        public IComponentLogger ComponentLogger
        {
            get { return m_logger; }
            set { m_logger = value; }
        }

        #endregion

        #region camera calls

        /// <summary>
        /// Asks the device service its clock (a call ONVIF answers without credentials) and keeps
        /// the difference to this machine's clock, which the credentials of later calls need.
        /// Throws when the host cannot be reached; the status is then Error.
        /// </summary>
        public void CheckReachableAndInitDeltaTime()
        {
            try
            {
                DeviceClient client = new DeviceClient(CreateBinding(), new EndpointAddress(GetDeviceServiceAddress()));
                GetSystemDateAndTimeResponse response = Call(client, false, () => client.GetSystemDateAndTime(new GetSystemDateAndTimeRequest()));
                OnvifDateTime utc = response.SystemDateAndTime?.UTCDateTime;
                m_deltaTime = TimeSpan.Zero;
                if (utc?.Date != null && utc.Time != null)
                {
                    System.DateTime cameraUtc = new System.DateTime(utc.Date.Year, utc.Date.Month, utc.Date.Day, utc.Time.Hour, utc.Time.Minute, utc.Time.Second, DateTimeKind.Utc);
                    m_deltaTime = cameraUtc - System.DateTime.UtcNow;
                }
                Status = StatusEnum.ReachableAndOnvif;
            }
            catch (Exception e) when (e is FaultException || e is ProtocolException)
            {
                // the host answered, but not as an ONVIF device service does
                m_deltaTime = TimeSpan.Zero;
                Status = StatusEnum.ReachableAndNotOnvif;
            }
            catch (Exception)
            {
                Status = StatusEnum.Error;
                throw;
            }
        }

        /// <summary>
        /// Reads the manufacturer. A failure is not thrown: it is kept in Error and the status
        /// becomes Error.
        /// </summary>
        public void GetDeviceInformation()
        {
            try
            {
                DeviceClient client = new DeviceClient(CreateBinding(), new EndpointAddress(GetDeviceServiceAddress()));
                GetDeviceInformationResponse response = Call(client, true, () => client.GetDeviceInformation(new GetDeviceInformationRequest()));
                Manufacturer = response.Manufacturer;
            }
            catch (Exception e)
            {
                LogHelper.LogException(ComponentLogger, String.Format("IPCAMERA - GetDeviceInformation failed for {0}", BuildCameraRefForLog()), e);
                Error = e;
                Status = StatusEnum.Error;
            }
        }

        /// <summary>
        /// Reads which services the camera has and where: the media service address is kept, and
        /// the status becomes Connected with a PTZ service, NoPTZ without. Throws on failure.
        /// </summary>
        public void GetCapabilities()
        {
            DeviceClient client = new DeviceClient(CreateBinding(), new EndpointAddress(GetDeviceServiceAddress()));
            GetCapabilitiesResponse response = Call(client, true, () => client.GetCapabilities(new GetCapabilitiesRequest(new CapabilityCategory[] { CapabilityCategory.All })));
            Capabilities capabilities = response.Capabilities;
            if (capabilities?.Media?.XAddr == null)
                throw new InvalidOperationException("The camera reports no media service");

            m_mediaServiceEndpoint = new Uri(capabilities.Media.XAddr);
            LastDiscoveredMediaServiceEndpoint = m_mediaServiceEndpoint;
            Status = capabilities.PTZ?.XAddr != null ? StatusEnum.Connected : StatusEnum.NoPTZ;
        }

        /// <summary>
        /// Sets Name from the camera's name scope. Returns false when it has none; throws when the
        /// call fails.
        /// </summary>
        public bool TryGetNameFromGetScope()
        {
            DeviceClient client = new DeviceClient(CreateBinding(), new EndpointAddress(GetDeviceServiceAddress()));
            GetScopesResponse response = Call(client, true, () => client.GetScopes(new GetScopesRequest()));
            Scope nameScope = response.Scopes?.FirstOrDefault(s => s.ScopeItem != null && s.ScopeItem.StartsWith(NAME_SCOPE_PREFIX, StringComparison.OrdinalIgnoreCase));
            if (nameScope == null)
                return false;

            Name = Uri.UnescapeDataString(nameScope.ScopeItem.Substring(NAME_SCOPE_PREFIX.Length));
            return true;
        }

        /// <summary>
        /// The camera's media profiles, read again unless useCachedProfiles and they were read
        /// before. Returns null on failure, which is kept in Error.
        /// </summary>
        public async Task<Profile[]> GetEncodingProfilesAsync(bool useCachedProfiles)
        {
            if (useCachedProfiles && m_profiles != null)
                return m_profiles;

            return await Task.Run(() =>
            {
                try
                {
                    MediaClient client = new MediaClient(CreateBinding(), new EndpointAddress(GetMediaServiceAddress()));
                    GetProfilesResponse response = Call(client, true, () => client.GetProfiles(new GetProfilesRequest()));
                    m_profiles = response.Profiles;
                    return m_profiles;
                }
                catch (Exception e)
                {
                    LogHelper.LogException(ComponentLogger, String.Format("IPCAMERA - GetProfiles failed for {0}", BuildCameraRefForLog()), e);
                    Error = e;
                    return null;
                }
            });
        }

        /// <summary>
        /// The URI the camera streams the profile at with the given setup; with no profile token,
        /// that of its first profile. Returns null on failure, which is kept in Error.
        /// </summary>
        public async Task<Uri> GetStreamingUriAsync(StreamSetup streamSetup, string profileToken)
        {
            if (String.IsNullOrEmpty(profileToken))
            {
                Profile[] profiles = await GetEncodingProfilesAsync(true);
                if (profiles == null || profiles.Length == 0)
                    return null;
                profileToken = profiles[0].token;
            }

            return await Task.Run(() =>
            {
                try
                {
                    MediaClient client = new MediaClient(CreateBinding(), new EndpointAddress(GetMediaServiceAddress()));
                    GetStreamUriResponse response = Call(client, true, () => client.GetStreamUri(new GetStreamUriRequest(streamSetup, profileToken)));
                    return response.MediaUri?.Uri == null ? null : new Uri(response.MediaUri.Uri);
                }
                catch (Exception e)
                {
                    LogHelper.LogException(ComponentLogger, String.Format("IPCAMERA - GetStreamUri failed for {0}", BuildCameraRefForLog()), e);
                    Error = e;
                    return null;
                }
            });
        }

        #endregion

        #region helpers for the camera list

        /// <summary>
        /// Copies every value to target without raising its change notifications.
        /// </summary>
        public void CopyToWithNoNotification(Camera target)
        {
            target.m_status = m_status;
            target.m_error = m_error;
            target.m_deviceServiceEndpoint = m_deviceServiceEndpoint;
            target.m_mediaServiceEndpoint = m_mediaServiceEndpoint;
            target.m_lastDiscoveredMediaServiceEndpoint = m_lastDiscoveredMediaServiceEndpoint;
            target.m_endPointAddrRef = m_endPointAddrRef;
            target.m_fixedIPAddress = m_fixedIPAddress;
            target.m_name = m_name;
            target.m_manufacturer = m_manufacturer;
            target.m_userLabel = m_userLabel;
            target.m_accessAccount = m_accessAccount;
            target.m_accessPassword = m_accessPassword;
            target.m_isFavoriteForCapture = m_isFavoriteForCapture;
            target.m_deltaTime = m_deltaTime;
            target.m_profiles = m_profiles;
        }

        /// <summary>
        /// True when the fixed address is the host that other camera's device service was found at.
        /// </summary>
        public bool HasIPFixedAddressHostSameAsEnpdointOf(Camera other)
        {
            IPAddress otherAddress;
            return FixedIPAddress != null && other?.DeviceServiceEndpoint != null
                && IPAddress.TryParse(other.DeviceServiceEndpoint.Host, out otherAddress)
                && FixedIPAddress.Equals(otherAddress);
        }

        public string BuildCameraRefForLog()
        {
            return String.Format("'{0}' ref {1} at {2}", UserLabel ?? Name, EndPointAddrRef, FixedIPAddress?.ToString() ?? DeviceServiceEndpoint?.ToString());
        }

        /// <summary>
        /// Resets every value, raising no change notification.
        /// </summary>
        protected void InitializeNoNotify()
        {
            m_status = StatusEnum.Idle;
            m_error = null;
            m_deviceServiceEndpoint = null;
            m_mediaServiceEndpoint = null;
            m_lastDiscoveredMediaServiceEndpoint = null;
            m_endPointAddrRef = null;
            m_fixedIPAddress = null;
            m_name = null;
            m_manufacturer = null;
            m_userLabel = null;
            m_accessAccount = null;
            m_accessPassword = null;
            m_isFavoriteForCapture = false;
            m_deltaTime = TimeSpan.Zero;
            m_profiles = null;
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        #endregion

        #region private

        private void SetField<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
                return;
            field = value;
            NotifyPropertyChanged(propertyName);
        }

        /// <summary>
        /// The discovered device service address, on the fixed address when there is one.
        /// </summary>
        private Uri GetDeviceServiceAddress()
        {
            if (FixedIPAddress == null)
            {
                if (DeviceServiceEndpoint == null)
                    throw new InvalidOperationException("The camera has no device service address");
                return DeviceServiceEndpoint;
            }

            UriBuilder builder = DeviceServiceEndpoint != null ? new UriBuilder(DeviceServiceEndpoint) : new UriBuilder(Uri.UriSchemeHttp, "localhost", 80, DEFAULT_DEVICE_SERVICE_PATH);
            builder.Host = FixedIPAddress.AddressFamily == AddressFamily.InterNetworkV6 ? "[" + FixedIPAddress + "]" : FixedIPAddress.ToString();
            return builder.Uri;
        }

        /// <summary>
        /// The media service address from the capabilities, read first when not known yet.
        /// </summary>
        private Uri GetMediaServiceAddress()
        {
            if (m_mediaServiceEndpoint == null)
            {
                if (LastDiscoveredMediaServiceEndpoint != null)
                    m_mediaServiceEndpoint = LastDiscoveredMediaServiceEndpoint;
                else
                    GetCapabilities();
            }
            return m_mediaServiceEndpoint;
        }

        /// <summary>
        /// ONVIF services speak SOAP 1.2 over HTTP, without WS-Addressing.
        /// </summary>
        private static Binding CreateBinding()
        {
            TextMessageEncodingBindingElement encoding = new TextMessageEncodingBindingElement(MessageVersion.CreateVersion(EnvelopeVersion.Soap12, AddressingVersion.None), Encoding.UTF8);
            HttpTransportBindingElement transport = new HttpTransportBindingElement { MaxReceivedMessageSize = 4 * 1024 * 1024 };
            return new CustomBinding(encoding, transport) { OpenTimeout = CALL_TIMEOUT, SendTimeout = CALL_TIMEOUT, ReceiveTimeout = CALL_TIMEOUT, CloseTimeout = CALL_TIMEOUT };
        }

        /// <summary>
        /// Makes one call through a new client, with the account's credentials when asked and an
        /// account is set, and closes the client.
        /// </summary>
        private TResult Call<TChannel, TResult>(ClientBase<TChannel> client, bool withCredentials, Func<TResult> call) where TChannel : class
        {
            if (withCredentials && !String.IsNullOrEmpty(AccessAccount))
                client.Endpoint.EndpointBehaviors.Add(new UsernameTokenBehavior(AccessAccount, AccessPassword, m_deltaTime));
            try
            {
                TResult result = call();
                client.Close();
                return result;
            }
            catch (Exception)
            {
                client.Abort();
                throw;
            }
        }

        private StatusEnum m_status;
        private Exception m_error;
        private Uri m_deviceServiceEndpoint;
        private Uri m_mediaServiceEndpoint;
        private Uri m_lastDiscoveredMediaServiceEndpoint;
        private string m_endPointAddrRef;
        private IPAddress m_fixedIPAddress;
        private string m_name;
        private string m_manufacturer;
        private string m_userLabel;
        private string m_accessAccount;
        private string m_accessPassword;
        private bool m_isFavoriteForCapture;
        private IComponentLogger m_logger;
        /// <summary>
        /// Camera clock minus this machine's clock, for the credentials' creation time.
        /// </summary>
        private TimeSpan m_deltaTime;
        private Profile[] m_profiles;

        #endregion
    }
}
