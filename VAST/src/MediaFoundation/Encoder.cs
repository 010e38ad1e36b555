/*
 * Encodes raw audio or video packets into compressed packets through a Media Foundation encoder
 * transform. The constructor runs createEncoder, which enumerates hardware encoders first and then
 * software ones, and hands each candidate to configureEncoder until one is fully set up. Setting
 * up a candidate covers async unlocking, an optional Direct3D 11 sample allocator, ICodecAPI
 * options, and the output and input types. When the encoder rejects the input type, a color
 * converter or resampler is placed in front of it. For H.264, HEVC and AAC, configureEncoder also
 * pushes blank frames until codec private data appears. Callers then alternate Write, which pushes
 * one packet, possibly through convert, and Read, which pulls one encoded packet. For asynchronous
 * transforms, both methods share lastMediaEventType so that each returns early while the other
 * side's event is pending. Drain and Dispose end the stream, and IsUsable must be checked after
 * construction because setup failures are only logged.
 */
using System;
using System.Runtime.InteropServices;
using VAST.Codecs.H264;
using VAST.Common;
using VAST.DirectX;
using VAST.Media;
using VAST.MediaFoundation.Transforms;


namespace VAST.MediaFoundation {
    public class Encoder: IEncoder {
        /// <summary>
        /// Packs 0x0002 into the high 16 bits and 0x0070 into the low 16 bits, the combined form
        /// passed to MFStartup.
        /// </summary>
        private const int MF_VERSION = (0x0002 << 16) | 0x0070;
        /// <summary>
        /// HRESULT that Read treats like "need more input" and that processEncoderOutput answers
        /// with a 10 ms wait.
        /// </summary>
        private const int E_UNEXPECTED = unchecked((int)0x8000FFFF);
        /// <summary>
        /// Limit on consecutive MF_E_NOTACCEPTING results or unexpected events while priming; with
        /// the 10 ms wait on each refusal, 100 refusals take about one second before the loop gives
        /// up.
        /// </summary>
        private const int MaxConsecutiveEncodingErrors = 100;
        /// <summary>
        /// Variant type tag written into the first two bytes of the buffer handed to
        /// ICodecAPI.SetValue, marking the 32-bit value stored at offset 8.
        /// </summary>
        private const short VT_UI4 = 19;
        /// <summary>
        /// Bind flag given to the sample allocator so that the textures it creates can be bound as
        /// shader resources.
        /// </summary>
        private const int D3D11_BIND_SHADER_RESOURCE = 8;

        /// <summary>
        /// Private clone of the caller's type; createEncoder fills in FrameDuration for video when
        /// it is zero, and Write reads that duration for every sample.
        /// </summary>
        private MediaType inputMediaType;
        /// <summary>
        /// Stays true until the converter has received its first input; while true, convert returns
        /// null instead of asking the converter for output.
        /// </summary>
        private bool firstConverterSample = true;
        /// <summary>
        /// Byte size of converter output buffers and of the blank priming buffers: one second of
        /// input audio, or width × height × 4 for video.
        /// </summary>
        private int converterOutputBufferSize = 0;
        /// <summary>
        /// Capacity of output buffers allocated when the encoder does not supply its own samples;
        /// it doubles on every MF_E_BUFFERTOOSMALL, and the larger size is kept for later calls.
        /// </summary>
        private int outputBufferSize;
        private IMFTransform encoder;
        private IMFTransform converter;
        private bool disposed = false;
        private bool draining = false;
        /// <summary>
        /// Bytes per audio sample, 4 for FLT and 2 otherwise; createAudioConverter overwrites it
        /// with the converter's output format.
        /// </summary>
        private int sampleSize;
        /// <summary>
        /// Read once from GetOutputStreamInfo; decides whether Read and processEncoderOutput
        /// allocate the output sample themselves or take the one the encoder returns.
        /// </summary>
        private _MFT_OUTPUT_STREAM_INFO_FLAGS outputStreamInfoFlags;
        /// <summary>
        /// Direct3D 11 device created by initD3d; it stays null when Direct3D is not used or its
        /// setup failed.
        /// </summary>
        private object dx11Device;
        private IMFDXGIDeviceManager dxgiDeviceManager;
        /// <summary>
        /// Non-null only after initD3d succeeded. Its presence makes Write take input samples from
        /// it when there is no converter, and makes every release of such a sample use
        /// FinalReleaseComObject.
        /// </summary>
        private IMFVideoSampleAllocatorEx sampleAllocator;
        /// <summary>
        /// Sample the encoder refused with MF_E_NOTACCEPTING. The next Write resubmits this sample
        /// instead of building one from its own packet, and Write's finally block leaves it
        /// unreleased while it is stored here.
        /// </summary>
        private IMFSample cachedInputSample;
        /// <summary>
        /// Set only for asynchronous transforms that expose the interface; getNextMediaEvent clears
        /// it on failure, after which all processing uses synchronous polling.
        /// </summary>
        private IMFMediaEventGenerator mediaEventGenerator;
        /// <summary>
        /// Event fetched but not yet acted on; MEUnknown means the next Write or Read must fetch a
        /// new one. Because the field is shared, an event fetched by Write that belongs to Read
        /// stays pending until Read consumes it, and the other way round.
        /// </summary>
        private MediaEventType lastMediaEventType = MediaEventType.MEUnknown;
        /// <summary>
        /// Pixel formats tried in this order when none of the encoder's advertised input types
        /// yields a format it then accepts.
        /// </summary>
        private static readonly PixelFormat[] SupportedPixelFormats = new PixelFormat[]
        {
            PixelFormat.YV12,
            PixelFormat.IYUV,
            PixelFormat.YUY2,
            PixelFormat.UYVY,
            PixelFormat.BGRA,
            PixelFormat.BGR24,
            PixelFormat.NV12
        };

        /// <summary>
        /// Sample formats tried in this order when the encoder's advertised PCM input types yield
        /// none that it accepts.
        /// </summary>
        private static readonly SampleFormat[] SupportedSampleFormats = new SampleFormat[]
        {
            SampleFormat.FLT,
            SampleFormat.S16
        };

        /// <summary>
        /// Makes Write mark the next sample it sends to the encoder as a discontinuity; the priming
        /// in configureEncoder does not clear it.
        /// </summary>
        private bool firstInputFrame = true;
        /// <summary>
        /// Both types are cloned so the caller's objects are never modified. createEncoder catches
        /// its own failures, so construction succeeds even when no encoder could be set up.
        /// </summary>
        public Encoder(MediaType inputMediaType, MediaType outputMediaType) {
            this.inputMediaType = inputMediaType.Clone();
            OutputMediaType = outputMediaType.Clone();
            createEncoder();
        }

        /// <summary>
        /// Ensures the COM objects are released from the finalizer thread when Dispose was never
        /// called.
        /// </summary>
        ~Encoder() {
            Dispose();
        }

        /// <summary>
        /// The disposed flag makes repeated calls return at once. The encoder is told streaming has
        /// ended before it is released, then the cached sample, converter, allocator, device
        /// manager and device are released in that order, each release guarded so one failure does
        /// not stop the rest.
        /// </summary>
        public void Dispose() {
            if (disposed)
                return;

            disposed = true;
            if (encoder != null) {
                encoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_END_STREAMING, IntPtr.Zero);
                try {
                    Marshal.ReleaseComObject(encoder);
                }
                catch {
                }
                encoder = null;
            }

            if (cachedInputSample != null) {
                try {
                    // Buffers are detached before the sample itself is released.
                    cachedInputSample.RemoveAllBuffers();
                }
                catch {
                }
                try {
                    Marshal.ReleaseComObject(cachedInputSample);
                }
                catch {
                }
                cachedInputSample = null;
            }

            if (converter != null) {
                converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_END_STREAMING, IntPtr.Zero);
                try {
                    Marshal.ReleaseComObject(converter);
                }
                catch {
                }
                converter = null;
            }

            if (sampleAllocator != null) {
                try {
                    Marshal.ReleaseComObject(sampleAllocator);
                }
                catch {
                }
                sampleAllocator = null;
            }

            if (dxgiDeviceManager != null) {
                try {
                    Marshal.ReleaseComObject(dxgiDeviceManager);
                }
                catch {
                }
                dxgiDeviceManager = null;
            }

            if (dx11Device != null) {
                try {
                    Marshal.ReleaseComObject(dx11Device);
                }
                catch {
                }
                dx11Device = null;
            }
        }

        /// <summary>
        /// Becomes true only at the end of createEncoder, once a candidate encoder has passed
        /// configureEncoder.
        /// </summary>
        public bool IsUsable { get; private set; } = false;

        /// <summary>
        /// After construction this holds the encoder's current output type as read back from the
        /// transform, including any codec private data found while priming, rather than the
        /// requested type.
        /// </summary>
        public MediaType OutputMediaType { get; private set; }
        public bool OutputMediaTypeDirty { get; set; } = false;

        /// <summary>
        /// Returns true when the packet was consumed or dropped, which covers disposed, draining, a
        /// null or empty packet, a converter still waiting for input, or an exception. Returns
        /// false when the caller should call Read before retrying: the asynchronous encoder has
        /// output pending, an unexpected event arrived, or the encoder refused the sample and it
        /// was cached.
        /// </summary>
        public bool Write(PacketBuffer packet) {
            if (disposed || draining || packet == null || packet.ActualSize == 0)
                return true;

            IMFMediaBuffer pBuffer = null;
            IMFSample pSample = null;

            try {
                int hr;
                if (mediaEventGenerator != null) {
                    // asynchronous media event based processing
                    if (lastMediaEventType == MediaEventType.MEUnknown) {
                        // A new event is fetched only when none is pending; GetEvent with flags 0
                        // waits until the transform raises one.
                        lastMediaEventType = getNextMediaEvent();
                    }
                    switch (lastMediaEventType) {
                        case MediaEventType.METransformNeedInput:
                            // encoder needs input - keep going
                            break;
                        case MediaEventType.METransformHaveOutput:
                            // encoder has output - poll `Read`
                            return false;
                        default:
                            // Any other event is dropped and the state reset, so the next call
                            // fetches a fresh event.
                            Log.DebugFormat($"Unexpected event {lastMediaEventType}");
                            lastMediaEventType = MediaEventType.MEUnknown;
                            return false;
                    }
                }

                // A sample is built from the packet only when no refused sample is waiting.
                if (cachedInputSample == null) {
                    // With no converter, GPU samples come from the allocator; with a converter,
                    // the converter's input is a system memory buffer sized exactly to the packet,
                    // and its output comes from convert.
                    if (converter == null && sampleAllocator != null) {
                        sampleAllocator.AllocateSample(out pSample);
                        pSample.GetBufferByIndex(0, out pBuffer);
                    }
                    else {
                        NativeMethods.MFCreateMemoryBuffer(packet.ActualSize, out pBuffer);
                        NativeMethods.MFCreateSample(out pSample);
                        pSample.AddBuffer(pBuffer);
                    }

                    pBuffer.Lock(out var ppbBuffer, out var _, out var _);
                    // Copies ActualSize bytes of the packet into the locked buffer; the current
                    // length is set afterwards so the encoder sees exactly that many bytes.
                    Marshal.Copy(packet.Buffer, 0, ppbBuffer, packet.ActualSize);
                    pBuffer.Unlock();

                    pBuffer.SetCurrentLength(packet.ActualSize);
                    pSample.SetSampleTime(packet.Pts);
                    // For video this is the duration createEncoder derived when FrameDuration was
                    // zero: a 30/1 frame rate gives 1 × 10000000 / 30 = 333333 ticks of 100 ns.
                    var duration = inputMediaType.FrameDuration;
                    pSample.SetSampleDuration(duration);

                    // The pre-conversion sample is released here and replaced by the converter's
                    // output. A null result, meaning the converter needs more input or failed,
                    // ends Write with true, so that packet counts as consumed.
                    if (converter != null) {
                        IMFSample outputSample = convert(pSample);
                        pSample.RemoveAllBuffers();
                        Marshal.ReleaseComObject(pSample);
                        pSample = outputSample;
                        if (pSample == null)
                            return true;
                    }
                }
                else {
                    // Ownership of the cached sample moves back to the local variable, so the
                    // finally block releases it unless the encoder refuses it again.
                    pSample = cachedInputSample;
                    cachedInputSample = null;
                }

                if (firstInputFrame) {
                    // Only the first sample after construction carries the discontinuity
                    // attribute.
                    pSample.SetUINT32(Attributes.MFSampleExtension_Discontinuity, 1);
                    firstInputFrame = false;
                }

                // The body either returns on MF_E_NOTACCEPTING or leaves the loop, so it runs
                // once; other error codes are logged and the sample is released as if accepted.
                do {
                    hr = encoder.ProcessInput(0, pSample, 0);
                    // Any call into the encoder makes a pending event stale, so the next Write or
                    // Read fetches a new one.
                    lastMediaEventType = MediaEventType.MEUnknown;
                    if (hr == Util.MF_E_NOTACCEPTING) {
                        // Keeping the reference here stops the finally block from releasing the
                        // sample.
                        cachedInputSample = pSample;
                        return false;
                    }
                    else if (hr != Util.S_OK)
                        Log.ErrorFormat("ProcessInput error 0x{0:X}", hr);
                }
                while (hr == Util.MF_E_NOTACCEPTING);
            }
            catch (Exception e) {
                Log.ErrorFormat("Unexpected exception: {0}\n{1}", e.Message, e.StackTrace);
            }
            finally {
                // The buffer reference is always released; the sample is released unless it was
                // cached. Allocator samples use FinalReleaseComObject so the runtime wrapper drops
                // every reference it holds.
                if (pBuffer != null)
                    Marshal.ReleaseComObject(pBuffer);
                if (cachedInputSample == null && pSample != null) {
                    if (sampleAllocator != null)
                        Marshal.FinalReleaseComObject(pSample);
                    else {
                        pSample.RemoveAllBuffers();
                        Marshal.ReleaseComObject(pSample);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns one encoded packet, or null when no output is available: the encoder needs
        /// input, E_UNEXPECTED, an error, an asynchronous need-input or unexpected event, or an
        /// exception. While draining, a need-more-input result means the encoder is empty, and
        /// END_STREAMING is sent.
        /// </summary>
        public PacketBuffer Read() {
            if (disposed)
                return null;

            IMFMediaBuffer pBuffer = null;
            IMFSample pSample = null;
            IMFMediaBuffer pEncodedBuffer = null;
            PacketBuffer outPacket = null;
            IMFMediaType outputMediaType = null;
            IMFMediaType outputMediaType2 = null;

            try {
                if (mediaEventGenerator != null) {
                    // asynchronous media event based processing
                    if (lastMediaEventType == MediaEventType.MEUnknown) {
                        lastMediaEventType = getNextMediaEvent();
                    }
                    // Mirrors Write: a pending need-input event is left for Write, and any other
                    // event is dropped.
                    switch (lastMediaEventType) {
                        case MediaEventType.METransformHaveOutput:
                            // encoder has output - keep going
                            break;
                        case MediaEventType.METransformNeedInput:
                            // encoder needs input - poll `Write`
                            return null;
                        default:
                            Log.DebugFormat($"Unexpected event {lastMediaEventType}");
                            lastMediaEventType = MediaEventType.MEUnknown;
                            return null;
                    }
                }

                bool loop;
                // The loop repeats only after MF_E_BUFFERTOOSMALL, each pass allocating a fresh
                // sample at the doubled size, for example 0x100000 bytes growing to 0x200000.
                do {
                    loop = false;
                    MFT_OUTPUT_DATA_BUFFER[] outputDataBuffer = new MFT_OUTPUT_DATA_BUFFER[1];

                    // When the encoder provides samples, pSample stays null in the request and the
                    // encoder fills it in.
                    if (!outputStreamInfoFlags.HasFlag(_MFT_OUTPUT_STREAM_INFO_FLAGS.MFT_OUTPUT_STREAM_PROVIDES_SAMPLES)) {
                        NativeMethods.MFCreateSample(out pSample);
                        NativeMethods.MFCreateMemoryBuffer(outputBufferSize, out pBuffer);
                        pSample.AddBuffer(pBuffer);
                        outputDataBuffer[0].pSample = pSample;
                    }

                    int hr = encoder.ProcessOutput(_MFT_PROCESS_OUTPUT_FLAGS.None,
                        1, outputDataBuffer, out var outputDataBufferStatus);
                    // Same reset as in Write, since a call into the encoder was made.
                    lastMediaEventType = MediaEventType.MEUnknown;

                    if (outputStreamInfoFlags.HasFlag(_MFT_OUTPUT_STREAM_INFO_FLAGS.MFT_OUTPUT_STREAM_PROVIDES_SAMPLES))
                        pSample = outputDataBuffer[0].pSample;

                    // E_UNEXPECTED is handled like need-more-input and yields null without
                    // logging.
                    if (hr == Util.MF_E_TRANSFORM_NEED_MORE_INPUT || hr == E_UNEXPECTED) {
                        if (draining)
                            encoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_END_STREAMING, IntPtr.Zero);
                        return null;
                    }
                    else if (hr == Util.MF_E_BUFFERTOOSMALL) {
                        outputBufferSize *= 2;
                        Log.DebugFormat("Increase output buffer to {0}", outputBufferSize);
                        if (pBuffer != null)
                            Marshal.ReleaseComObject(pBuffer);
                        pBuffer = null;
                        // The failed pass's sample and buffer are released before retrying, so
                        // nothing carries over between passes.
                        if (pSample != null) {
                            if (outputStreamInfoFlags.HasFlag(_MFT_OUTPUT_STREAM_INFO_FLAGS.MFT_OUTPUT_STREAM_PROVIDES_SAMPLES))
                                Marshal.FinalReleaseComObject(pSample);
                            else {
                                pSample.RemoveAllBuffers();
                                Marshal.ReleaseComObject(pSample);
                            }
                            pSample = null;
                        }
                        loop = true;
                        continue;
                    }
                    else if (hr != Util.S_OK) {
                        Log.ErrorFormat("ProcessOutput failed 0x{0:X}", hr);
                        return null;
                    }
                }
                while (loop);

                // The sample is converted to a PacketBuffer and then released in the finally
                // block; every audio packet is marked as a key frame.
                outPacket = pSample.FromIMFSample();
                if (inputMediaType.ContentType == ContentType.Audio)
                    outPacket.KeyFrame = true;
            }
            catch (Exception e) {
                Log.ErrorFormat("Unexpected exception: {0}\n{1}", e.Message, e.StackTrace);
            }
            finally {
                if (pBuffer != null)
                    Marshal.ReleaseComObject(pBuffer);
                if (pSample != null) {
                    if (outputStreamInfoFlags.HasFlag(_MFT_OUTPUT_STREAM_INFO_FLAGS.MFT_OUTPUT_STREAM_PROVIDES_SAMPLES))
                        Marshal.FinalReleaseComObject(pSample);
                    else {
                        pSample.RemoveAllBuffers();
                        Marshal.ReleaseComObject(pSample);
                    }
                }
                if (pEncodedBuffer != null)
                    Marshal.ReleaseComObject(pEncodedBuffer);
                if (outputMediaType != null)
                    Marshal.ReleaseComObject(outputMediaType);
                if (outputMediaType2 != null)
                    Marshal.ReleaseComObject(outputMediaType2);
            }

            return outPacket;
        }

        /// <summary>
        /// draining is set first so Write ignores new packets and convert stops feeding the
        /// converter. After END_OF_STREAM and COMMAND_DRAIN, Read returns the remaining output and
        /// sends END_STREAMING once the encoder reports it needs more input.
        /// </summary>
        public void Drain() {
            draining = true;
            encoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_END_OF_STREAM, IntPtr.Zero);
            encoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_COMMAND_DRAIN, IntPtr.Zero);
        }

        /// <summary>
        /// Starts Media Foundation, builds native input and output types, chooses the encoder
        /// category from the content type, and enumerates encoders matching the output subtype.
        /// Each candidate is activated and configured in turn until one succeeds. Every temporary
        /// is released in the finally block, and any exception is logged, leaving IsUsable false.
        /// </summary>
        private void createEncoder() {
            NativeMethods.MFStartup(MF_VERSION, 0);

            IMFMediaType mfInputMediaType = null;
            IMFMediaType mfConverterOutputMediaType = null;
            IMFMediaType mfOutputMediaType = null;
            IMFAttributes mfAttributes = null;
            IntPtr ppActivate = IntPtr.Zero;
            IMFMediaBuffer buffer = null;
            IMFMediaBuffer buffer2 = null;
            IMFSample sample = null;
            IMFSample sample2 = null;

            try {
                Log.DebugFormat($"Creating encoder from {inputMediaType} to {OutputMediaType}");

                NativeMethods.MFCreateMediaType(out mfInputMediaType);
                inputMediaType.ToIMFMediaType(mfInputMediaType);

                // A local clone from which mfOutputMediaType is rebuilt after a rejected
                // candidate, because configureEncoder releases and replaces that native type.
                MediaType outputMediaType = OutputMediaType.Clone();

                NativeMethods.MFCreateMediaType(out mfOutputMediaType);
                outputMediaType.ToIMFMediaType(mfOutputMediaType);

                Guid soureceCategory = Guid.Empty;

                switch (inputMediaType.ContentType) {
                    case ContentType.Audio:
                        soureceCategory = TransformCategories.AudioEncoder;
                        // Bytes per sample of the raw input, used later for the one-second
                        // converter buffer and the priming duration.
                        sampleSize = (inputMediaType.SampleFormat == SampleFormat.FLT ? 4 : 2);
                        break;
                    case ContentType.Video:
                        soureceCategory = TransformCategories.VideoEncoder;
                        // Fills in a missing video frame duration: 333333 ticks when no frame rate
                        // is known, or for example 25/1 gives 1 × 10000000 / 25 = 400000.
                        if (inputMediaType.FrameDuration == 0) {
                            if (inputMediaType.Framerate.IsNull())
                                inputMediaType.FrameDuration = 333333;
                            else
                                inputMediaType.FrameDuration = inputMediaType.Framerate.Den * 10000000L / inputMediaType.Framerate.Num;
                        }
                        break;
                    default:
                        throw new Exception("Unsupported content type");
                }

                // Output codecs whose streams need codec private data; for these, configureEncoder
                // keeps encoding blank frames until it can obtain that data.
                var needPrivateData = false;
                switch (OutputMediaType.CodecId) {
                    case Codec.H264:
                    case Codec.HEVC:
                    case Codec.AAC:
                        needPrivateData = true;
                        break;
                }

                // Enumeration filters only on the output major type and subtype; the input type is
                // passed as null, and input mismatches are handled later by converters.
                MFT_REGISTER_TYPE_INFO regType = new MFT_REGISTER_TYPE_INFO();
                mfOutputMediaType.GetMajorType(out regType.guidMajorType);
                mfOutputMediaType.GetGUID(Attributes.MF_MT_SUBTYPE, out regType.guidSubtype);

                int count = 0;
                // First pass: hardware encoders only, synchronous or asynchronous, sorted and
                // filtered by the platform.
                NativeMethods.MFTEnumEx(soureceCategory,
                                        _MFT_ENUM_FLAG.MFT_ENUM_FLAG_SYNCMFT |
                                        _MFT_ENUM_FLAG.MFT_ENUM_FLAG_ASYNCMFT |
                                        _MFT_ENUM_FLAG.MFT_ENUM_FLAG_HARDWARE |
                                        _MFT_ENUM_FLAG.MFT_ENUM_FLAG_SORTANDFILTER,
                                        null,
                                        regType,
                                        out ppActivate,
                                        out count);

                // With no hardware match, the array is freed and enumeration is repeated without
                // the hardware flag.
                if (count == 0) {
                    // try including software encoders
                    Log.DebugFormat("Hardware encoder not found, enumerating software ones");
                    if (ppActivate != IntPtr.Zero)
                        Marshal.FreeCoTaskMem(ppActivate);
                    NativeMethods.MFTEnumEx(soureceCategory,
                                            _MFT_ENUM_FLAG.MFT_ENUM_FLAG_SYNCMFT |
                                            _MFT_ENUM_FLAG.MFT_ENUM_FLAG_ASYNCMFT |
                                            _MFT_ENUM_FLAG.MFT_ENUM_FLAG_SORTANDFILTER,
                                            null,
                                            regType,
                                            out ppActivate,
                                            out count);
                }

                if (count > 0) {
                    Log.DebugFormat($"Found {count} encoders");
                    for (int i = 0; i < count; i++) {
                        // ppActivate points to an array of IMFActivate pointers; entry i lies i
                        // pointer widths from the start.
                        IntPtr ptr = Marshal.ReadIntPtr(new IntPtr(ppActivate.ToInt64() + i * Marshal.SizeOf(ppActivate)));
                        IMFActivate activate = (IMFActivate)Marshal.GetObjectForIUnknown(ptr);

                        string encoderName = string.Empty;
                        int encoderNameLength = 0;
                        try {
                            // The friendly name is used only for logging; a missing attribute
                            // leaves it empty.
                            activate.GetAllocatedString(Attributes.MFT_FRIENDLY_NAME_Attribute, out encoderName, out encoderNameLength);
                        }
                        catch {
                        }
                        Log.DebugFormat($"Encoder {i} {encoderName}");

                        // Once a candidate is configured, the remaining entries are only logged
                        // and released, not activated.
                        if (encoder == null) {
                            try {
                                Log.DebugFormat($"Trying encoder {i} {encoderName}");
                                activate.ActivateObject(typeof(IMFTransform).GUID, out var obj);
                                encoder = (IMFTransform)obj;

                                // configureEncoder returns false when codec private data could not
                                // be obtained, and an exception from it also rejects the
                                // candidate.
                                if (!configureEncoder(needPrivateData, ref mfAttributes, ref mfInputMediaType, ref mfConverterOutputMediaType, ref mfOutputMediaType, ref buffer, ref buffer2, ref sample, ref sample2)) {
                                    Marshal.ReleaseComObject(encoder);
                                    encoder = null;
                                }
                            }
                            catch (Exception e) {
                                Log.DebugFormat("Encoder {0} activation exception: {1}", i, e.ToString());
                                if (encoder != null) {
                                    Marshal.ReleaseComObject(encoder);
                                    encoder = null;
                                }
                            }

                            // After a rejected candidate, everything configureEncoder may have
                            // created is released and nulled, including the instance-level
                            // Direct3D objects and converter, so the next candidate starts clean.
                            if (encoder == null) {
                                if (mfConverterOutputMediaType != null)
                                    Marshal.ReleaseComObject(mfConverterOutputMediaType);
                                if (mfOutputMediaType != null)
                                    Marshal.ReleaseComObject(mfOutputMediaType);
                                if (mfAttributes != null)
                                    Marshal.ReleaseComObject(mfAttributes);
                                if (buffer != null)
                                    Marshal.ReleaseComObject(buffer);
                                if (buffer2 != null)
                                    Marshal.ReleaseComObject(buffer2);
                                if (sample != null) {
                                    if (sampleAllocator != null)
                                        Marshal.FinalReleaseComObject(sample);
                                    else {
                                        sample.RemoveAllBuffers();
                                        Marshal.ReleaseComObject(sample);
                                    }
                                }
                                if (sample2 != null) {
                                    sample2.RemoveAllBuffers();
                                    Marshal.ReleaseComObject(sample2);
                                }
                                if (dx11Device != null)
                                    Marshal.ReleaseComObject(dx11Device);
                                if (dxgiDeviceManager != null)
                                    Marshal.ReleaseComObject(dxgiDeviceManager);
                                if (sampleAllocator != null)
                                    Marshal.ReleaseComObject(sampleAllocator);
                                if (converter != null)
                                    Marshal.ReleaseComObject(converter);
                                converter = null;
                                mfConverterOutputMediaType = null;
                                mfOutputMediaType = null;
                                mfAttributes = null;
                                buffer = null;
                                buffer2 = null;
                                sample = null;
                                sample2 = null;
                                dx11Device = null;
                                dxgiDeviceManager = null;
                                sampleAllocator = null;

                                // Rebuilds the requested output type, because configureEncoder may
                                // have swapped mfOutputMediaType for the rejected encoder's
                                // current type.
                                NativeMethods.MFCreateMediaType(out mfOutputMediaType);
                                outputMediaType.ToIMFMediaType(mfOutputMediaType);
                            }
                        }

                        // Each activation object is released whether or not it was used.
                        Marshal.ReleaseComObject(activate);
                    }
                }

                // No candidate was configured: construction completes with IsUsable false.
                if (encoder == null) {
                    Log.DebugFormat($"No suitable encoders found");
                    return;
                }

                IsUsable = true;
                Log.DebugFormat("Encoder successfully created");
            }
            catch(Exception e) {
                Log.ErrorFormat("Unexpected exception: {0}\n{1}", e.Message, e.StackTrace);
            }
            finally {
                // Releases the native types and priming samples left over from configuration, then
                // frees the array of activation pointers, whose entries were released in the loop.
                if (mfInputMediaType != null)
                    Marshal.ReleaseComObject(mfInputMediaType);
                if (mfConverterOutputMediaType != null)
                    Marshal.ReleaseComObject(mfConverterOutputMediaType);
                if (mfOutputMediaType != null)
                    Marshal.ReleaseComObject(mfOutputMediaType);
                if (mfAttributes != null)
                    Marshal.ReleaseComObject(mfAttributes);
                if (buffer != null)
                    Marshal.ReleaseComObject(buffer);
                if (buffer2 != null)
                    Marshal.ReleaseComObject(buffer2);
                if (sample != null) {
                    if (sampleAllocator != null)
                        Marshal.FinalReleaseComObject(sample);
                    else {
                        sample.RemoveAllBuffers();
                        Marshal.ReleaseComObject(sample);
                    }
                }
                if (sample2 != null) {
                    sample2.RemoveAllBuffers();
                    Marshal.ReleaseComObject(sample2);
                }
                if (ppActivate != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(ppActivate);
            }
        }

        /// <summary>
        /// Configures one freshly activated encoder in a fixed order. First come the attribute
        /// checks for async unlocking and D3D11 awareness, then initD3d and the ICodecAPI options.
        /// The output type is set before the input type, and a converter is built if the input type
        /// is rejected. After that the allocator is initialized, the stream info and current output
        /// type are read back, buffer sizes and the event generator are set up, and streaming is
        /// started. Priming comes last. The ref parameters let createEncoder release whatever was
        /// created here if the candidate is rejected. mfInputMediaType2 receives the type the
        /// encoder accepts after conversion.
        /// </summary>
        private bool configureEncoder(bool needPrivateData, ref IMFAttributes mfAttributes, ref IMFMediaType mfInputMediaType, ref IMFMediaType mfInputMediaType2, ref IMFMediaType mfOutputMediaType, ref IMFMediaBuffer buffer, ref IMFMediaBuffer buffer2, ref IMFSample sample, ref IMFSample sample2) {
            bool isAsyncMFT = false;
            bool needD3D = false;

            try {
                encoder.GetAttributes(out mfAttributes);

                // -1 means the attribute is missing, because GetUINT32 throws in that case and the
                // value is left unchanged.
                int infoAsync = -1;
                try
                {
                    mfAttributes.GetUINT32(Attributes.MF_TRANSFORM_ASYNC, out infoAsync);
                }
                catch { }

                if (infoAsync > 0)
                {
                    Log.DebugFormat("Detected asynchronous transform");
                    // Asynchronous transforms refuse to be used until this unlock attribute is
                    // set.
                    mfAttributes.SetUINT32(Attributes.MF_TRANSFORM_ASYNC_UNLOCK, 1);
                    isAsyncMFT = true;
                }
                else if(infoAsync == 0)
                {
                    Log.DebugFormat("Detected synchronous transform");
                }
                else
                {
                    Log.DebugFormat("Attribute MF_TRANSFORM_ASYNC not found");
                }

                infoAsync = -1;
                try
                {
                    // The same variable is reused to read Direct3D 11 awareness, with -1 again
                    // meaning missing.
                    mfAttributes.GetUINT32(Attributes.MF_SA_D3D11_AWARE, out infoAsync);
                }
                catch { }

                if (infoAsync > 0)
                {
                    Log.DebugFormat("Detected Direct3D supported");
                    needD3D = true;
                }
                else if (infoAsync == 0)
                {
                    Log.DebugFormat("Detected Direct3D not supported");
                }
                else
                {
                    Log.DebugFormat("Attribute MF_SA_D3D11_AWARE not found");
                }
            }
            catch {
                Log.DebugFormat("Transform doesn't have attributes");
            }

            // initD3d never throws; on failure it leaves the allocator null, and the system memory
            // path is used.
            if (needD3D)
                initD3d();

            try {
                var encoderCodecApi = encoder as ICodecAPI;
                if (encoderCodecApi == null) {
                    Log.DebugFormat("Encoder doesn't support ICodecAPI");
                }
                else {
                    var codecApiResult = encoderCodecApi.IsSupported(CodecAPIAttributes.CODECAPI_AVLowLatencyMode);
                    if (codecApiResult != Util.S_OK) {
                        Log.DebugFormat("IsSupported(CODECAPI_AVLowLatencyMode) error 0x{0:X}", codecApiResult);
                    }

                    // The buffer is laid out as a variant, with the type tag in its first two
                    // bytes and a 32-bit value at offset 8; it is zeroed first so the unused bytes
                    // carry nothing stray. The value 1 switches low latency mode on.
                    var codecApiValueSize = 16;
                    var codecApiValuePtr = Marshal.AllocHGlobal(codecApiValueSize);
                    for (int i = 0; i < codecApiValueSize; i++) {
                        Marshal.WriteByte(codecApiValuePtr, i, 0);
                    }

                    var codecApiValueType = VT_UI4;
                    Marshal.WriteInt16(codecApiValuePtr, 0, codecApiValueType);
                    Marshal.WriteInt32(codecApiValuePtr, 8, 1);

                    codecApiResult = encoderCodecApi.SetValue(CodecAPIAttributes.CODECAPI_AVLowLatencyMode,
                                                                codecApiValuePtr);
                    if (codecApiResult == Util.S_OK) {
                        Log.DebugFormat("Successfully set low latency decoding mode");
                    }
                    else {
                        Log.DebugFormat("SetValue(CODECAPI_AVLowLatencyMode) error 0x{0:X}", codecApiResult);
                    }

                    string gopIntervalStr = null;
                    // KeyframeInterval metadata is parsed as an integer, and only positive values
                    // are applied, reusing the same buffer with just the value changed. A
                    // non-numeric string throws and is logged by the catch below.
                    if (OutputMediaType.Metadata.TryGetValue("KeyframeInterval", out gopIntervalStr)) {
                        int gopInterval = int.Parse(gopIntervalStr);
                        if (gopInterval > 0) {
                            Marshal.WriteInt32(codecApiValuePtr, 8, gopInterval);
                            codecApiResult = encoderCodecApi.SetValue(CodecAPIAttributes.CODECAPI_AVEncMPVGOPSize,
                                                                        codecApiValuePtr);
                            if (codecApiResult == Util.S_OK) {
                                Log.DebugFormat("Successfully set GOP interval {0}", gopInterval);
                            }
                            else {
                                Log.DebugFormat("SetValue(CODECAPI_AVEncMPVGOPSize) error 0x{0:X}", codecApiResult);
                            }
                        }
                    }

                    Marshal.FreeHGlobal(codecApiValuePtr);
                }
            }
            catch (Exception e) {
                Log.ErrorFormat("Failed configuring ICodecAPI: {0}\n{1}", e.Message, e.StackTrace);
            }

            // Not guarded: if the encoder rejects the output type, the exception reaches
            // createEncoder and the candidate is dropped.
            encoder.SetOutputType(0, mfOutputMediaType, 0);

            try {
                // Rejection of the direct input type triggers a converter. The converter methods
                // throw when no format works, which also drops the candidate.
                encoder.SetInputType(0, mfInputMediaType, 0);
            }
            catch {
                Log.DebugFormat("Input format is not supported, enumerating available input types");
                switch (inputMediaType.ContentType) {
                    case ContentType.Audio:
                        createAudioConverter(mfInputMediaType, ref mfInputMediaType2);
                        break;
                    case ContentType.Video:
                        createVideoConverter(mfInputMediaType, ref mfInputMediaType2);
                        break;
                }
            }

            // The allocator is initialized with the type the encoder actually takes, either the
            // direct input type or the converter's output type. Its attributes ask for
            // default-usage, shader-bindable Direct3D 11 textures.
            if (sampleAllocator != null) {
                NativeMethods.MFCreateAttributes(out IMFAttributes attr, 3);
                attr.SetUINT32(Attributes.MF_SA_D3D11_BINDFLAGS, D3D11_BIND_SHADER_RESOURCE);
                attr.SetUINT32(Attributes.MF_SA_D3D11_USAGE, Util.D3D11_USAGE_DEFAULT);
                attr.SetUINT32(Attributes.MF_SA_D3D11_AWARE, 1);

                // In the standard InitializeSampleAllocatorEx signature, the first two arguments
                // are the initial and maximum sample counts, so these values mean 2 initial and 20
                // maximum.
                var frameSize = (UInt32)2;
                var initialSampleCount = (UInt32)20;
                sampleAllocator.InitializeSampleAllocatorEx(frameSize,
                                                            initialSampleCount,
                                                            attr,
                                                            converter == null? mfInputMediaType : mfInputMediaType2);
            }

            encoder.GetOutputStreamInfo(0, out var info);

            outputStreamInfoFlags = info.dwFlags;

            // The requested output type is replaced by the encoder's current one, so
            // OutputMediaType reflects fields the encoder filled in, such as private data.
            Marshal.ReleaseComObject(mfOutputMediaType);
            mfOutputMediaType = null;
            encoder.GetOutputCurrentType(0, out mfOutputMediaType);

            OutputMediaType = new MediaType();
            OutputMediaType.FromIMFMediaType(mfOutputMediaType);

            switch (OutputMediaType.ContentType) {
                case ContentType.Audio:
                    // One second of input audio: 48000 Hz × 2 channels × 2 bytes gives 192000
                    // bytes, with 0x19000 used when the product is zero.
                    converterOutputBufferSize = inputMediaType.SampleRate * inputMediaType.Channels * sampleSize;
                    if (converterOutputBufferSize == 0)
                        converterOutputBufferSize = 0x19000;
                    // The Bitrate value is used directly as a byte count for the output buffer;
                    // for example, 128000 gives a 128000-byte buffer.
                    outputBufferSize = OutputMediaType.Bitrate;
                    if (outputBufferSize == 0)
                        outputBufferSize = 0x19000;
                    break;
                case ContentType.Video:
                    // Sized for 4 bytes per pixel, for example 1920 × 1080 × 4 = 8294400 bytes;
                    // encoded video output starts at 0x100000 bytes.
                    converterOutputBufferSize = inputMediaType.Width * inputMediaType.Height * 4;
                    outputBufferSize = 0x100000;
                    break;
            }

            // The event-driven path is used only when the asynchronous transform exposes the event
            // generator; otherwise it is polled like a synchronous one.
            if (isAsyncMFT) {
                try {
                    mediaEventGenerator = encoder as IMFMediaEventGenerator;
                    if (mediaEventGenerator != null) {
                        Log.DebugFormat("Using asynchronous media event based processing");
                    }
                }
                catch {
                }
            }

            // Flush, begin streaming and start of stream are each sent once, and a failure of any
            // of them is ignored.
            try {
                encoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_COMMAND_FLUSH, IntPtr.Zero);
            }
            catch { }
            try {
                encoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_BEGIN_STREAMING, IntPtr.Zero);
            }
            catch { }
            try {
                encoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_START_OF_STREAM, IntPtr.Zero);
            }
            catch { }

            // Priming: blank frames are encoded until output arrives from which private data can
            // be taken. Their encoded output is not kept, and firstInputFrame is left untouched.
            if (needPrivateData && OutputMediaType.CodecPrivateData == null) {
                Log.DebugFormat("Codec private data is empty, encode fake samples till we get output");

                long frameDuration = 0, timestamp = 0;
                switch (inputMediaType.ContentType) {
                    case ContentType.Audio:
                        // Converts the buffer size to 100 ns ticks: 192000 × 10000000 / 48000 / 2
                        // / 2 = 10000000, that is one second, matching the one-second buffer.
                        frameDuration = converterOutputBufferSize * 10000000L / inputMediaType.SampleRate / inputMediaType.Channels / sampleSize;
                        break;
                    case ContentType.Video:
                        frameDuration = inputMediaType.FrameDuration;
                        if (frameDuration == 0) {
                            if (inputMediaType.Framerate.IsNull())
                                frameDuration = 333333;
                            else
                                frameDuration = inputMediaType.Framerate.Den * 10000000L / inputMediaType.Framerate.Num;
                        }
                        break;
                }

                // The priming buffer's contents are never written; only its current length is set
                // to the full size, so the encoder reads a whole frame.
                if (sampleAllocator != null) {
                    sampleAllocator.AllocateSample(out sample);
                    sample.GetBufferByIndex(0, out buffer);
                    buffer.GetMaxLength(out var maxLength);
                    buffer.SetCurrentLength(maxLength);
                }
                else {
                    NativeMethods.MFCreateMemoryBuffer(converterOutputBufferSize, out buffer);
                    buffer.SetCurrentLength(converterOutputBufferSize);
                    NativeMethods.MFCreateSample(out sample);
                    sample.AddBuffer(buffer);
                }
                sample.SetSampleDuration(frameDuration);
                sample.SetSampleTime(timestamp);
                // The first priming sample starts at timestamp 0 and is marked as a discontinuity.
                sample.SetUINT32(Attributes.MFSampleExtension_Discontinuity, 1);

                bool loop = true;
                int consecutiveEncodingErrors = 0;
                // The loop ends on the first successful output whether or not private data was
                // found, on a stream change that yields private data, on any error, or after 100
                // consecutive refusals or unexpected events.
                while (loop) {
                    // The asynchronous path acts on one event per pass; the synchronous path makes
                    // one input attempt and then one output attempt per pass.
                    if (mediaEventGenerator != null) {
                        var ev = getNextMediaEvent();
                        switch (ev) {
                            case MediaEventType.METransformNeedInput:
                                processEncoderInput(ref sample, ref buffer, ref timestamp, frameDuration, ref consecutiveEncodingErrors, ref loop);
                                break;
                            case MediaEventType.METransformHaveOutput:
                                processEncoderOutput(ref sample2, ref buffer2, ref mfOutputMediaType, ref loop);
                                break;
                            case MediaEventType.MEError:
                                Log.DebugFormat($"Error event {ev}");
                                loop = false;
                                break;
                            default:
                                Log.DebugFormat($"Unexpected event {ev}");
                                // The counter is shared with processEncoderInput and resets only
                                // when an input is accepted.
                                if (++consecutiveEncodingErrors >= MaxConsecutiveEncodingErrors) {
                                    Log.ErrorFormat("Too many encoding errors (unexpected event)");
                                    loop = false;
                                }
                                break;
                        }
                    }
                    else {
                        processEncoderInput(ref sample, ref buffer, ref timestamp, frameDuration, ref consecutiveEncodingErrors, ref loop);
                        processEncoderOutput(ref sample2, ref buffer2, ref mfOutputMediaType, ref loop);
                    }
                }

                // A missing private data value rejects this candidate, and createEncoder moves on
                // to the next one.
                if (OutputMediaType.CodecPrivateData == null) {
                    Log.ErrorFormat("Failed to obtain codec private data");
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Pushes the current blank sample once. On acceptance, the timestamp advances by one
        /// duration (0, 333333, 666666 …) and the sample and buffer are replaced by fresh ones. On
        /// refusal, the thread waits 10 ms and the error counter is incremented. Any other result
        /// stops the loop.
        /// </summary>
        void processEncoderInput(ref IMFSample sample, ref IMFMediaBuffer buffer, ref long timestamp, long duration, ref int consecutiveEncodingErrors, ref bool loop) {
            var hr = encoder.ProcessInput(0, sample, 0);
            if (hr == Util.MF_E_NOTACCEPTING) {
                // Blocks the calling thread for 10 ms so the encoder can make room before the next
                // attempt.
                System.Threading.Tasks.Task.Delay(10).Wait();
                if (++consecutiveEncodingErrors >= MaxConsecutiveEncodingErrors) {
                    Log.ErrorFormat("Too many encoding errors");
                    loop = false;
                }
            }
            else if (hr == Util.S_OK) {
                Log.DebugFormat($"Sample {timestamp} has been pushed to encoder");
                consecutiveEncodingErrors = 0;
                timestamp += duration;

                // The accepted sample is released with the same rule as elsewhere: a full release
                // for allocator samples, otherwise the buffers are detached first.
                if (buffer != null)
                    Marshal.ReleaseComObject(buffer);
                if (sample != null) {
                    if (sampleAllocator != null)
                        Marshal.FinalReleaseComObject(sample);
                    else {
                        sample.RemoveAllBuffers();
                        Marshal.ReleaseComObject(sample);
                    }
                }

                if (sampleAllocator != null) {
                    sampleAllocator.AllocateSample(out sample);
                    sample.GetBufferByIndex(0, out buffer);
                    buffer.GetMaxLength(out var maxLength);
                    buffer.SetCurrentLength(maxLength);
                }
                else {
                    NativeMethods.MFCreateMemoryBuffer(converterOutputBufferSize, out buffer);
                    buffer.SetCurrentLength(converterOutputBufferSize);
                    NativeMethods.MFCreateSample(out sample);
                    sample.AddBuffer(buffer);
                }
                sample.SetSampleDuration(duration);
                sample.SetSampleTime(timestamp);
            }
            else {
                Log.ErrorFormat("ProcessInput error 0x{0:X}", hr);
                loop = false;
            }
        }

        /// <summary>
        /// Makes one output attempt during priming and always releases the output sample before
        /// returning. On success, it takes H.264 private data from the parameter sets in the
        /// output, or otherwise re-reads the encoder's current type. On a stream change, it picks
        /// and sets a new output type.
        /// </summary>
        void processEncoderOutput(ref IMFSample sample2, ref IMFMediaBuffer buffer2, ref IMFMediaType mfOutputMediaType, ref bool loop) {
            MFT_OUTPUT_DATA_BUFFER[] outputDataBuffer = new MFT_OUTPUT_DATA_BUFFER[1];
            if (!outputStreamInfoFlags.HasFlag(_MFT_OUTPUT_STREAM_INFO_FLAGS.MFT_OUTPUT_STREAM_PROVIDES_SAMPLES)) {
                NativeMethods.MFCreateSample(out sample2);
                NativeMethods.MFCreateMemoryBuffer(outputBufferSize, out buffer2);
                sample2.AddBuffer(buffer2);
                outputDataBuffer[0].pSample = sample2;
            }

            int hr = encoder.ProcessOutput(_MFT_PROCESS_OUTPUT_FLAGS.None,
                    1, outputDataBuffer, out var processOutputStatus);
            // E_UNEXPECTED is answered with a short wait, and the loop continues.
            if (hr == E_UNEXPECTED) {
                System.Threading.Tasks.Task.Delay(10).Wait();
            }
            else if (hr == Util.MF_E_TRANSFORM_NEED_MORE_INPUT) {
                // not enough input - retry with more raw frames
            }
            else if (hr == Util.MF_E_BUFFERTOOSMALL) {
                // Only the size for the next attempt changes; this attempt's sample is still
                // released below.
                outputBufferSize *= 2;
            }
            else if (hr == Util.S_OK) {
                Log.DebugFormat("Got encoder output");

                if (OutputMediaType.CodecId == Codec.H264) {
                    if (buffer2 != null)
                        Marshal.ReleaseComObject(buffer2);
                    // The old buffer reference is released before the output is merged into one
                    // contiguous buffer, so its bytes can be copied in a single call.
                    outputDataBuffer[0].pSample.ConvertToContiguousBuffer(out buffer2);
                    buffer2.Lock(out var pbBuffer2, out var _, out var cbCurrentLength2);
                    if (cbCurrentLength2 > 0) {
                        var outputOut = MediaGlobal.LockBuffer(cbCurrentLength2);
                        Marshal.Copy(pbBuffer2, outputOut.Buffer, 0, cbCurrentLength2);

                        // The encoded bytes are scanned for buf1 and buf2, and private data is
                        // generated on OutputMediaType only when both are found.
                        ConfigurationParser.FindSpsPps(outputOut.Buffer, 0, cbCurrentLength2, out var buf1, out var buf2);
                        if (buf1 != null && buf2 != null) {
                            ConfigurationParser.GenerateCodecPrivateData(
                                            OutputMediaType,
                                            buf1,
                                            buf2);
                        }
                    }
                    buffer2.Unlock();
                }
                // When no private data was found in the bytes, the encoder's current output type
                // is read back in case it now carries the data.
                if (OutputMediaType.CodecPrivateData == null) {
                    if (mfOutputMediaType != null)
                        Marshal.ReleaseComObject(mfOutputMediaType);
                    encoder.GetOutputCurrentType(0, out mfOutputMediaType);
                    OutputMediaType = new MediaType();
                    OutputMediaType.FromIMFMediaType(mfOutputMediaType);
                }

                loop = false;
            }
            else if (hr == Util.MF_E_TRANSFORM_STREAM_CHANGE) {
                Log.DebugFormat("Got MF_E_TRANSFORM_STREAM_CHANGE");
                if (mfOutputMediaType != null)
                    Marshal.ReleaseComObject(mfOutputMediaType);
                IMFMediaType mfOutputMediaTypeMax = null;
                MediaType outputMediaTypeMaxWrapper = null;
                int count = 0;
                while (true) {
                    try {
                        // GetOutputAvailableType throws past the last index, which ends the
                        // enumeration.
                        encoder.GetOutputAvailableType(0, count, out mfOutputMediaType);
                    }
                    catch {
                        Log.DebugFormat($"Enumerated {count} output types");
                        break;
                    }

                    MediaType mt = new MediaType();
                    mt.FromIMFMediaType(mfOutputMediaType);

                    // Keeps the first available type and replaces it once with the first later
                    // type that has private data; every other type is released immediately.
                    if (mfOutputMediaTypeMax == null ||
                        (outputMediaTypeMaxWrapper.CodecPrivateData == null && mt.CodecPrivateData != null)) {
                        Log.DebugFormat($"Chosen type {count}");
                        if (mfOutputMediaTypeMax != null)
                            Marshal.ReleaseComObject(mfOutputMediaTypeMax);
                        mfOutputMediaTypeMax = mfOutputMediaType;
                        outputMediaTypeMaxWrapper = mt;
                    }
                    else {
                        Marshal.ReleaseComObject(mfOutputMediaType);
                        mfOutputMediaType = null;
                    }

                    count++;
                }

                if (mfOutputMediaTypeMax != null) {
                    mfOutputMediaType = mfOutputMediaTypeMax;
                    // The chosen type is applied; when it still lacks private data, the loop
                    // continues so that more frames are fed.
                    encoder.SetOutputType(0, mfOutputMediaType, _MFT_SET_TYPE_FLAGS.None);
                    OutputMediaType = outputMediaTypeMaxWrapper;
                    if (OutputMediaType.CodecPrivateData != null) {
                        loop = false;
                    }
                }
            }
            else {
                Log.ErrorFormat("ProcessOutput error 0x{0:X}", hr);
                loop = false;
            }

            // The sample allocated here is released on every path; a sample supplied by the
            // encoder gets a full release through the output array.
            if (buffer2 != null)
                Marshal.ReleaseComObject(buffer2);
            buffer2 = null;
            if (sample2 != null) {
                sample2.RemoveAllBuffers();
                Marshal.ReleaseComObject(sample2);
            }
            sample2 = null;
            if (outputStreamInfoFlags.HasFlag(_MFT_OUTPUT_STREAM_INFO_FLAGS.MFT_OUTPUT_STREAM_PROVIDES_SAMPLES)) {
                if (outputDataBuffer[0].pSample != null)
                    Marshal.FinalReleaseComObject(outputDataBuffer[0].pSample);
            }
        }

        /// <summary>
        /// Creates a DXGI factory and walks its adapters in order, keeping the first on which a
        /// video-capable Direct3D 11 device can be created. It then turns on multithread
        /// protection, binds a DXGI device manager to that device, and creates a video sample
        /// allocator using the manager. Finally it passes the manager to the encoder. Any exception
        /// is logged, and the partial objects are released, so all three fields end null.
        /// </summary>
        private void initD3d() {
            bool success = false;
            try {
                DirectX.IDXGIFactory dxgiFactory = null;
                DirectX.NativeMethods.CreateDXGIFactory(typeof(DirectX.IDXGIFactory).GUID, out dxgiFactory);

                DirectX.IDXGIAdapter dxgiAdapter;
                uint i = 0;
                while (true) {
                    dxgiAdapter = null;
                    try {
                        // EnumAdapters throws past the last adapter, which ends the search.
                        dxgiFactory.EnumAdapters(i, out dxgiAdapter);
                    }
                    catch {
                        break;
                    }

                    object featureLevel = null;
                    int pD3D11CreateDeviceResult = 0;
                    try {
                        // Driver type 0 is used together with an explicit adapter and no software
                        // module, along with the video-support creation flag and an empty feature
                        // level list. A failure is swallowed so the next adapter is tried.
                        DirectX.NativeMethods.D3D11CreateDevice(
                                                dxgiAdapter,
                                                0,
                                                IntPtr.Zero,
                                                Util.D3D11_CREATE_DEVICE_VIDEO_SUPPORT,
                                                IntPtr.Zero,
                                                0,
                                                Util.D3D11_SDK_VERSION,
                                                out dx11Device,
                                                out pD3D11CreateDeviceResult,
                                                out featureLevel);
                    }
                    catch {
                    }

                    // The adapter is released on every pass; the search stops at the first one
                    // that produced a device.
                    Marshal.ReleaseComObject(dxgiAdapter);
                    if (featureLevel != null)
                        Marshal.ReleaseComObject(featureLevel);
                    if (dx11Device != null) {
                        break;
                    }

                    i++;
                }

                Marshal.ReleaseComObject(dxgiFactory);

                try {
                    var pMultithread = dx11Device as DirectX.ID3D10Multithread;
                    // A failure to enable multithread protection is only logged, and setup
                    // continues.
                    pMultithread.SetMultithreadProtected(1);
                }
                catch {
                    Log.ErrorFormat("Failed to init ID3D10Multithread");
                }

                uint resetToken;
                NativeMethods.MFCreateDXGIDeviceManager(out resetToken, out dxgiDeviceManager);
                // The token returned on creation must be passed to ResetDevice to bind the device
                // to this manager.
                dxgiDeviceManager.ResetDevice(dx11Device, resetToken);

                NativeMethods.MFCreateVideoSampleAllocatorEx(typeof(IMFVideoSampleAllocatorEx).GUID, out sampleAllocator);
                sampleAllocator.SetDirectXManager(dxgiDeviceManager);

                // ProcessMessage takes a raw interface pointer. GetComInterfaceForObject adds a
                // reference, which is dropped in finally once the message has been sent.
                IntPtr ppMan = Marshal.GetComInterfaceForObject(dxgiDeviceManager, typeof(IMFDXGIDeviceManager));
                try {
                    encoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_SET_D3D_MANAGER, ppMan);
                }
                finally {
                    Marshal.Release(ppMan);
                }

                Log.DebugFormat("Using GPU sample allocator");
                success = true;
            }
            catch (Exception e) {
                Log.ErrorFormat("Direct3D initialization exception: {0}", e.ToString());
            }

            // Any failure clears all three Direct3D fields, so the caller falls back to system
            // memory samples.
            if (!success) {
                if (dx11Device != null)
                    Marshal.ReleaseComObject(dx11Device);
                dx11Device = null;
                if (dxgiDeviceManager != null)
                    Marshal.ReleaseComObject(dxgiDeviceManager);
                dxgiDeviceManager = null;
                if (sampleAllocator != null)
                    Marshal.ReleaseComObject(sampleAllocator);
                sampleAllocator = null;
            }
        }

        /// <summary>
        /// Picks a pixel format the encoder accepts. First it tries the first advertised
        /// uncompressed input type with a known format. If there is none, or the encoder then
        /// rejects it, SupportedPixelFormats are tried in order. The accepted type is a clone of
        /// the input type with only the pixel format changed, so the color converter changes only
        /// the pixel layout. The method throws when no format is accepted.
        /// </summary>
        void createVideoConverter(IMFMediaType mfInputMediaType, ref IMFMediaType mfConverterOutputMediaType) {
            PixelFormat pixelFormat = PixelFormat.None;

            int inputMediaTypeCount = 0;
            while (true) {
                try {
                    // GetInputAvailableType throws past the last index, which ends the
                    // enumeration.
                    encoder.GetInputAvailableType(0, inputMediaTypeCount, out mfConverterOutputMediaType);
                }
                catch {
                    Log.DebugFormat($"Enumerated {inputMediaTypeCount} input types");
                    break;
                }

                MediaType mt = new MediaType();
                mt.FromIMFMediaType(mfConverterOutputMediaType);

                if (mt.CodecId == Codec.Uncompressed && mt.PixelFormat != PixelFormat.None) {
                    pixelFormat = mt.PixelFormat;
                    Log.DebugFormat($"Found acceptable pixel format {pixelFormat}");
                    break;
                }

                Log.DebugFormat($"Input type {inputMediaTypeCount} unknown pixel format");
                Marshal.ReleaseComObject(mfConverterOutputMediaType);
                mfConverterOutputMediaType = null;

                inputMediaTypeCount++;
            }

            // The advertised type is rebuilt from inputMediaType rather than used as is, so size
            // and frame rate match the real input.
            if (pixelFormat != PixelFormat.None) {
                Log.DebugFormat($"Trying input pixel format {pixelFormat}");
                MediaType inputMediaType2 = inputMediaType.Clone();
                inputMediaType2.PixelFormat = pixelFormat;

                if (mfConverterOutputMediaType != null)
                    Marshal.ReleaseComObject(mfConverterOutputMediaType);
                NativeMethods.MFCreateMediaType(out mfConverterOutputMediaType);
                inputMediaType2.ToIMFMediaType(mfConverterOutputMediaType);

                try {
                    encoder.SetInputType(0, mfConverterOutputMediaType, _MFT_SET_TYPE_FLAGS.None);
                }
                catch {
                    Log.DebugFormat($"Pixel format {pixelFormat} failed");
                    pixelFormat = PixelFormat.None;
                }
            }

            if (pixelFormat == PixelFormat.None) {
                foreach (var pf in SupportedPixelFormats) {
                    Log.DebugFormat($"Trying pre-defined pixel format {pf}");
                    MediaType inputMediaType2 = inputMediaType.Clone();
                    inputMediaType2.PixelFormat = pf;

                    if (mfConverterOutputMediaType != null)
                        Marshal.ReleaseComObject(mfConverterOutputMediaType);
                    NativeMethods.MFCreateMediaType(out mfConverterOutputMediaType);
                    inputMediaType2.ToIMFMediaType(mfConverterOutputMediaType);

                    try {
                        encoder.SetInputType(0, mfConverterOutputMediaType, _MFT_SET_TYPE_FLAGS.None);
                        pixelFormat = pf;
                        Log.DebugFormat($"Pixel format {pf} succeeded");
                    }
                    catch {
                        continue;
                    }
                    break;
                }
            }

            if (pixelFormat != PixelFormat.None) {
                // The color converter is created as a COM object and used through IMFTransform,
                // with the original input type in and the type the encoder accepted out. It is
                // then flushed and started like the encoder.
                converter = new CColorConvertDMO() as IMFTransform;
                converter.SetInputType(0, mfInputMediaType, _MFT_SET_TYPE_FLAGS.None);
                converter.SetOutputType(0, mfConverterOutputMediaType, _MFT_SET_TYPE_FLAGS.None);
                converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_COMMAND_FLUSH, IntPtr.Zero);
                converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_BEGIN_STREAMING, IntPtr.Zero);
                converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_START_OF_STREAM, IntPtr.Zero);
                // Reset so that convert does not ask for output before the converter's first
                // input.
                firstConverterSample = true;
                Log.DebugFormat("Converter successfully created");
            }
            else
                throw new Exception("No matching pixel formats found");
        }

        /// <summary>
        /// Audio counterpart of createVideoConverter. It looks for PCM input types, falls back to
        /// SupportedSampleFormats, and fronts the encoder with the resampler. The accepted type
        /// differs from the input only in sample format.
        /// </summary>
        void createAudioConverter(IMFMediaType mfInputMediaType, ref IMFMediaType mfConverterOutputMediaType) {
            SampleFormat sampleFormat = SampleFormat.Unknown;

            int inputMediaTypeCount = 0;
            while (true) {
                try {
                    encoder.GetInputAvailableType(0, inputMediaTypeCount, out mfConverterOutputMediaType);
                }
                catch {
                    Log.DebugFormat($"Enumerated {inputMediaTypeCount} input types");
                    break;
                }

                MediaType mt = new MediaType();
                mt.FromIMFMediaType(mfConverterOutputMediaType);

                if (mt.CodecId == Codec.PCM && mt.SampleFormat != SampleFormat.Unknown) {
                    sampleFormat = mt.SampleFormat;
                    Log.DebugFormat($"Found acceptable sample format {sampleFormat}");
                    break;
                }

                Log.DebugFormat($"Input type {inputMediaTypeCount} unknown sample format");
                Marshal.ReleaseComObject(mfConverterOutputMediaType);
                mfConverterOutputMediaType = null;

                inputMediaTypeCount++;
            }

            if (sampleFormat != SampleFormat.Unknown) {
                Log.DebugFormat($"Trying input sample format {sampleFormat}");
                MediaType inputMediaType2 = inputMediaType.Clone();
                inputMediaType2.SampleFormat = sampleFormat;

                if (mfConverterOutputMediaType != null)
                    Marshal.ReleaseComObject(mfConverterOutputMediaType);
                NativeMethods.MFCreateMediaType(out mfConverterOutputMediaType);
                inputMediaType2.ToIMFMediaType(mfConverterOutputMediaType);

                try {
                    encoder.SetInputType(0, mfConverterOutputMediaType, _MFT_SET_TYPE_FLAGS.None);
                }
                catch {
                    Log.DebugFormat($"Sample format {sampleFormat} failed");
                    sampleFormat = SampleFormat.Unknown;
                }
            }

            if (sampleFormat == SampleFormat.Unknown) {
                foreach (var sf in SupportedSampleFormats) {
                    Log.DebugFormat($"Trying pre-defined sample format {sf}");
                    MediaType inputMediaType2 = inputMediaType.Clone();
                    inputMediaType2.SampleFormat = sf;

                    if (mfConverterOutputMediaType != null)
                        Marshal.ReleaseComObject(mfConverterOutputMediaType);
                    NativeMethods.MFCreateMediaType(out mfConverterOutputMediaType);
                    inputMediaType2.ToIMFMediaType(mfConverterOutputMediaType);

                    try {
                        encoder.SetInputType(0, mfConverterOutputMediaType, _MFT_SET_TYPE_FLAGS.None);
                        sampleFormat = sf;
                        Log.DebugFormat($"Sample format {sampleFormat} succeeded");
                    }
                    catch {
                        continue;
                    }
                    break;
                }
            }

            if (sampleFormat != SampleFormat.Unknown) {
                // The resampler is created as a COM object and used through IMFTransform, with the
                // original input type in and the accepted PCM type out.
                converter = new CResamplerMediaObject() as IMFTransform;
                converter.SetInputType(0, mfInputMediaType, _MFT_SET_TYPE_FLAGS.None);
                converter.SetOutputType(0, mfConverterOutputMediaType, _MFT_SET_TYPE_FLAGS.None);
                converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_COMMAND_FLUSH, IntPtr.Zero);
                converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_BEGIN_STREAMING, IntPtr.Zero);
                converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_START_OF_STREAM, IntPtr.Zero);
                firstConverterSample = true;
                // The new sample size feeds the one-second buffer size and the priming duration in
                // configureEncoder; for example, FLT gives 4 bytes.
                sampleSize = (sampleFormat == SampleFormat.FLT ? 4 : 2);
                Log.DebugFormat("Converter successfully created");
            }
            else
                throw new Exception("No matching sample formats found");
        }

        /// <summary>
        /// Feeds one sample into the converter, unless draining or the sample is null, and pulls
        /// one converted sample, which the caller then owns. It returns null when disposed, when
        /// there is no converter, before any input has been given, when the converter needs more
        /// input, or on error. The output comes from the allocator or from a memory buffer of
        /// converterOutputBufferSize bytes.
        /// </summary>
        private IMFSample convert(IMFSample inputSample) {
            if (disposed || converter == null) {
                return null;
            }

            IMFSample outputSample = null;
            IMFMediaBuffer pBuffer = null;
            try {
                if (!draining && inputSample != null) {
                    converter.ProcessInput(0, inputSample, 0);
                    firstConverterSample = false;
                }

                if (firstConverterSample) {
                    return null;
                }

                MFT_OUTPUT_DATA_BUFFER[] outputDataBuffer = new MFT_OUTPUT_DATA_BUFFER[1];
                if (sampleAllocator != null)
                    sampleAllocator.AllocateSample(out outputSample);
                else {
                    NativeMethods.MFCreateSample(out outputSample);
                    NativeMethods.MFCreateMemoryBuffer(converterOutputBufferSize, out pBuffer);
                    outputSample.AddBuffer(pBuffer);
                }
                outputDataBuffer[0].pSample = outputSample;

                int hr = converter.ProcessOutput(_MFT_PROCESS_OUTPUT_FLAGS.None,
                        1, outputDataBuffer, out var pdwStatus);

                // The converter kept the input without producing output, so the prepared output
                // sample is discarded; while draining, the converter's streaming is also ended.
                if (hr == Util.MF_E_TRANSFORM_NEED_MORE_INPUT) {
                    if (draining)
                        converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_END_STREAMING, IntPtr.Zero);
                    if (sampleAllocator != null)
                        Marshal.FinalReleaseComObject(outputSample);
                    else {
                        outputSample.RemoveAllBuffers();
                        Marshal.ReleaseComObject(outputSample);
                    }
                    return null;
                }
                else if (hr != Util.S_OK) {
                    Log.ErrorFormat("ProcessOutput failed 0x{0:X}", hr);
                    if (sampleAllocator != null)
                        Marshal.FinalReleaseComObject(outputSample);
                    else {
                        outputSample.RemoveAllBuffers();
                        Marshal.ReleaseComObject(outputSample);
                    }
                    return null;
                }
            }
            catch (Exception e) {
                Log.ErrorFormat("Unexpected exception: {0}\n{1}", e.Message, e.StackTrace);
            }
            finally {
                // Only the local buffer reference is dropped; the returned sample still holds its
                // buffer.
                if (pBuffer != null)
                    Marshal.ReleaseComObject(pBuffer);
            }

            return outputSample;
        }

        /// <summary>
        /// Waits for the transform's next event and returns its type. On any failure, it clears
        /// mediaEventGenerator and returns MEUnknown. The calling Write or Read then leaves once
        /// through its default case, and later calls, including the priming loop, take the
        /// synchronous path.
        /// </summary>
        private MediaEventType getNextMediaEvent() {
            IMFMediaEvent pEvent = null;
            MediaEventType eventType = MediaEventType.MEUnknown;
            try {
                mediaEventGenerator.GetEvent(0, out pEvent);
                pEvent.GetType(out eventType);
            }
            catch (Exception e) {
                Log.DebugFormat("Get event exception " + e.ToString());
                Log.DebugFormat("Falling back to normal synchronous processing");
                mediaEventGenerator = null;
                eventType = MediaEventType.MEUnknown;
            }
            finally {
                if (pEvent != null)
                    Marshal.ReleaseComObject(pEvent);
            }

            return eventType;
        }
    }
}
