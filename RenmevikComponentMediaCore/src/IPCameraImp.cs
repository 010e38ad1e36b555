/*
 * Adapts an ONVIF camera from the network layer to the media component's IIPCamera contract and
 * stores its user settings as XML. The flow runs in this order: CreateFromOnvifCamera copies a
 * discovered camera, GetCameraInfoAsync queries it and records any failure in Error instead of
 * throwing, then GetAllEncodingProfilesAsync and GetRTSPUriAsync give the profiles and the stream
 * address for a chosen profile id. ToMediaRecorderException turns whatever Error holds into a
 * recorder exception. WriteXml and ReadXmlEmbedded use the same element names and must be called
 * with the same embedded flag to round-trip. ONVIFVideoAudioEncoderHelpers converts ONVIF media
 * profiles into the component's encoding profile objects.
 */
using System;
using System.Net;
using System.IO;
using System.Linq;
using System.Xml;
using System.Threading.Tasks;
using System.Collections.Concurrent;

using Renmevik.Network.Onvif.WebService;

using Renmevik.Component.Media;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Component.MediaCore
{
    internal class IPCameraImp : Network.Onvif.Camera, IIPCamera
    {
        /// <summary>
        /// AliveAtLastDiscovery starts true, so a camera built in code counts as alive until
        /// ReadXmlEmbedded restores a stored value.
        /// </summary>
        public IPCameraImp()
        {
            m_preferredEncodingProfileId = null;
            m_preferredEncodingProfileDesc = null;
            AliveAtLastDiscovery = true;
        }

        /// <summary>
        /// A null camera still yields a usable empty instance rather than null, so callers need no
        /// null check on the result; the logger is only attached when a camera is copied.
        /// </summary>
        public static IPCameraImp CreateFromOnvifCamera(Network.Onvif.Camera camera, ReporterLib.IComponentLogger optionalLogger = null)
        {
            IPCameraImp imp = new IPCameraImp();
            if (camera == null)
                return imp;

            // Copying without notification keeps property-changed listeners from firing for every
            // field while the new instance is being filled.
            camera.CopyToWithNoNotification(imp);
            imp.ComponentLogger = optionalLogger;
            return imp;
        }

        public Renmevik.Component.Media.IPCameraStatusEnum Status
        {
            get
            {
                // The cast maps by underlying numeric value, so both status enums must keep their
                // members in the same order and with the same values.
                return MapToExternalStatus(base.Status);
            }
        }

        public bool AliveAtLastDiscovery { get; set; }

        public string IPAddressStatus
        {
            get
            {
                string ipStatus;
                if (FixedIPAddress == null)
                    ipStatus = "discovered";
                else if (DeviceServiceEndpoint != null)
                {
                    System.Net.IPAddress parsedDiscoveredIP = null;
                    // If the host is a DNS name rather than an IP literal, TryParse leaves the
                    // value null, Equals then returns false and the status becomes "mismatch".
                    IPAddress.TryParse(DeviceServiceEndpoint.Host, out parsedDiscoveredIP);
                    if (!FixedIPAddress.Equals(parsedDiscoveredIP))
                        ipStatus = "mismatch";
                    else
                        ipStatus = "fixed";
                }
                else
                    ipStatus = "fixed";

                return ipStatus;
            }
        }

        public string PreferredEncodingProfileId
        {
            get { return m_preferredEncodingProfileId; }
            set 
            {
                // String.Equals here is ordinal and treats two nulls as equal, so setting the same
                // value again, including null over null, raises no property-changed notification.
                bool notify = !String.Equals(m_preferredEncodingProfileId, value);
                m_preferredEncodingProfileId = value;
                if (notify)
                    this.NotifyPropertyChanged("PreferredEncodingProfileId");
            }
        }

        public string PreferredEncodingProfileDescription
        {
            get { return m_preferredEncodingProfileDesc; }
            set
            {
                bool notify = !String.Equals(m_preferredEncodingProfileDesc, value);
                m_preferredEncodingProfileDesc = value;
                if (notify)
                    this.NotifyPropertyChanged("PreferredEncodingProfileDescription");
            }
        }

        /// <summary>
        /// Returns null only when there is no Error and the status isn't Error. A message
        /// containing "401" or "400" is treated as an authentication problem: with both account and
        /// password set it is reported as an authentication failure, with either one empty as
        /// missing authentication; any other message, or an Error status with no exception, becomes
        /// a plain connection failure.
        /// </summary>
        public Renmevik.Component.Media.MediaRecorderException ToMediaRecorderException()
        {
            if (Error == null && this.Status != IPCameraStatusEnum.Error)
                return null;
            else if (Error == null)
                return new MediaRecorderException(MediaRecorderErrorType.ConnectionFailure);
            else if (Error.Message.Contains("401") || Error.Message.Contains("400"))
            {
                // try again - authentication supposedly OK
                if (!String.IsNullOrEmpty(AccessAccount) && !String.IsNullOrEmpty(AccessPassword))
                    return new MediaRecorderException(MediaRecorderErrorType.ConnectionAuthenticationFailure, Error.Message);
                else
                    return new MediaRecorderException(MediaRecorderErrorType.ConnectionMissingAuthentication, Error.Message);
            }

            return new MediaRecorderException(MediaRecorderErrorType.ConnectionFailure, Error.Message);
        }

        /// <summary>
        /// Runs the ONVIF queries on a thread-pool thread and never lets their exceptions escape;
        /// callers inspect Error or ToMediaRecorderException after awaiting.
        /// </summary>
        public async Task GetCameraInfoAsync()
        {
            // Cleared before the run so Error afterwards reflects only this call.
            Error = null;
            await Task.Run(() =>
            {
                LogHelper.LogInfo(this.ComponentLogger, String.Format("IPCAMERA - GetCameraInfoAsync STARTED for {0}", BuildCameraRefForLog()));

                try
                {
                    // These two calls have no own try block, so their exceptions go to the outer
                    // catch; GetDeviceInformation may also leave a value in Error, which the
                    // following check stops at.
                    CheckReachableAndInitDeltaTime();
                    GetDeviceInformation();
                    if (Error == null)
                    {
                        try
                        {
                            GetCapabilities();
                        }
                        catch (Exception err)
                        {
                            Error = err;
                        }
                    }
                    if (Error == null)
                    {
                        try
                        {
                            TryGetNameFromGetScope();
                        }
                        catch (Exception err)
                        {
                            Error = err;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Keeps the first error recorded by an inner step instead of replacing it with
                    // a later one.
                    if (Error == null)
                        Error = ex;
                }
                finally
                {
                    LogHelper.LogInfo(this.ComponentLogger, String.Format("IPCAMERA - GetCameraInfoAsync END for {0}", BuildCameraRefForLog()));
                }
            });  
        }

        /// <summary>
        /// Returns null, not an empty array, when the camera reports no profiles.
        /// </summary>
        public async Task<Renmevik.Component.Media.IVideoAudioEncodingProfile[]> GetAllEncodingProfilesAsync()
        {
            Profile[] profiles = await GetEncodingProfilesAsync(false);
            if (profiles == null || profiles.Length == 0)
                return null;

            // The array is created as the concrete type and used through the interface array type,
            // and each element comes from the converter with a fresh VideoAudioEncodingProfile.
            Renmevik.Component.Media.IVideoAudioEncodingProfile[] result = new VideoAudioEncodingProfile[profiles.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = ONVIFVideoAudioEncoderHelpers.ConcertONVIFProfileToRenmevik(() => new VideoAudioEncodingProfile(), profiles[i]);
            }

            return result;
        }

        /// <summary>
        /// Capabilities are fetched first when the camera is still Idle, since the streaming URI
        /// request depends on them; any failure in that step is swallowed and the URI request below
        /// runs anyway.
        /// </summary>
        public async Task<Uri> GetRTSPUriAsync(string encodingProfileId)
        {
            // may be called when not capabilities have been discovered
            if (this.Status == IPCameraStatusEnum.Idle)
            {
                await Task.Run(() =>
                {
                    try
                    {
                        CheckReachableAndInitDeltaTime();
                        GetCapabilities();
                    }
                    catch (Exception)
                    {
                    }
                });
                
            }

            // Requests a unicast RTP stream carried over RTSP with no tunnel.
            StreamSetup streamSetup = new StreamSetup();
            streamSetup.Stream = StreamType.RTPUnicast;
            streamSetup.Transport = new Transport();
            streamSetup.Transport.Protocol = TransportProtocol.RTSP;
            streamSetup.Transport.Tunnel = null;
            Uri result = await GetStreamingUriAsync(streamSetup, encodingProfileId);
            return result;
        }

        public string Path
        {
            get { return this.EndPointAddrRef; }
        }

        public bool HasVideo
        {
            get { return true; }
        }

        public bool HasAudio
        {
            // not considered currently
            get { return false; }
        }

        public bool IsFront
        {
            get { return false; }
        }

        /// <summary>
        /// Identity is decided by EndPointAddrRef alone, so two separate instances for the same
        /// endpoint are the same device, and any non-IPCameraImp device never matches unless it is
        /// this very object.
        /// </summary>
        public bool RefersToSameCaptureDevice(Renmevik.Component.Media.ICaptureDevice captureDevice)
        {
            if (this == captureDevice)
                return true;

            IPCameraImp otherCam = captureDevice as IPCameraImp;
            if (otherCam == null)
                return false;

            return this.EndPointAddrRef == otherCam.EndPointAddrRef;
        }

        public bool SupportsEncodingProfile(Renmevik.Component.Media.IEncodingProfile encodingProfile)
        {
            return true;
        }

        /// <summary>
        /// True when any user-set value exists that WriteXml would store; AliveAtLastDiscovery and
        /// the last discovered endpoint are written too but do not count here.
        /// </summary>
        public bool HasPersistableInfo()
        {
            return this.IsFavoriteForCapture
                || !String.IsNullOrEmpty(this.UserLabel)
                || !String.IsNullOrEmpty(this.AccessPassword)
                || !String.IsNullOrEmpty(this.AccessAccount)
                || FixedIPAddress != null
                || !String.IsNullOrEmpty(this.m_preferredEncodingProfileId)
                || !String.IsNullOrEmpty(this.m_preferredEncodingProfileDesc);
        }

        /// <summary>
        /// With embedded false the reader must be on a Camera start element and the whole element,
        /// including its end tag, is consumed; with embedded true only child elements at the
        /// current position are read and the caller owns the enclosing element.
        /// </summary>
        public void ReadXmlEmbedded(XmlReader reader, bool embedded = false)
        {
            InitializeNoNotify();

            if (!embedded)
            {
                // Any other node at this point is rejected with an XmlException naming it.
                if (reader.IsStartElement(CAMERATOP_ELEMENT_NAME))
                {
                    // A self-closing Camera element has no children and no separate end tag, so it
                    // is consumed and reading stops here.
                    if(reader.IsEmptyElement)
                    {
                        reader.ReadStartElement();
                        return;
                    }
                    reader.ReadStartElement();
                }
                else
                    throw new XmlException(String.Format("invalid format: unexpected node {0} in IPCameraImp.ReadXmlEmbedded", reader.Name));
            }

            // Children may come in any order; unknown start elements are skipped and the loop ends
            // at the first node that isn't a start element, normally the parent's end tag.
            while (true)
            {
                if (reader.IsStartElement(ENDPOINTADDRREF_ELEMENT_NAME))
                    EndPointAddrRef = reader.ReadElementContentAsString();
                else if (reader.IsStartElement(PREFERRED_ENCODING_PROFILE_ID))
                    PreferredEncodingProfileId = reader.ReadElementContentAsString();
                else if (reader.IsStartElement(PREFERRED_ENCODING_PROFILE_DESC))
                    PreferredEncodingProfileDescription = reader.ReadElementContentAsString();
                else if (reader.IsStartElement(ACCESSACCOUNT_ELEMENT_NAME))
                    AccessAccount = reader.ReadElementContentAsString();
                else if (reader.IsStartElement(USERLABEL_ELEMENT_NAME))
                    UserLabel = reader.ReadElementContentAsString();
                else if (reader.IsStartElement(ACCESSPASSWORD_ELEMENT_NAME))
                    AccessPassword = reader.ReadElementContentAsString();
                else if (reader.IsStartElement(ISFAVORITEFORCAPTURE_ELEMENT_NAME))
                    IsFavoriteForCapture = reader.ReadElementContentAsBoolean();
                else if (reader.IsStartElement(IP_ADDRESS_FIXED_ELEMENT_NAME))
                {
                    IPAddress address = null;
                    // An unparseable address is dropped silently and FixedIPAddress keeps its
                    // value.
                    if (IPAddress.TryParse(reader.ReadElementContentAsString(), out address))
                        FixedIPAddress = address;
                }                
                else if(reader.IsStartElement(ALIVELASTDISCOVERY_ELEMENT_NAME))
                {
                    // ReadElementContentAsBoolean throws if the text isn't an XML boolean such as
                    // true, false, 1 or 0.
                    AliveAtLastDiscovery = reader.ReadElementContentAsBoolean();
                }
                else if(reader.IsStartElement(LAST_DISCOVERED_DEVICE_ENDPOINT_ELEM_NAME))
                {
                    Uri lastMediaEndpoint = null;
                    // Only absolute URIs are accepted; anything else leaves the endpoint
                    // unchanged.
                    if (Uri.TryCreate(reader.ReadElementContentAsString(), UriKind.Absolute, out lastMediaEndpoint))
                        LastDiscoveredMediaServiceEndpoint = lastMediaEndpoint;
                }
                else if (reader.IsStartElement())
                    reader.Skip();
                else
                    break;
            }

            if (!embedded)
                reader.ReadEndElement();
        }

        /// <summary>
        /// String settings are written only when non-empty, matching the reader, which leaves
        /// absent elements unset.
        /// </summary>
        public void WriteXml(XmlWriter writer, bool embedded = false)
        {
            if (!embedded)
                writer.WriteStartElement(CAMERATOP_ELEMENT_NAME);

            if (!String.IsNullOrEmpty(this.UserLabel))
                writer.WriteElementString(USERLABEL_ELEMENT_NAME, this.UserLabel);

            if (!String.IsNullOrEmpty(this.EndPointAddrRef))
                writer.WriteElementString(ENDPOINTADDRREF_ELEMENT_NAME, this.EndPointAddrRef);

            if (!String.IsNullOrEmpty(this.AccessAccount))
                writer.WriteElementString(ACCESSACCOUNT_ELEMENT_NAME, this.AccessAccount);

            if (!String.IsNullOrEmpty(this.AccessPassword))
                writer.WriteElementString(ACCESSPASSWORD_ELEMENT_NAME, this.AccessPassword);

            if (FixedIPAddress != null)
                writer.WriteElementString(IP_ADDRESS_FIXED_ELEMENT_NAME, FixedIPAddress.ToString());

            if (!String.IsNullOrEmpty(this.PreferredEncodingProfileId))
                writer.WriteElementString(PREFERRED_ENCODING_PROFILE_ID, this.PreferredEncodingProfileId);
            if (!String.IsNullOrEmpty(this.PreferredEncodingProfileDescription))
                writer.WriteElementString(PREFERRED_ENCODING_PROFILE_DESC, this.PreferredEncodingProfileDescription);

            // The two booleans are always written, so a round trip restores them even when false.
            writer.WriteStartElement(ISFAVORITEFORCAPTURE_ELEMENT_NAME);
            writer.WriteValue(this.IsFavoriteForCapture);
            writer.WriteEndElement();

            writer.WriteStartElement(ALIVELASTDISCOVERY_ELEMENT_NAME);
            writer.WriteValue(this.AliveAtLastDiscovery);
            writer.WriteEndElement();

            // OriginalString keeps the text exactly as it was parsed, so ReadXmlEmbedded gets back
            // the same absolute URI.
            if(LastDiscoveredMediaServiceEndpoint != null)
                writer.WriteElementString(LAST_DISCOVERED_DEVICE_ENDPOINT_ELEM_NAME, this.LastDiscoveredMediaServiceEndpoint.OriginalString);

            if (!embedded)
                writer.WriteEndElement();
        }
        
        public IPCaptureDeviceType IPDeviceType
        {
            get { return IPCaptureDeviceType.RTSP; }
        }

        private static Renmevik.Component.Media.IPCameraStatusEnum MapToExternalStatus(Network.Onvif.Camera.StatusEnum status)
        {
            return (Renmevik.Component.Media.IPCameraStatusEnum) status;
        }

        private string m_preferredEncodingProfileId;
        private string m_preferredEncodingProfileDesc;
        /// <summary>
        /// These element names are the stored XML format; renaming one makes previously saved
        /// settings for that value unreadable, as the reader skips unknown elements.
        /// </summary>
        private const string CAMERATOP_ELEMENT_NAME = "Camera";
        private const string ISFAVORITEFORCAPTURE_ELEMENT_NAME = "IsCaptureFav";
        private const string USERLABEL_ELEMENT_NAME = "UserLabel";
        private const string ENDPOINTADDRREF_ELEMENT_NAME = "EndpointAddrRef";
        private const string ACCESSACCOUNT_ELEMENT_NAME = "AccessAccount";
        private const string ACCESSPASSWORD_ELEMENT_NAME = "AccessKey";
        private const string IP_ADDRESS_FIXED_ELEMENT_NAME = "FixedIPAddress";
        private const string PREFERRED_ENCODING_PROFILE_ID = "SelectedEncodingProfile";
        private const string PREFERRED_ENCODING_PROFILE_DESC = "SelectedEncodingProfileDesc";
        private const string LAST_DISCOVERED_DEVICE_ENDPOINT_ELEM_NAME = "LastDiscDevEndpoint";
        private const string ALIVELASTDISCOVERY_ELEMENT_NAME = "AliveAtLastDiscovery";
    }

    internal static class ONVIFVideoAudioEncoderHelpers
    {
        /// <summary>
        /// Returns null for a null ONVIF profile and throws only when the factory is missing; audio
        /// and video fields are filled only when the matching encoder configuration is present.
        /// </summary>
        public static Renmevik.Component.Media.IVideoAudioEncodingProfile ConcertONVIFProfileToRenmevik(Func<IVideoAudioEncodingProfile> profileFactory, Profile onvifProfile)
        {
            if (onvifProfile == null)
                return null;
            if (profileFactory == null)
                throw new ArgumentNullException("profileFactory");

            IVideoAudioEncodingProfile profile = profileFactory();

            profile.Id = onvifProfile.token;
            // An empty or null ONVIF name falls back to the profile token so the profile always
            // has a displayable name.
            profile.Name = String.IsNullOrEmpty(onvifProfile.Name) ? onvifProfile.token : onvifProfile.Name;

            // audio encoder
            if (onvifProfile.AudioEncoderConfiguration != null)
            {
                profile.AudioSamplingRate = onvifProfile.AudioEncoderConfiguration.SampleRate;
                profile.AudioKbps = onvifProfile.AudioEncoderConfiguration.Bitrate;
                profile.AudioFormatType = MapONVIFAudioCodecToRenmevik(onvifProfile.AudioEncoderConfiguration.Encoding);
                // The channel count is always set to 1 here.
                profile.AudioChannelCount = 1;            
            }
            
            // video encoder
            if (onvifProfile.VideoEncoderConfiguration != null)
            {
                profile.VideoFormatType = MapONVIFVideoCodecToRenmevik(onvifProfile.VideoEncoderConfiguration.Encoding);

                // The key-frame interval is taken from the GOV length only for H.264 or MPEG-4
                // with the matching codec block present; other codecs leave it unset.
                if (profile.VideoFormatType == VideoFormatType.h264 && onvifProfile.VideoEncoderConfiguration.H264 != null)
                    profile.KeyFrameInterval = onvifProfile.VideoEncoderConfiguration.H264.GovLength;
                else if (profile.VideoFormatType == VideoFormatType.MPEG4 && onvifProfile.VideoEncoderConfiguration.MPEG4 != null)
                    profile.KeyFrameInterval = onvifProfile.VideoEncoderConfiguration.MPEG4.GovLength;

                // A missing resolution gives a 0 by 0 video size.
                profile.VideoSize = new System.Windows.Size(onvifProfile.VideoEncoderConfiguration.Resolution?.Width ?? 0, onvifProfile.VideoEncoderConfiguration.Resolution?.Height  ?? 0);
                if (profile.VideoAspect.Height != 0.0)
                {
                    // Euclid's algorithm leaves the greatest common divisor in large; for 1920 by
                    // 1080 the steps give remainders 840, 240, 120, 0, so large ends as 120.
                    UInt64 large = (UInt64)profile.VideoSize.Width;
                    UInt64 small = (UInt64)profile.VideoSize.Height;

                    while (small != 0)
                    {
                        UInt64 temp = small;
                        small = large % small;
                        large = temp;
                    }

                    // Dividing by that divisor gives the reduced aspect, so 1920 by 1080 becomes
                    // 16 by 9.
                    profile.VideoAspect = new System.Windows.Size(profile.VideoSize.Width / (int)large, profile.VideoSize.Height / (int)large);
                }

                VideoRateControl rc = onvifProfile.VideoEncoderConfiguration.RateControl;
                if (rc != null)
                {
                    // The frame rate is built from the frame-rate limit and the encoding interval,
                    // and the bitrate limit becomes the video rate.
                    profile.FrameRate = new FrameRate(rc.FrameRateLimit, rc.EncodingInterval);
                    profile.VideoKbps = rc.BitrateLimit;
                }

                // Every profile with a video encoder gets the IP_P frame type.
                profile.FrameType = FrameTypeEnum.IP_P;
            }            

            return profile;  
        }

        /// <summary>
        /// Codecs outside G711, G726 and AAC map to UNDEFINED.
        /// </summary>
        private static AudioFormatType MapONVIFAudioCodecToRenmevik(AudioEncoding encoding)
        {
            switch (encoding)
            {
                case AudioEncoding.G711:
                    return AudioFormatType.G711;
                case AudioEncoding.G726:
                    return AudioFormatType.G726;
                case AudioEncoding.AAC:
                    return AudioFormatType.AAC;
                default:
                    return AudioFormatType.UNDEFINED;              
            }
        }

        /// <summary>
        /// ONVIF JPEG maps to MJPEG; codecs outside JPEG, MPEG4 and H264 map to UNDEFINED.
        /// </summary>
        private static VideoFormatType MapONVIFVideoCodecToRenmevik(VideoEncoding encoding)
        {
            switch (encoding)
            {
                case VideoEncoding.JPEG:
                    return VideoFormatType.MJPEG;
                case VideoEncoding.MPEG4:
                    return VideoFormatType.MPEG4;
                case VideoEncoding.H264:
                    return VideoFormatType.h264;
                default:
                    return VideoFormatType.UNDEFINED;              
            }
        }
    }
}
