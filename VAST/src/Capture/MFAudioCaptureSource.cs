/*
 * Captures audio from one or more devices through a native recorder engine and delivers the
 * encoded samples as events. Callers configure the device list in `sources`, the encoder settings
 * and an optional device capture mode, then call Start. Start sets `running` and hands off to
 * startCapture on a worker task, which opens a session on the process-wide recorder, passes the
 * encoder settings and callbacks, registers each source and starts it. The engine then calls
 * OnStreamCreated, which stores the media type and stream id, and OnStateChanged, which raises
 * NewStream and moves State to Started or reports an error. For each sample it calls
 * OnMediaSample, which copies the data into a pooled buffer, rebases its timestamp and raises
 * NewSample. Instance state is guarded by locking the object itself, while the shared recorder,
 * device cache and session count are guarded by staticLock, and Stop deletes the recorder once no
 * open session remains.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

using VAST.Common;
using VAST.Media;
using VAST.MediaFoundation;
using System.Linq;
using System.ComponentModel;

namespace VAST.Capture
{
    /// <summary>
    /// Holds one engine session id at a time in captureSession, and settings can only change while
    /// `running` is false.
    /// </summary>
    public class MFAudioCaptureSource: IAudioCaptureSource
    {
        #region Static members

        /// <summary>
        /// Guards audioDevices, recorder, activeSessions and the native log settings. Where both
        /// locks are held, startCapture takes the instance lock first and staticLock inside it.
        /// </summary>
        internal static object staticLock = new object();
        /// <summary>
        /// Cache of the last enumeration and null until the first one. Each enumerateDevices call
        /// replaces it, so a call filtered to one framework or direction narrows what the DeviceId
        /// setter, SetCaptureMode and startCapture later search.
        /// </summary>
        private static List<AudioCaptureDeviceDescriptor> audioDevices = null;
        /// <summary>
        /// Native recorder handle shared by every instance, where 0 means none has been created.
        /// </summary>
        internal static int recorder = 0;
        /// <summary>
        /// Count of open sessions across all instances. Stop deletes the shared recorder when its
        /// decrement reaches zero or below.
        /// </summary>
        internal static int activeSessions = 0;

        #endregion
        #region Members

        /// <summary>
        /// Changed by AddRef and Release. Dispose throws while it is above 0, and Stop does nothing
        /// while it is above 1.
        /// </summary>
        private int refCount = 0;
        private DateTime created = DateTime.Now;
        /// <summary>
        /// Changed only through the State setter, which lets it move only forward.
        /// </summary>
        private volatile MediaState state = MediaState.Unknown;
        private volatile bool running = false;
        private volatile bool disposed = false;
        /// <summary>
        /// Offset subtracted from engine sample times. It stays Int64.MinValue until the first
        /// sample arrives.
        /// </summary>
        private Int64 baseTimestamp = Int64.MinValue;

        /// <summary>
        /// Engine session id, where 0 means no session is open.
        /// </summary>
        private int captureSession = 0;
        /// <summary>
        /// Set by OnStreamCreated, and OnMediaSample drops samples tagged with any other stream id.
        /// </summary>
        private int captureAudioStreamId = -1;
        /// <summary>
        /// These encoder output settings go to RecSetAudioParameters, and Start rejects a zero or
        /// negative value for any of them.
        /// </summary>
        private int sampleRate = 44100;
        private int channels = 1;
        private int bitrate = 128000;

        /// <summary>
        /// The Codec setter accepts only AAC, so this field is always AAC.
        /// </summary>
        private Codec audioCodec = Codec.AAC;

        /// <summary>
        /// Per-device entry that re-raises its parameters' PropertyChanged as ParameterChanged,
        /// with itself as sender so OnParameterChanged can find the device id and volume.
        /// </summary>
        private class SourceState
        {
            public string DeviceId { get; set; }
            public AudioCaptureAdditionalParameters Parameters { get; set; }

            public event EventHandler ParameterChanged;

            public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Passes null EventArgs, and the sender is this entry rather than the parameters
                // object.
                ParameterChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Keyed by device id and kept sorted by key, so Uri joins ids in key order and Keys[0] in
        /// startCapture is the only entry when Count is 1.
        /// </summary>
        private SortedList<string, SourceState> sources = new SortedList<string,SourceState>();

        /// <summary>
        /// Cast directly from the int the engine passes to OnStateChanged, so the numeric values
        /// must match the engine's. OnStreamCreated relies on Initializing being the lowest.
        /// </summary>
        private enum CallbackState
        {
            Initializing = 0,
            Started,
            Finished,
            Error,
        }

        /// <summary>
        /// Delegates to this instance's callbacks, passed to RecSetMediaDataCallback. Keeping them
        /// in a field keeps them reachable for as long as the instance is.
        /// </summary>
        NativeMethods.VastMediaDataCallbacks callbacks;
        /// <summary>
        /// Set by OnStreamCreated, and GetMediaType and NewStream hand out clones of it.
        /// </summary>
        private MediaType currentMediaType = null;
        /// <summary>
        /// Last state reported by the engine, reset to Initializing before each new session.
        /// </summary>
        private CallbackState callbackState = CallbackState.Initializing;
        /// <summary>
        /// Requested device mode, or null for the device default. startCapture applies it only when
        /// exactly one source is set.
        /// </summary>
        private AudioCaptureMode captureMode = null;

        #endregion

        #region Constructors and destructor

        public MFAudioCaptureSource()
        {
            // Fails before any state is set up, so an unlicensed caller never gets an instance.
            if (!License.Check("Capture", License.Functions.Capture))
                throw new UnauthorizedAccessException("Invalid license");

            UniqueId = Guid.NewGuid();

            // Binds the callback struct to this instance's methods.
            callbacks.OnStateChanged = OnStateChanged;
            callbacks.OnStreamCreated = OnStreamCreated;
            callbacks.OnMediaSample = OnMediaSample;
        }

        /// <summary>
        /// Runs Stop under the same lock, which is re-entrant because Monitor locks are. It then
        /// unhooks every source so parameter objects that outlive this source no longer call into
        /// it.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                // Release calls Dispose only once the count reaches 0, so this throws only when
                // Dispose is called directly while references are held.
                if (refCount > 0)
                    throw new InvalidOperationException("Object can't be disposed if reference count is not zero");

                Stop();

                foreach (var source in sources.Values)
                {
                    source.ParameterChanged -= OnParameterChanged;

                    if (source.Parameters != null)
                        source.Parameters.PropertyChanged -= source.OnPropertyChanged;
                }

                sources.Clear();

                disposed = true;
            }
        }

        #endregion
        #region Events

        public event EventHandler<ErrorEventArgs> Error;
        public event EventHandler<NewStreamEventArgs> NewStream;
        public event EventHandler<NewSampleEventArgs> NewSample;
        public event EventHandler<MediaState> StateChanged;

        #endregion
        #region Properties

        public Guid UniqueId { get; set; }

        /// <summary>
        /// The setter replaces every source with the single given id. An id that is not in the
        /// device cache leaves `sources` empty without an error, and entries added here have no
        /// parameters and no ParameterChanged handler.
        /// </summary>
        [Obsolete("This property will soon be deprecated. Use method SetCaptureDevice instead.",
                  false)]
        public string DeviceId
        {
            get 
            {
                return this.Uri;
            }
            set 
            {   
                if (this.running)
                    throw new InvalidOperationException("Value can't be changed after the capture started");

                bool exists = false;

                lock (staticLock)
                {
                    // Enumerates lazily, across all frameworks and both directions.
                    if (audioDevices == null)
                        EnumerateDevices();

                    // If the cache were still null, Count would yield null and the comparison
                    // would give false.
                    exists = audioDevices?.Count(d => d.DeviceId == value) > 0;
                }
    
                lock (this)
                {
                    try
                    {
                        // Cleared before the existence check, so an unknown id removes the
                        // previous device.
                        this.sources.Clear();

                        if (exists)
                            this.sources.Add(value, new SourceState() { DeviceId = value });
                    }
                    catch (Exception ex) 
                    {
                        Log.ErrorFormat("Unexpected exception: {0}", ex.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Encoder output rate passed to RecSetAudioParameters, separate from the device capture
        /// rate set through CaptureSampleRate or SetCaptureMode.
        /// </summary>
        public int SampleRate 
        {
            get 
            {
                return this.sampleRate;
            }
            set
            {
                if(this.running)
                    throw new InvalidOperationException("Value can't be changed after the capture started");

                this.sampleRate = value;
            }
        }
        public int Channels 
        {
            get 
            {
                return this.channels;
            }
            set
            {
                if(this.running)
                    throw new InvalidOperationException("Value can't be changed after the capture started");

                this.channels = value;
            }
        }
        public Codec Codec 
        {
            get 
            {
                return this.audioCodec;
            }
            set
            {
                if(this.running)
                    throw new InvalidOperationException("Value can't be changed after the capture started");

                // Undefined is rejected too, so Start's parameter checks always apply.
                if (value != Codec.AAC)
                    throw new ArgumentOutOfRangeException();

                this.audioCodec = value;
            }
        }
        public int Bitrate 
        {
            get 
            {
                return this.bitrate; 
            }
            set 
            {
                if (this.running)
                    throw new InvalidOperationException("Value can't be changed after the capture started");

                this.bitrate = value; 
            }
        }

        /// <summary>
        /// Creates captureMode on first set. The getter returns 0 while no mode has been set.
        /// </summary>
        [Obsolete("This property will soon be deprecated. Use method SetCaptureMode instead.",
                  false)]
        public int CaptureSampleRate
        {
            get
            {
                if (this.captureMode == null)
                    return 0;

                return this.captureMode.SampleRate;
            }
            set
            {
                if (this.running)
                    throw new InvalidOperationException("Value can't be changed after the capture started");

                if (this.captureMode == null)
                    this.captureMode = new AudioCaptureMode();

                this.captureMode.SampleRate = value;
            }
        }

        [Obsolete("This property will soon be deprecated. Use method SetCaptureMode instead.",
                  false)]
        public int CaptureChannels
        {
            get 
            {
                if (this.captureMode == null)
                    return 0;

                return this.captureMode.Channels;
            }
            set
            {
                if (this.running)
                    throw new InvalidOperationException("Value can't be changed after the capture started");

                if (this.captureMode == null)
                    this.captureMode = new AudioCaptureMode();

                this.captureMode.Channels = value;
            }
        }

        /// <summary>
        /// Explicit interface member that forwards to the static enumeration over all frameworks.
        /// </summary>
        List<AudioCaptureDeviceDescriptor> IAudioCaptureSource.EnumerateDevices()
        {
            return EnumerateDevices();
        }

        public static List<AudioCaptureDeviceDescriptor> EnumerateDevices()
        {
            // Results from the three frameworks are appended in this order, so the same physical
            // device can appear once per framework.
            var filter = new MediaFramework[] { MediaFramework.MediaFoundation, MediaFramework.DirectShow, MediaFramework.WASAPI };
            return enumerateDevices( filter, AudioCaptureDeviceDescriptor.FlowDirection.Unspecified );
        }

        public static List<AudioCaptureDeviceDescriptor> EnumerateDevices(MediaFramework mediaFramework)
        {
            return enumerateDevices(new MediaFramework[] { mediaFramework }, AudioCaptureDeviceDescriptor.FlowDirection.Unspecified);
        }

        public static List<AudioCaptureDeviceDescriptor> EnumerateDevices(MediaFramework mediaFramework, AudioCaptureDeviceDescriptor.FlowDirection flowDirection)
        {
            return enumerateDevices( new MediaFramework[] { mediaFramework }, flowDirection );
        }

        #endregion

        public int StreamCount 
        { 
            get { return 1; } 
        }

        /// <summary>
        /// The setter accepts only a value greater than the current one in MediaState's order, and
        /// equal or lower values are dropped without an event.
        /// </summary>
        public MediaState State
        {
            get { return state; }
            private set 
            {
                if (value > state)
                {
                    state = value;
                    // Raised on a pool task, so handlers never run under the caller's lock. The
                    // lambda reads the field when it runs, so it can report a state set after this
                    // one.
                    Task.Run(() => StateChanged?.Invoke(this, state));
                }
            }
        }

        public bool IsNetworkSource
        {
            get { return false; }
        }

        public bool IsDisposed
        {
            get { return disposed; }
        }

        /// <summary>
        /// Stores the settings in NativeMethods statics, applies them now, and createRecorder
        /// applies them again whenever it makes a new recorder.
        /// </summary>
        public static void SetCaptureLibraryLog(Log.Level logLevel, string logPath)
        {
            lock (staticLock)
            {
                NativeMethods.CaptureLibraryLogLevel = logLevel;
                NativeMethods.CaptureLibraryLogPath = logPath;

                NativeMethods.SetLog2(NativeMethods.CaptureLibraryLogLevel, NativeMethods.CaptureLibraryLogPath);
            }
        }

        /// <summary>
        /// Rebuilds the shared cache and returns that same list instance, so changes made to the
        /// result also change the cache.
        /// </summary>
        public static List<AudioCaptureDeviceDescriptor> enumerateDevices(MediaFramework[] filter, AudioCaptureDeviceDescriptor.FlowDirection flowDirection)
        {
            lock (staticLock)
            {
                audioDevices = new List<AudioCaptureDeviceDescriptor>();

                foreach(var mediaFramework in filter)
                {
                    // Each framework gets its own native enumerator, which is released after its
                    // devices are read.
                    int enumerator = 0;

                    NativeMethods.EnumCreate(mediaFramework, Attributes.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_AUDCAP_GUID, ref enumerator);

                    try
                    {
                        int count = 0;

                        NativeMethods.EnumGetCount(enumerator, ref count);

                        for (int nIndex = 0; nIndex < count; nIndex++)
                        {
                            string name = null;

                            NativeMethods.EnumGetDeviceName(enumerator, nIndex, ref name);

                            // An empty string stands in for a null name from the engine.
                            String friendlyName = name == null ? String.Empty : new string(name.ToCharArray());

                            string id = null;

                            NativeMethods.EnumGetAudioEndPointId(enumerator, nIndex, ref id);

                            String deviceId = id == null ? String.Empty : new string(id.ToCharArray());

                            AudioCaptureDeviceDescriptor descriptor = new AudioCaptureDeviceDescriptor()
                            {
                                Framework = mediaFramework,

                                Name = friendlyName,

                                DeviceId = deviceId,

                                DefaultCaptureMode = -1
                            };

                            // For WASAPI ids, the two characters at index 7 set the direction:
                            // "/I" gives Input and "/O" gives Output. The length guard keeps
                            // Substring(7, 2) in range, and other frameworks or shorter ids keep
                            // the descriptor's default Direction.
                            if (mediaFramework == MediaFramework.WASAPI && deviceId.Length > 10)
                            {
                                switch (deviceId.Substring(7, 2))
                                {
                                    case "/I":
                                        descriptor.Direction = AudioCaptureDeviceDescriptor.FlowDirection.Input;
                                        break;

                                    case "/O":
                                        descriptor.Direction = AudioCaptureDeviceDescriptor.FlowDirection.Output;
                                        break;
                                }
                            }

                            // With Unspecified every device is kept, and otherwise only devices
                            // whose Direction equals the filter. Modes are queried only for kept
                            // devices.
                            if (flowDirection == AudioCaptureDeviceDescriptor.FlowDirection.Unspecified ||
                                flowDirection == descriptor.Direction)
                            {
                                int captureModeCount = 0;

                                NativeMethods.EnumGetCaptureModeCount(enumerator, nIndex, ref captureModeCount);

                                // With no modes, CaptureModes keeps its constructed value and
                                // DefaultCaptureMode stays -1.
                                if (captureModeCount > 0)
                                {
                                    int defaultCaptureMode = -1;

                                    NativeMethods.EnumGetDefaultCaptureMode(enumerator, nIndex, ref defaultCaptureMode);

                                    descriptor.DefaultCaptureMode = defaultCaptureMode;

                                    descriptor.CaptureModes = new List<AudioCaptureMode>();

                                    for (int captureModeIndex = 0; captureModeIndex < captureModeCount; captureModeIndex++)
                                    {
                                        int sampleRate = 0;
                                        int channels = 0;

                                        NativeMethods.EnumGetAudioCaptureMode(enumerator, nIndex, captureModeIndex, ref sampleRate, ref channels);

                                        AudioCaptureMode captureMode = new AudioCaptureMode()
                                        {
                                            SampleRate = sampleRate,
                                            Channels = channels
                                        };

                                        descriptor.CaptureModes.Add(captureMode);
                                    }
                                }

                                // An exception from any native call ends listing for this
                                // framework, but devices already added stay in the cache.
                                audioDevices.Add(descriptor);
                            }
                        }
                    }
                    catch
                    {
                    }

                    NativeMethods.EnumRelease(enumerator);
                }

                return audioDevices;
            }
        }

        /// <summary>
        /// Makes the shared recorder once, applying the stored log settings first. Every caller
        /// here holds staticLock around it.
        /// </summary>
        internal static void createRecorder()
        {
            if (recorder == 0)
            {
                NativeMethods.SetLog2( NativeMethods.CaptureLibraryLogLevel, NativeMethods.CaptureLibraryLogPath );
                NativeMethods.RecCreate(ref recorder);
            }
        }

        /// <summary>
        /// Called only from Stop, under staticLock, once the session count has dropped to zero.
        /// </summary>
        internal static void deleteRecorder()
        {
            if (recorder > 0)
            {
                NativeMethods.RecRelease(recorder);
                recorder = 0;
            }
        }

        /// <summary>
        /// Device ids are joined with "+" in sorted key order, so sources "b" and "a" give "a+b".
        /// The result is empty when there are no sources.
        /// </summary>
        public string Uri
        { 
            get
            {
                StringBuilder deviceId = new StringBuilder();
                foreach (var s in sources.Values)
                {
                    if (deviceId.Length > 0)
                        deviceId.Append("+");

                    deviceId.Append(s.DeviceId);
                }

                return deviceId.ToString(); 
            }
            set 
            { 
                throw new NotSupportedException("Setting of URI is not supported for MFAudioCaptureSource"); 
            }
        }

        public void AddRef()
        {
            lock (this)
                ++refCount;
        }

        /// <summary>
        /// Dispose re-enters the lock it is already holding, which Monitor allows.
        /// </summary>
        public void Release()
        {
            lock (this)
                if (--refCount == 0)
                    Dispose();
        }

        /// <summary>
        /// Only raises State, and it has no effect if State is already Opened or later.
        /// </summary>
        public void Open()
        {
            lock (this)
            {
                State = MediaState.Opened;
            }
        }

        /// <summary>
        /// Validates the settings, then returns before the engine starts. Failures from
        /// startCapture arrive later through the Error event and State.Error.
        /// </summary>
        public void Start()
        {
            lock (this)
            {
                if (running)
                    return;

                Log.Debug("Starting capture...");

                if (audioCodec != Codec.Undefined)
                {
                    Log.Debug("Starting encoding...");

                    if (sampleRate <= 0)
                        throw new ArgumentException("Sample rate is not set");

                    if (channels <= 0)
                        throw new ArgumentException("Channel count is not set");

                    if (bitrate <= 0)
                        throw new ArgumentException("Video bitrate is not set");
                }

                // Set before the task is queued, so a second Start returns at once and the
                // property setters reject changes from here on.
                running = true;

                // Start does not require Open to be called first.
                if (state < MediaState.Opened)
                    State = MediaState.Opened;

                Task.Run(() =>
                {
                    startCapture();
                });
            }
        }

        /// <summary>
        /// Returns without doing anything while another reference is held. Engine failures from
        /// stopping or closing the session are ignored, so captureSession is always cleared.
        /// </summary>
        public void Stop()
        {
            bool releaseRecorder = false;

            lock (this)
            {
                // Only the last holder can stop the capture.
                if (refCount > 1)
                    return;

                running = false;

                Log.Debug("Stopping capture...");

                if (captureSession > 0)
                {
                    releaseRecorder = true;

                    try
                    {
                        NativeMethods.RecStop(recorder, captureSession);
                    }
                    catch
                    {
                    }

                    try
                    {
                        NativeMethods.RecCloseSession(recorder, captureSession);
                    }
                    catch
                    {
                    }

                    captureSession = 0;
                }

                // Takes effect only if Stopped is after the current state.
                State = MediaState.Stopped;

                Log.Debug("Capture stopped");
            }

            // The shared count is changed outside the instance lock, so staticLock is never taken
            // here while this object is locked.
            if (releaseRecorder)
                lock (staticLock)
                {
                    if (--activeSessions <= 0)
                        deleteRecorder();
                }
        }

        /// <summary>
        /// Returns null before OnStreamCreated has run. The clone keeps callers from changing the
        /// cached type.
        /// </summary>
        public MediaType GetMediaType(int streamIndex)
        {
            if (streamIndex != 0)
                throw new ArgumentOutOfRangeException();

            // Retries the lock every 10 ms and gives up with null once capture is no longer
            // running.
            while (!Monitor.TryEnter(this, 10))
            {
                if (!running)
                    return null;
            }

            MediaType result = (currentMediaType == null) ? null : (MediaType)currentMediaType.Clone();
            Monitor.Exit(this);

            return result;
        }

        /// <summary>
        /// Looks up the device in the cache, throwing if it is absent, and sends the mode straight
        /// to the recorder for that device id. It does not use the captureMode field.
        /// </summary>
        public void SetCaptureMode(string deviceId, AudioCaptureMode captureMode)
        {
            AudioCaptureDeviceDescriptor device = null;

            lock (staticLock)
            {
                createRecorder();

                if (audioDevices == null)
                    EnumerateDevices();

                // Searches the current cache, which a filtered enumeration may have narrowed.
                device = audioDevices.FirstOrDefault(d => d.DeviceId == deviceId);
            }

            if (device == null)
                throw new ArgumentException("Device not found");

            // Waits for the instance lock in 10 ms steps and gives up silently once State reaches
            // Closing or later.
            while (!Monitor.TryEnter(this, 10))
            {
                if (State >= MediaState.Closing)
                    return;
            }

            try
            {
                // A running capture blocks the change only for a device that is already a source.
                // Other devices can still be configured.
                if (running &&
                    sources.ContainsKey(deviceId))
                    throw new System.InvalidOperationException("Value can't be changed after the capture started");

                AudioCaptureMode mode = null;

                if (device.CaptureModes != null)
                {
                    // Only an exact match on rate and channels is used. For example, if a device
                    // offers 48000/2 and 44100/1 and 48000/1 is requested, no mode matches and 0,
                    // 0 is sent.
                    mode = device.CaptureModes.FirstOrDefault(m => m.SampleRate == captureMode.SampleRate && m.Channels == captureMode.Channels);
                }

                if (mode != null)
                {
                    NativeMethods.RecSetAudioCaptureMode(recorder, deviceId, mode.SampleRate, mode.Channels);
                }
                else
                {
                    NativeMethods.RecSetAudioCaptureMode(recorder, deviceId, 0, 0);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds the device or replaces its parameters. While running, it also applies the device to
        /// the live session.
        /// </summary>
        public void SetCaptureDevice(string deviceId, AudioCaptureAdditionalParameters additionalParameters = null)
        {
            lock (staticLock)
            {
                createRecorder();
            }

            while (!Monitor.TryEnter(this, 10))
            {
                if (State >= MediaState.Closing)
                    return;
            }

            try
            {
                if (!sources.ContainsKey(deviceId))
                {
                    SourceState state = new SourceState() { DeviceId = deviceId, Parameters = additionalParameters };
                    // Forwarding of parameter changes to OnParameterChanged is wired up only for
                    // entries created here.
                    state.ParameterChanged += OnParameterChanged;

                    if (state.Parameters != null)
                        state.Parameters.PropertyChanged += state.OnPropertyChanged;

                    sources.Add(deviceId, state);
                }
                else
                {
                    SourceState state = sources[deviceId];

                    // Detaches the old parameter object before the swap so it no longer forwards
                    // changes.
                    if (state.Parameters != null)
                        state.Parameters.PropertyChanged -= state.OnPropertyChanged;

                    state.Parameters = additionalParameters;

                    if (state.Parameters != null)
                        state.Parameters.PropertyChanged += state.OnPropertyChanged;
                }

                if (running)
                {
                    // Volume defaults to 1 when no parameters are given.
                    NativeMethods.RecSetAudioSource(recorder, captureSession, deviceId, additionalParameters?.Volume ?? 1);
                }
            }

            finally
            {
                Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// An id that is not a source is ignored. The live session is told only when the device was
        /// present and capture is running.
        /// </summary>
        public void RemoveCaptureDevice(string deviceId)
        {
            lock (MFAudioCaptureSource.staticLock)
            {
                createRecorder();
            }

            while (!Monitor.TryEnter(this, 10))
            {
                if (State >= MediaState.Closing)
                    return;
            }

            try
            {
                SourceState state = null;
                
                if (sources.TryGetValue(deviceId, out state))
                {
                    sources.Remove(deviceId);
                    state.ParameterChanged -= OnParameterChanged;

                    if (state.Parameters != null)
                        state.Parameters.PropertyChanged -= state.OnPropertyChanged;

                    if (running)
                    {
                        NativeMethods.RecRemoveAudioSource(recorder, captureSession, deviceId);
                    }
                }
            }

            finally
            {
                Monitor.Exit(this);
            }

        }

        /// <summary>
        /// Discard and SetDesiredOutputType are not supported by this source.
        /// </summary>
        public void Discard(Dictionary<int, bool> values)
        {
            throw new NotSupportedException();
        }

        public void SetDesiredOutputType(int streamIndex, MediaType mediaType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Called by the engine for each sample. It always returns 0 and releases the engine's COM
        /// sample in the finally block on every path. Samples are dropped when the license check
        /// fails, capture is disposed or closing, the stream id differs, or any buffer step throws.
        /// </summary>
        public int OnMediaSample(int sessionId, int streamId, object origSample)
        {
            MediaFoundation.IMFMediaBuffer mediaBuffer = null;
            PacketBuffer buffer = null;

            try
            {
                if (!License.Check("Capture", License.Functions.Capture))
                {
                    // Clears the flag so the lock waits in the callbacks give up. It does not
                    // close the session.
                    running = false;
                    return 0;
                }

                // TryEnter with no timeout returns at once, so the loop sleeps 10 ms between
                // attempts and abandons the sample once capture is no longer running.
                while (!Monitor.TryEnter(this))
                {
                    if (!running)
                        return 0;

                    Thread.Sleep(10);
                }

                try
                {
                    if (disposed || state >= MediaState.Closing)
                        return 0;

                    if (streamId != captureAudioStreamId)
                        return 0;

                    // A sample of another type gives null here, and the resulting exception in
                    // GetSampleTime drops the sample.
                    IMFSample sample = origSample as IMFSample;

                    Int64 time = 0;

                    try 
                    { 
                        sample.GetSampleTime(out time); 
                    }
                    catch 
                    { 
                        return 0; 
                    }

                    try
                    {
                        sample.ConvertToContiguousBuffer(out mediaBuffer);
                    }
                    catch
                    {
                        return 0;
                    }

                    int bufferSize = 0;

                    try
                    {
                        IntPtr data = IntPtr.Zero;
                        int maxBufferSize = 0;
                        
                        // Copies exactly the valid length reported by Lock into a pooled buffer of
                        // that size. If the copy throws, the pooled buffer is released in the
                        // outer finally.
                        mediaBuffer.Lock(out data, out maxBufferSize, out bufferSize);
                        buffer = MediaGlobal.LockBuffer(bufferSize);

                        Marshal.Copy(data, buffer.Buffer, 0, bufferSize);
                        buffer.ActualSize = bufferSize;

                        mediaBuffer.Unlock();
                    }
                    catch
                    {
                        return 0;
                    }

                    // Computed on the first sample, and again whenever a sample time goes below
                    // the stored base.
                    if (baseTimestamp == System.Int64.MinValue || time < baseTimestamp)
                    {
                        long nowMFTime = MediaFoundation.NativeMethods.MFGetSystemTime();
                        // Treats sample times as readings of the MFGetSystemTime clock and maps
                        // them onto UTC ticks, both counted in 100 ns units. For example, with the
                        // clock at 5,000,000 and UTC ticks T, base = 5,000,000 − T, so a sample at
                        // 5,200,000 gets T + 200,000, which is 20 ms after now.
                        this.baseTimestamp = nowMFTime - NtpTime.NowAsUtcDateTime().Ticks;
                    }

                    buffer.Dts = buffer.Pts = time - baseTimestamp;
                    buffer.KeyFrame = true;
                    buffer.ExtraData = PacketBufferFlag.AbsoluteTimestamp;

                    try
                    {
                        // Handlers run synchronously on the engine thread while the lock is held.
                        // Their exceptions are swallowed, and the buffer is released as soon as
                        // they return.
                        NewSample?.Invoke(this, new NewSampleEventArgs() { Sample = buffer });
                    }
                    catch
                    {
                    }

                    buffer.Release();
                    buffer = null;
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            catch
            {
            }
            finally
            {
                if (mediaBuffer != null)
                    Marshal.FinalReleaseComObject(mediaBuffer);

                Marshal.FinalReleaseComObject(origSample);

                // Still non-null only when a step after LockBuffer returned early or threw.
                if (buffer != null)
                {
                    buffer.Release();
                    buffer = null;
                }
            }

            return 0;
        }

        /// <summary>
        /// Acts only when the reported state differs from the last one, so repeated notifications
        /// are ignored. Finished is only logged.
        /// </summary>
        public int OnStateChanged(int sessionId, int state)
        {
            // Same polling pattern as OnMediaSample: the callback gives up if capture stops while
            // it waits for the lock.
            while (!Monitor.TryEnter(this))
            {
                if (!running)
                    return 0;

                Thread.Sleep(10);
            }

            try
            {
                CallbackState newState = (CallbackState)state;

                if (newState != callbackState)
                {
                    callbackState = newState;

                    switch (callbackState)
                    {
                        case CallbackState.Started:
                            Log.DebugFormat("Native capture started");

                            // Announces the single stream with a clone of the type from
                            // OnStreamCreated, before State moves to Started.
                            this.NewStream?.Invoke(this, new NewStreamEventArgs()
                            {
                                StreamIndex = 0,
                                StreamCount = 1,
                                MediaType = currentMediaType.Clone()
                            });

                            State = MediaState.Started;

                            break;

                        case CallbackState.Finished:
                            Log.DebugFormat("Native capture finished");
                            break;

                        // Reported as critical. Clearing `running` makes later callbacks give up
                        // their lock waits and allows Start to be called again.
                        case CallbackState.Error:
                            Log.ErrorFormat("Native capture error");

                            State = MediaState.Error;

                            this.Error?.Invoke(this, new ErrorEventArgs()
                            {
                                ErrorDescription = "Unexpected capture error",
                                IsCritical = true
                            });

                            this.running = false;
                            break;
                    }
                }
            }
            catch
            {
            }

            finally
            {
                Monitor.Exit(this);
            }

            return 0;
        }

        /// <summary>
        /// Accepted only before the engine reports Started. A later call for the same session is
        /// ignored, and the engine's media type object is released on every path.
        /// </summary>
        public int OnStreamCreated(int sessionId, int streamId, object origMFMediaType)
        {
            try
            {
                while (!Monitor.TryEnter(this))
                {
                    if (!running)
                        return 0;

                    Thread.Sleep(10);
                }

                try
                {
                    if (callbackState > CallbackState.Initializing)
                        return 0;

                    IMFMediaType mt = origMFMediaType as IMFMediaType;

                    currentMediaType = new MediaType();
                    currentMediaType.FromIMFMediaType(mt);

                    // From here OnMediaSample passes only samples carrying this stream id.
                    captureAudioStreamId = streamId;
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            catch
            {
            }
            finally
            {
                Marshal.FinalReleaseComObject(origMFMediaType);
            }

            return 0;
        }

        /// <summary>
        /// Runs on whatever thread changed the parameter and pushes the new volume to the live
        /// session. It has no effect while not running.
        /// </summary>
        private void OnParameterChanged(object sender, EventArgs e)
        {
            while (!Monitor.TryEnter(this))
            {
                if (!running)
                    return;

                Thread.Sleep(10);
            }

            try
            {
                if ( running )
                {
                    var source = sender as SourceState;
                    
                    NativeMethods.RecSetAudioSource(recorder, captureSession, source.DeviceId, source.Parameters.Volume);
                }
            }

            catch
            {
            }

            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Runs on a pool task started by Start. The whole setup happens under the instance lock,
        /// so engine callbacks arriving on other threads wait until RecStart returns.
        /// </summary>
        private void startCapture()
        {
            try
            {
                lock (this)
                {
                    // A capture mode is applied only for a single source. First throws when that
                    // device is not in the cache, which ends up in the catch below as a start
                    // failure.
                    if (sources.Count == 1 &&
                        captureMode != null)
                    {
                        string deviceId = sources.Keys[0];

                        AudioCaptureDeviceDescriptor device = null;

                        lock (staticLock)
                        {
                            createRecorder();

                            if (audioDevices == null)
                                EnumerateDevices();

                            device = audioDevices.First(d => d.DeviceId == deviceId);
                        }

                        AudioCaptureMode mode = null;

                        if (device.CaptureModes != null)
                        {
                            mode = device.CaptureModes.FirstOrDefault(m => m.SampleRate == captureMode.SampleRate && m.Channels == captureMode.Channels);
                        }

                        if (mode != null)
                        {
                            NativeMethods.RecSetAudioCaptureMode(recorder, deviceId, mode.SampleRate, mode.Channels);
                        }
                        else
                        {
                            NativeMethods.RecSetAudioCaptureMode(recorder, deviceId, 0, 0);
                        }
                    }

                    // Reset so OnStreamCreated accepts the stream of the new session.
                    callbackState = CallbackState.Initializing;

                    // A session is counted only if the engine returned an id, under the lock that
                    // makes the shared recorder, so another holder's Stop cannot see a zero count
                    // and delete the recorder this session goes on to use. Stop decrements the
                    // count only when captureSession was set, so the two stay paired.
                    lock (staticLock)
                    {
                        createRecorder();
                        NativeMethods.RecCreateSession(recorder, ref captureSession);
                        if (captureSession > 0)
                            ++activeSessions;
                    }

                    Guid audioSubtype = Guid.Empty;

                    // audioCodec is always AAC, so the subtype is always the AAC one.
                    switch (audioCodec)
                    {
                        case Common.Codec.AAC:
                            audioSubtype = AudioSubtypes.MFAudioFormat_AAC;
                            break;
                    }

                    NativeMethods.RecSetAudioParameters(recorder, captureSession, audioSubtype, bitrate, sampleRate, channels);

                    NativeMethods.RecSetMediaDataCallback(recorder, captureSession, callbacks);

                    foreach(var source in sources.Values)
                    {
                        // Sources without parameters are added at volume 1.
                        NativeMethods.RecSetAudioSource(recorder, captureSession, source.DeviceId, source.Parameters?.Volume ?? 1);
                    }

                    NativeMethods.RecStart(recorder, captureSession);
                }
            }

            catch (Exception e)
            {
                // Any failure, including a missing device or an engine exception, is logged and
                // reported as a critical Error. Clearing `running` lets Start be called again.
                Log.ErrorFormat("Unexpected capture start exception: {0}\n{1}", e.Message, e.StackTrace);

                State = MediaState.Error;

                this.Error?.Invoke(this, new ErrorEventArgs()
                {
                    ErrorDescription = "Capture start failed",
                    IsCritical = true
                });

                this.running = false;
            }
        }
    }
}
