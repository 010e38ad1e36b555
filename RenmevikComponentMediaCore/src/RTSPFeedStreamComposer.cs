using Renmevik.Common;
using Renmevik.Component.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net;
using VAST.Common;
using VAST;
using System.Threading.Tasks;
using System.Diagnostics;

namespace Renmevik.Component.MediaCore
{
    public class UPnPStreamDiscovery
    {
        public event UPnPStreamDiscoveredHandler UPnPCameraDiscovered;

        private readonly TimeSpan defaultScanTime = TimeSpan.FromSeconds(4);

        public UPnPStreamDiscovery()
        {

        }

        public async Task<IEnumerable<ISharedCamera>> ScanAsync()
        {
            var resultA = await ScanAsync(defaultScanTime);
            return resultA;
        }

        public async Task<IEnumerable<ISharedCamera>> ScanAsync(TimeSpan scanTime)
        {
            var locator = new ServiceDiscovery.UPnPDeviceLocator();

            var allDevices = await locator.ScanAsync(ServiceDiscovery.UPnPDeviceType.rtspstreaming, scanTime);

            List<ISharedCamera> cameras = new List<ISharedCamera>();

            foreach (var currentDevice in allDevices)
            {
                SharedCameraImp camera = new SharedCameraImp(currentDevice.DeviceId)
                {
                    UserLabel = currentDevice.FriendlyName,
                    Address = currentDevice.ServiceLocation,
                    AliveAtLastDiscovery = true,
                };
                cameras.Add(camera);
            }

            // The discovered event is raised only after the scan finishes, once per device, in the
            // order the devices were found.
            foreach(var toDiscover in cameras)
            {
                if (UPnPCameraDiscovered != null)
                {
                    UPnPCameraDiscovered(toDiscover);
                }
            }

            return cameras;
        }
    }

    public abstract class RTSPFeedStreamComposer : DisposableObject, IMediaStreamComposer
    {
        private const string audioFlag = "audio";
        private bool isH264AnnexB = false;
        private bool isH264BitstreamFormatDetected = false;
        private VAST.Media.PlaybackClient m_streamingClient = null;
        private ICaptureDevice m_captureDevice = null;
        protected volatile bool m_exitRequested = false;
        protected VAST.Common.MediaType m_videoMediaType = null;
        protected VAST.Common.MediaType m_audioMediaType = null;
        protected int m_videoStreamIndex = -1;
        protected int m_audioStreamIndex = -1;
        private bool m_wasOnceConnected = false;
        protected System.Threading.Thread m_videoStreamingThread = null;
        protected System.Threading.Thread m_audioStreamingThread = null;
        private Int64 m_timestampBase = Int64.MinValue;
        private DateTime m_localTimeAtSessionStart = new DateTime();
        private bool m_isReconnecting = false;
        private int m_initialReconnectionInterval = 1000;
        private int m_reconnectionInterval = 1000;
        private int m_maximumReconnectionInterval = 10000;

        public RTSPFeedStreamComposer(ICaptureDevice captureDevice)
        {
            m_captureDevice = captureDevice;
            AutomaticReconnect = false;
        }

        public IMediaSampleSink MediaSampleSink { get; set; }

        public ICaptureDevice CaptureDevice { get { return m_captureDevice; } }

        public bool AutomaticReconnect { get; set; }

        /// <summary>
        /// The video bitrate of the source, in kbps, when the platform composer knows it (0 otherwise).
        /// </summary>
        public virtual int OriginalVideoKps { get; protected set; }

        /// <summary>
        /// The share of the source bandwidth to take (1 = all of it).
        /// </summary>
        public virtual float BandwidthThrottle { get; set; } = 1.0f;

        public event ErrorReportedHandler ErrorReported;

        public event MediaIdentifiedHandler MediaIdentified;

        public async Task ConnectAsync()
        {
            NetworkCredential credential = null;
            Uri uri = null;

            // Check if its an IP Camera
            if (m_captureDevice is IIPCamera)
            {
                var ipCamera = m_captureDevice as IIPCamera;
                // The camera must report Connected or NoPTZ. Only H.264 profiles matching the
                // preferred profile id are accepted, and every lookup failure becomes a
                // MediaRecorderException.
                await ipCamera.GetCameraInfoAsync();
                if (ipCamera.Error != null)
                {
                    throw ipCamera.ToMediaRecorderException();
                }
                // Check camera connection status
                if (ipCamera.Status != IPCameraStatusEnum.Connected && ipCamera.Status != IPCameraStatusEnum.NoPTZ)
                {
                    throw new MediaRecorderException(MediaRecorderErrorType.UnableToConnectToIPCamera);
                }
                // Ask the camera for its current encoding profile
                string token = ipCamera.PreferredEncodingProfileId;
                if (string.IsNullOrEmpty(token))
                {
                    throw new MediaRecorderException(MediaRecorderErrorType.UnableToGetProfileFormIP);
                }
                // Acquire a list of all the supported encoding profiles
                var encodingProfiles = await ipCamera.GetAllEncodingProfilesAsync();

                if (encodingProfiles == null)
                {
                    throw new MediaRecorderException(MediaRecorderErrorType.UnableToGetProfilesFromIP);
                }

                // Check if the desired encoding profile is found
                var videoEncodingProfile = encodingProfiles.FirstOrDefault(x => x.Id == ipCamera.PreferredEncodingProfileId);

                if (videoEncodingProfile == null)
                {
                    throw new MediaRecorderException(MediaRecorderErrorType.PreferredEncodingProfileNotFoundFromIP);
                }

                // only H264 profiles are support. Reject anything else
                if (videoEncodingProfile.VideoFormatType != VideoFormatType.H264)
                {
                    throw new MediaRecorderException(MediaRecorderErrorType.H264ProfilesOnly);
                }

                // Now that we have the profile we need, grab a URI for it.
                uri = await ipCamera.GetRTSPUriAsync(token);

                if (uri == null)
                {
                    throw new MediaRecorderException(MediaRecorderErrorType.UnableToGetURIFromProfile);
                }

                credential = new NetworkCredential(ipCamera.AccessAccount, ipCamera.AccessPassword);
            }
            else if (m_captureDevice is IRTSPFeed)
            {
                var rtspCamera = m_captureDevice as IRTSPFeed;
                uri = rtspCamera.Address;
                if (!String.IsNullOrEmpty(rtspCamera.AccessAccount))
                    credential = new NetworkCredential(rtspCamera.AccessAccount, rtspCamera.AccessPassword);
            }
            else if (m_captureDevice is ISharedCamera)
            {
                var sharedCamera = m_captureDevice as ISharedCamera;
                uri = sharedCamera.Address;
                if (!String.IsNullOrEmpty(sharedCamera.AccessAccount))
                    credential = new NetworkCredential(sharedCamera.AccessAccount, sharedCamera.AccessPassword);
            }

            // A capture device of none of the three kinds leaves Source and Credentials null, and
            // Start then connects with a null address.
            Source = uri;
            Credentials = credential;
        }

        public FrameRate FrameRate
        {
            get
            {
                if (m_videoMediaType != null)
                {
                    var ratio = m_videoMediaType.Framerate;
                    return new FrameRate(ratio.Num, ratio.Den);
                }
                // Falls back to 25 fps until a video media type has been parsed.
                return new FrameRate(25d);
            }
        }

        public VAST.Common.MediaType VideoMediaType { get; private set; }

        public VAST.Common.MediaType AudioMediaType { get; private set; }

        public int ClockRate
        {
            get
            {
                // Uses the timescale denominator as the clock rate, 1 before any video type is
                // known. This is the same value the reconnect rebasing uses as ticks per second.
                return m_videoMediaType != null ? m_videoMediaType.Timescale.Den : 1;
            }
        }

        public abstract IVideoFormat VideoFormat { get; }

        public abstract IAudioFormat AudioFormat { get; }

        public void Start()
        {
            try
            {
                Logger.LogInfo($"StreamClientController: connecting to {SafeSourcePath}");

                this.ConfigureSelfFromSourcePath();
                this.CreateStreamingClient();

                m_streamingClient.Connect();
            }
            catch (Exception e)
            {
                Logger.LogError($"StreamClientController: an exception has been caught while attempting to start streaming from {SafeSourcePath}. Error is {e}");
                throw;
            }
        }

        public void Stop()
        {
            if (m_streamingClient == null)
                return;

            // Stop runs ResetMediaFormat, then ends the reading loops, then releases the client.
            // The loops exit on the flag or once the client field becomes null.
            ResetMediaFormat();
            StopStreamingThreads();
            ReleaseStreamingClient();
        }

        protected override void DisposeDerived()
        {
            ReleaseStreamingClient();
        }

        public Uri Source { get; set; }

        public NetworkCredential Credentials { get; set; }

        Uri SourcePath
        {
            get
            {
                if (Source == null)
                    return null;

                // Do not pass the remaining custom keys as they break the VAST discovery 
                Uri result = this.RemoveSelfConfigurationFromSource(Source);

                System.UriBuilder iconBuilder = new System.UriBuilder(result);

                if (iconBuilder.Query != null && iconBuilder.Query.Length > 1)
                {
                    // UriBuilder.Query keeps its leading '?', so that character is removed before
                    // TCP transport is appended to the existing parameters.
                    iconBuilder.Query = iconBuilder.Query.Substring(1) + "&transport=TCP";
                }
                else
                {
                    iconBuilder.Query = "transport=TCP";
                }

                // Configure additional parameters
                if (Credentials != null)
                {
                    iconBuilder.UserName = Credentials.UserName;
                    iconBuilder.Password = Credentials.Password;
                }

                Uri finalResult = iconBuilder.Uri;

                return finalResult;
            }
        }

        string SafeSourcePath
        {
            get
            {
                Uri path = SourcePath;
                // Drops the user name and password so credentials are never written to the logs.
                return path?.GetComponents(UriComponents.AbsoluteUri & ~UriComponents.UserInfo, UriFormat.UriEscaped);
            }
        }

        private Uri RemoveSelfConfigurationFromSource(Uri uri)
        {
            Uri result = uri.RemoveQueryParameter(audioFlag);

            return result;
        }

        private void ConfigureSelfFromSourcePath()
        {
            if (Source == null)
                return;

            // Audio defaults to on for each Start. A query value of "audio=false" turns it off,
            // and a value that does not parse also leaves it off.
            m_supportAudio = true;

            try
            {
                // Keys are compared in lower case, so the audio flag is matched regardless of
                // letter case.
                var parameters = Source.ParseQueryLower();

                if (parameters.Keys.Contains(audioFlag))
                {
                    string val = parameters[audioFlag];
                    Boolean.TryParse(val, out m_supportAudio);
                }
            }
            catch(Exception e)
            {
                LogError($"StreamClientController: An error occured while reading configuration from query string. {e}");

            }
        }

        private void CreateStreamingClient()
        {
            Log.ComponentLogger = Logger.ComponentLogger;
            VAST.RTSP.RtspGlobal.EnableMessageLogging = true;
            m_streamingClient = new VAST.RTSP.RtspPlaybackClient(SourcePath);
            m_streamingClient.Connected += this.OnStreamingClientConnected;
            m_streamingClient.MediaParsed += OnStreamingClientMediaParsed;
            m_streamingClient.Error += OnStreamingClientError;
        }

        private void ReleaseStreamingClient()
        {
            if (m_streamingClient == null)
                return;

            // Handlers are detached before Dispose, so a late event cannot reach this object after
            // release.
            m_streamingClient.Connected -= this.OnStreamingClientConnected;
            m_streamingClient.MediaParsed -= OnStreamingClientMediaParsed;
            m_streamingClient.Error -= OnStreamingClientError;
            m_streamingClient.Dispose();
            m_streamingClient = null;
        }

        protected bool m_supportAudio = false;
        /// <summary>
        /// This function is used to initiate RTSP requests to the streaming client
        /// </summary>
        /// <returns>none</returns>
        private void OnStreamingClientMediaParsed(object sender, EventArgs e)
        {
            if (m_streamingClient == null)
                return;

            int streamsCount = m_streamingClient.StreamCount;

            if (streamsCount == 0)
            {
                LogError($"StreamClientController:  Stream has reported 0 media streams.");
                return;
            }

            // Remember that we have managed to connect successfully at least once 

            m_wasOnceConnected = true;

            List<bool> mediaTypesToDiscard = new List<bool>();

            for (int i = 0; i < streamsCount; i++)
            {
                // Get the stream media type
                VAST.Common.MediaType mediaType = m_streamingClient.GetStreamMediaType(i);

                // now check for the stream type (audio/video)
                if (mediaType.ContentType == VAST.Common.ContentType.Video)
                {
                    LogInfo($"StreamClientController: Video stream description has been received. {mediaType}");
                    LogInfo($"Further details: {mediaType.ToParameterString()}");
                    ExtractVideoFormat(mediaType);
                    // The stream index comes from the StreamIndex metadata, not from the loop
                    // counter. Int32.Parse throws if that value is missing or not numeric.
                    m_videoStreamIndex = Int32.Parse(mediaType.Metadata["StreamIndex"]);
                    m_videoMediaType = mediaType.Clone();
                    mediaTypesToDiscard.Add(false);
                }
                else if (m_supportAudio && mediaType.ContentType == VAST.Common.ContentType.Audio)
                {
                    LogInfo($"StreamClientController: Audio stream description has been received. {mediaType}");
                    LogInfo($"Further details: {mediaType.ToParameterString()}");
                    bool formatExtracted = ExtractAudioFormat(mediaType);
                    if (formatExtracted)
                    {
                        m_audioMediaType = mediaType.Clone();
                        m_audioStreamIndex = Int32.Parse(m_audioMediaType.Metadata["StreamIndex"]);
                        mediaTypesToDiscard.Add(false);
                    }
                    else
                    {
                        Logger.LogError("StreamClientController: the audio stream will be ignored as audio format is not supported or cannot be retrieved");                        
                        // Once the audio format is rejected, audio stays disabled until
                        // ConfigureSelfFromSourcePath runs again on the next Start.
                        m_supportAudio = false;
                        mediaTypesToDiscard.Add(true);
                    }
                }
                else
                {
                    mediaTypesToDiscard.Add(true);
                }
            }
            // The flags list has one entry per stream, in stream order. True drops the stream, so
            // every branch of the loop must add exactly one entry.
            m_streamingClient.DiscardStream(mediaTypesToDiscard);

            VideoMediaType = m_videoMediaType;
            AudioMediaType = m_audioMediaType;

            // Subscribers get the formats only after the streams are chosen and before Play, so
            // the sink can be set up before samples arrive.
            MediaIdentified?.Invoke(this, VideoFormat, AudioFormat);

            // if you don't call Play, VAST will block until you read the stream
            // using the Play calls allows you to run the values through a thead
            // and pass them back to the calling thread via a callback or other 
            // synchronization method
            m_streamingClient.Play();

            // Reading loops start after Play, and each loop reads only its own stream index.
            this.LaunchStreamingThreads();
        }

        private void OnStreamingClientConnected(object sender, EventArgs e)
        {
            if (m_streamingClient == null)
                return;

            m_reconnectionInterval = m_initialReconnectionInterval;

            // this starts the receiver, which parses the media and forwards the values to the
            // onStreamingClientMediaParsed and onMediaSampleParsed callbacks you registered in 
            // the setup function (You MUST do this, otherwise you'll never get the media)
            m_streamingClient.StartBuffering();
        }

        private MediaRecorderException MediaRecorderExceptionFor(string error)
        {
            if (error.Contains("Authorization required"))
            {
                return new MediaRecorderException(MediaRecorderErrorType.AuthorizationRequired, error);
            }
            else if (error.Contains("Corrupted credentials") || error.Contains("Wrong credentials"))
            {
                // Username and/or password to camera were incorrect
                return new MediaRecorderException(MediaRecorderErrorType.WrongCorruptedCredentials, error);
            }
            return new MediaRecorderException(MediaRecorderErrorType.UnableToConnectToIPCamera, error);
        }

        void OnStreamingClientError(object sender, string e)
        {
            Logger.LogError($"StreamClientController: the stream client has reported an error: {e}");

            // An error before media was ever parsed is reported to the caller instead of retried,
            // so a bad address or bad credentials never loops on reconnect attempts.
            if (m_wasOnceConnected == false)
            {
                //Needs to pass the error 
                var catEx = MediaRecorderExceptionFor(e);

                ErrorReported?.Invoke(this, catEx);
                return;
            }

            if (AutomaticReconnect == false)
            {
                //Needs to pass the error 
                var catEx = MediaRecorderExceptionFor(e);

                Stop();

                ErrorReported?.Invoke(this, catEx);
                return;
            }

            // Only the reading loops are stopped here. The client itself is kept, because
            // Reconnect returns early when m_streamingClient is null. That is how a Stop or
            // Dispose during the delay cancels the retry.
            StopStreamingThreads();

            // Exponential backoff: 1000 ms doubles to 2000, 4000, 8000, then is capped at 10000
            // ms. OnStreamingClientConnected resets it to the initial 1000 ms.
            m_reconnectionInterval *= 2;
            m_reconnectionInterval = m_reconnectionInterval > m_maximumReconnectionInterval ? m_maximumReconnectionInterval : m_reconnectionInterval;

            var reconnectionTask = Task.Delay(m_reconnectionInterval);
            // The continuation runs on a thread-pool thread whether or not the delay faulted.
            // Reconnect and Start then run off the client's event thread.
            reconnectionTask.ContinueWith((x) =>
            {
                try
                {
                    this.Reconnect();
                }
                catch (Exception ex)
                {
                    OnStreamingClientError(this, ex.Message);
                }
            });
        }

        private void Reconnect()
        {
            if (m_streamingClient == null)
                return;

            LogWarning("StreamClientController: Attempting reconnection to stream");

            // Raise a flag to reset the time-stamp base at the next called
            m_isReconnecting = true;

            // Reset all the variables that should be initialized after connection
            m_videoMediaType = null;
            m_audioMediaType = null;
            m_videoStreamIndex = -1;
            m_audioStreamIndex = -1;
            m_videoStreamingThread = null;
            m_audioStreamingThread = null;

            // Reset the media format
            this.ResetMediaFormat();

            // Release the streaming client to create a new one
            this.ReleaseStreamingClient();

            // Start from scratch
            this.Start();
        }

        /// <summary>
        /// This is async void, so an exception thrown by GetMediaSampleAsync or by the sink is not
        /// observed by the thread that started it.
        /// </summary>
        protected async void DoStreamVideo()
        {
            while (!m_exitRequested && m_streamingClient != null)
            {
                var client = m_streamingClient;
                if (client == null)
                    break;

                PacketBuffer buffer = await client.GetMediaSampleAsync(m_videoStreamIndex);

                if (buffer != null)
                {
                    if (MediaSampleSink != null)
                    {
                        this.FormatVideoPacketAndPush(buffer);
                    }
                    else
                    {
                        buffer.Release();
                    }
                }
            }
        }

        protected async void DoStreamAudio()
        {
            while (m_exitRequested == false && m_streamingClient != null)
            {
                var client = m_streamingClient;
                if (client == null)
                    break;

                PacketBuffer buffer = await client.GetMediaSampleAsync(m_audioStreamIndex);

                if (buffer != null)
                {
                    if (MediaSampleSink != null)
                    {
                        this.FormatAudioPacketAndPush(buffer);
                    }
                    else
                    {
                        buffer.Release();
                    }
                }
            }
        }
        protected void DoStreamVideoInSingleThread()
        {
            while (m_exitRequested == false && m_streamingClient != null)
            {
                PacketBuffer buffer = m_streamingClient.GetMediaSample(m_videoStreamIndex);
                if (buffer != null)
                {
                    if (MediaSampleSink != null)
                    {
                        this.FormatVideoPacketAndPush(buffer);
                    }
                    else
                    {
                        buffer.Release();
                    }
                }
                else
                {
                    // A short sleep when no sample is ready keeps the synchronous loop from
                    // spinning.
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        protected void DoStreamAudioInSingleThread()
        {
            while (m_exitRequested == false && m_streamingClient != null)
            {
                PacketBuffer buffer = m_streamingClient.GetMediaSample(m_audioStreamIndex);
                if (buffer != null)
                {
                    if (MediaSampleSink != null)
                    {
                        this.FormatAudioPacketAndPush(buffer);
                    }
                    else
                    {
                        buffer.Release();
                    }
                }
                else
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        protected virtual void FormatVideoPacketAndPush(PacketBuffer packet)
        {
            if (packet == null || packet.StreamIndex != m_videoStreamIndex)
            {
                packet.Release();
                return;
            }

            // If we are still waiting to get our first packet or we are waiting to receive a packet 
            // after losing connection then we need a keyframe to go off. If its not going to be it then
            // we drop the packet. 
            if ((m_timestampBase == Int64.MinValue || m_isReconnecting))
            {
                if (!packet.KeyFrame)
                {
                    LogWarning(String.Format("StreamClientController. Dumping video packet as it is not a keyframe. Pts {0} Dts {1}", packet.Pts, packet.Dts));
                    packet.Release();
                    return;
                }
            }

            // It is okay to grab the time-stamp base for reconnection.
            if (m_timestampBase == Int64.MinValue)
            {
                // The first keyframe defines zero for both video and audio. Every later pts and
                // dts is offset by this value, so the first pushed video sample has pts 0. Its dts
                // can come out negative if the stream reorders frames.
                m_timestampBase = (long)packet.Pts;
                m_localTimeAtSessionStart = DateTime.Now;
                LogInfo(String.Format("StreamClientController. Initializing time stamp base at {0}", m_localTimeAtSessionStart));
            }
            // If we are reconnecting then we need to get back the timestamp base that we were at at the point of the disconnection.
            else if (m_isReconnecting)
            {
                DateTime currentTime = DateTime.Now;
                TimeSpan elapsedTime = currentTime - m_localTimeAtSessionStart;

                // Converts wall-clock time elapsed since the first keyframe of the session into
                // the video clock. DateTime ticks are 100 ns, so dividing by 10,000,000 gives
                // seconds. For example, 12.5 s elapsed (125,000,000 ticks) at a 90000 timescale
                // gives an expected Pts of 1,125,000.
                long expectedPts = elapsedTime.Ticks * m_videoMediaType.Timescale.Den / 10000000;

                // The base is chosen so that output pts continue from the session's wall-clock
                // position instead of restarting at zero. A new server Pts of 5,000 with an
                // expected Pts of 1,125,000 gives a base of -1,120,000, so the first output pts is
                // 1,125,000.
                m_timestampBase = (long)packet.Pts - expectedPts;

                LogInfo(String.Format("StreamClientController. Reconnection has succeeded at {0}. Expected Pts = {1} (elps = {2})", currentTime, expectedPts, elapsedTime));
                // The flag is cleared only here, after a keyframe has rebased video. Until then
                // audio keeps being dropped.
                m_isReconnecting = false;
            }

            PacketBuffer outputPacket = this.MakeH264PacketAvcIfRequired(packet); 

            // Work out the PTS and DTS
            long dts = (long)packet.Dts - m_timestampBase;
            long pts = (long)packet.Pts - m_timestampBase;

            // Convert to correct format
            IMediaSample mediaSample = VideoPacketToMediaSample(outputPacket, pts, dts);

            if (mediaSample != null)
            {
                // Add it to the composition
                MediaSampleSink?.AddVideoSample(mediaSample, packet.KeyFrame);
            }
            else
            {
                LogError(String.Format("StreamClientController - Dropping video packet with PTS: {0} DTS: {1} Size: {2} isKeyFrame: {3}", pts, dts, packet.ActualSize, packet.KeyFrame));
            }

            // The input and converted packets are released separately, since conversion either
            // adds a reference or allocates a new buffer.
            packet.Release();
            outputPacket.Release();
            this.ReleaseMediaSample(mediaSample);
        }

        protected virtual void ReleaseMediaSample(IMediaSample mediaSample)
        { 
        }

        protected virtual void FormatAudioPacketAndPush(PacketBuffer packet)
        {
            if (packet == null || packet.StreamIndex != m_audioStreamIndex)
            {
                packet.Release();
                return;
            }

            // Dont bother if we are still waiting to set start time or if we are expecting news of a timestamp base
            if (m_timestampBase == Int64.MinValue || m_isReconnecting)
            {
                LogInfo(String.Format("Dropping audio packet with pts {0} duration {1}", packet.Pts, packet.Duration));

                packet.Release();
                return;
            }

            // Work out the PTS and DTS
            long dts = (long)packet.Dts - m_timestampBase;
            long pts = (long)packet.Pts - m_timestampBase;

            // Convert to correct format
            IMediaSample mediaSample = AudioPacketToMediaSample(packet, pts, dts);

            // Add it to the composition
            MediaSampleSink?.AddAudioSample(mediaSample);

            // Release memory from P/Invoke place
            packet.Release();
            ReleaseMediaSample(mediaSample);
        }

        protected abstract Boolean ExtractVideoFormat(VAST.Common.MediaType mt);

        protected abstract Boolean ExtractAudioFormat(VAST.Common.MediaType mt);

        protected abstract void ResetMediaFormat();

        protected abstract IMediaSample VideoPacketToMediaSample(PacketBuffer packet, long pts, long dts);

        protected abstract IMediaSample AudioPacketToMediaSample(PacketBuffer packet, long pts, long dts);

        protected abstract PacketBuffer MakeH264PacketAvcIfRequired(PacketBuffer packet);

        protected virtual void LaunchStreamingThreads()
        {
            // start capture threads
            m_exitRequested = false;

            m_videoStreamingThread = new Thread(new ThreadStart(this.DoStreamVideo));
            m_videoStreamingThread.Start();

            m_audioStreamingThread = new Thread(new ThreadStart(this.DoStreamAudio));
            m_audioStreamingThread.Start();
        }

        protected void StopStreamingThreads()
        {
            m_exitRequested = true;
        }

        /// <summary>
        /// Converts an annex B with arbituury headers to avc bit-stream where headers are removed 
        ///  and replaced by a 4-bytes length field
        /// </summary>
        /// <param name="data">Array of bytes that contain the input bitstream data</param>
        /// <param name="offset">index within the array at which the input bitstream starts</param>
        /// <param name="length">length of the input bit-stream</param>
        /// <returns>PacketBuffer containing the result AVC converted bit-stream</returns>
        protected PacketBuffer H264ConvertToAvcBitstream(byte[] data, int offset, int length)
        {
            int i = offset;
            while (true)
            {
                int headerLength = 0;
                i = VAST.Codecs.H264.ConfigurationParser.FindNextStartCode(data, i, length - (i - offset), out headerLength);
                // If no start code is found, the whole input from offset is converted.
                if (i < 0)
                {
                    //no header has been found (error). Start conversion from the begining
                    i = offset;
                    break;
                }
                // The low 5 bits of the first byte after the start code hold the NAL unit type.
                VAST.Codecs.H264.NalUnitTypes nalUnitType = (VAST.Codecs.H264.NalUnitTypes)(byte)(data[i+ headerLength] & 0x1F);

                // Leading AUD, SPS and PPS units are skipped. Conversion starts at the first NAL
                // of any other type, so those parameter units are not copied into the output.
                if ( (nalUnitType != VAST.Codecs.H264.NalUnitTypes.AccessUnitDelimiter) &&
                     (nalUnitType != VAST.Codecs.H264.NalUnitTypes.Sps) &&
                     (nalUnitType != VAST.Codecs.H264.NalUnitTypes.Pps) )
                {
                    break;
                }
                i += headerLength; //ignore the found AUD, SPS or PPS (avc representation will not contain them)
            }
            // This picks the big allocator when the regular buffer size is smaller than the input
            // length plus 100 bytes of headroom.
            int bufferSize = length - offset + 100;
            VAST.Common.PacketBuffer packetBuffer = VAST.Media.MediaGlobal.Allocator.BufferSize < bufferSize ? VAST.Media.MediaGlobal.BigAllocator.LockBuffer() : VAST.Media.MediaGlobal.Allocator.LockBuffer();
            VAST.Codecs.H264.ConfigurationParser.ConvertToAvcBitstream(data, i, length - (i - offset), packetBuffer);

            return packetBuffer;
        }
        /// <summary>
        /// Transforms the content of <paramref name="packet"/> to a H264 packet bitstream is Avc (aka according to the AvcC profile)
        /// </summary>
        /// <param name="packet">input video packet to transform</param>
        /// <returns>a H264 packet bitstream formatted in Avc</returns>
        protected PacketBuffer MakeH264PacketAvc(VAST.Common.PacketBuffer packet)
        {
            if(m_videoMediaType.CodecId == VAST.Common.Codec.H264)
            {
                if(isH264BitstreamFormatDetected == false)
                {
                    //We could have the SPS and PPS provided in the profile configuration and check if the first start code found is the one that starts the SPS. So actually no need to parse other next packets to identifiy the bitstream type
                    int headerLength = 0;
                    isH264BitstreamFormatDetected = true;
                    // The bitstream format is decided once, from the first H.264 packet. The
                    // packet is treated as Annex B only when a start code sits at byte 0, and
                    // every later packet is handled the same way.
                    if(VAST.Codecs.H264.ConfigurationParser.FindNextStartCode(packet.Buffer, 0, packet.ActualSize, out headerLength) == 0)
                    {
                        isH264AnnexB = true;
                        return H264ConvertToAvcBitstream(packet.Buffer, 0, packet.ActualSize);
                    }
                    // The passthrough path adds a reference so the caller can release both the
                    // input packet and the returned packet, as FormatVideoPacketAndPush does.
                    packet.AddRef();
                    return packet;
                }
                else
                {
                    if(isH264AnnexB == true)
                    {
                        return H264ConvertToAvcBitstream(packet.Buffer, 0, packet.ActualSize);
                    }
                    packet.AddRef();
                    return packet;
                }
            }
            packet.AddRef();
            return packet;
        }

        // Protected logging function to paste in all events, but be 
        // easy to remove in production
        protected void LogInfo(string format, params object[] args)
        {
            string output = String.Format(format, args);
            Logger.ComponentLogger.LogInfo(output);
        }

        protected void LogWarning(string format, params object[] args)
        {
            string output = String.Format(format, args);
            Logger.ComponentLogger.LogWarning(output);
        }

        /// <summary>
        /// Compiled only when DEBUGx is defined, so in other builds the calls and their arguments
        /// are removed entirely.
        /// </summary>
        [Conditional("DEBUGx")]
        protected void LogVerbose(string format, params object[] args)
        {
            string output = String.Format(format, args);
            Logger.ComponentLogger.LogVerbose(output);
        }

        protected void LogError(string format, params object[] args)
        {
            string output = String.Format(format, args);
            Logger.ComponentLogger.LogError(output);
        }
    }
}
