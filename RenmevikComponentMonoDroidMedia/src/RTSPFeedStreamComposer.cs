/*
 * Android side of the RTSP feed composer. It turns the stream's media types into pairs of Android
 * MediaFormat objects wrapped as AMVideoFormat and AMAudioFormat, and copies incoming packets into
 * pooled AMMediaSample objects. Video accepts only H.264, and audio accepts AAC, MP3, G.711 A-law
 * and µ-law, and GSM. Any other codec, or any failure while building a format, ends in a
 * MediaFailedException of type UnsupportedFormat. Video and audio keep separate sample and
 * byte-buffer pools, and streaming runs on a video thread plus an optional audio thread.
 */
using System;
using System.Threading;
using VAST.Common;
using Renmevik.Common;
using Renmevik.Component.MediaCore;

using Java.Nio;
using Android.Media;
using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia
{
    public class RTSPFeedStreamComposer : Renmevik.Component.MediaCore.RTSPFeedStreamComposer
    {
        AMVideoFormat m_videoFormat;
        AMAudioFormat m_audioFormat;

        ObjectPool<AMMediaSample> m_videoSamplePool = new ObjectPool<AMMediaSample>(trivialImplementation);
        ByteBufferPool m_videoByteBufferPool = new ByteBufferPool(trivialImplementation);

        ObjectPool<AMMediaSample> m_audioSamplePool = new ObjectPool<AMMediaSample>(trivialImplementation);
        ByteBufferPool m_audioByteBufferPool = new ByteBufferPool(trivialImplementation);

        /// <summary>
        /// Static fields are set before any instance field initializer runs, so the pools above
        /// receive false even though this declaration comes after them.
        /// </summary>
        private static bool trivialImplementation = false; //false = pooling; true = non-pooling

        public RTSPFeedStreamComposer(ICaptureDevice captureDevice)
            : base(captureDevice)
        {
        }

        public override Renmevik.Component.MediaCore.IVideoFormat VideoFormat
        {
            get
            {
                return m_videoFormat;
            }
        }
        public override Renmevik.Component.MediaCore.IAudioFormat AudioFormat
        {
            get
            {
                return m_audioFormat;
            }
        }

        protected override bool ExtractVideoFormat(VAST.Common.MediaType mt)
        {
            string mimeType = null;
            if (mt.CodecId == Codec.H264)
            {
                mimeType = "video/avc";
            }
            else
            {
                // This throw sits outside the try below, so it reaches the caller as it is and is
                // not wrapped a second time.
                Logger.LogError(string.Format("RTSPFeedStreamComposer.ExtractVideoFormat: unsupported video codec {0}", mt.CodecId));
                throw new MediaFailedException(MediaFailedErrorType.UnsupportedFormat, string.Format("RTSPFeedStreamComposer.ExtractVideoFormat: unsupported video codec {0}", mt.CodecId));
            }

            try
            {
                // A missing or non-numeric StreamIndex entry throws here and is reported through
                // the catch below as an unsupported-format failure.
                var streamIndex = int.Parse(mt.Metadata["StreamIndex"]);

                byte[] sps;
                byte[] pps;
                // Android decoders take the H.264 SPS and PPS as the csd-0 and csd-1 buffers.
                VAST.Codecs.H264.ConfigurationParser.FindSpsPps(mt.CodecPrivateData, out sps, out pps);
                ByteBuffer csd_0 = ByteBuffer.Wrap(sps);
                ByteBuffer csd_1 = ByteBuffer.Wrap(pps);

                // The first format has only size and MIME type, while the second adds bitrate and
                // the SPS and PPS buffers, and AMVideoFormat receives both.
                var androidFormat = new MediaFormat();
                androidFormat.SetInteger(MediaFormat.KeyWidth, mt.Width);
                androidFormat.SetInteger(MediaFormat.KeyHeight, mt.Height);
                androidFormat.SetString(MediaFormat.KeyMime, mimeType);

                var captureFormat = new MediaFormat();
                captureFormat.SetInteger(MediaFormat.KeyWidth, mt.Width);
                captureFormat.SetInteger(MediaFormat.KeyHeight, mt.Height);
                captureFormat.SetString(MediaFormat.KeyMime, mimeType);
                captureFormat.SetInteger(MediaFormat.KeyBitRate, mt.Bitrate);
                captureFormat.SetByteBuffer("csd-0", csd_0);
                captureFormat.SetByteBuffer("csd-1", csd_1);


                m_videoFormat = new AMVideoFormat(androidFormat, captureFormat);
            }
            catch (Exception ex)
            {
                Logger.LogError(string.Format("RTSPFeedStreamComposer.ExtractVideoFormat: format creation failed for video codec {0} ex={1}", mt.CodecId, ex.ToString()));
                throw new MediaFailedException(MediaFailedErrorType.UnsupportedFormat, string.Format("RTSPFeedStreamComposer.ExtractVideoFormat: format creation failed for video codec {0} ex={1}", mt.CodecId, ex.ToString()));
            }

            // Returns true whenever it does not throw.
            return true;
        }
        protected override bool ExtractAudioFormat(VAST.Common.MediaType mt)
        {
            string mimeType = null;
            if (mt.CodecId == Codec.AAC || mt.CodecId == Codec.AAC_LATM)
            {
                // Both AAC codec ids map to Android's AAC MIME type.
                mimeType = "audio/mp4a-latm";
            }
            else if (mt.CodecId == Codec.MP3)
            {
                mimeType = "audio/mpeg";
            }
            else if (mt.CodecId == Codec.G711A)
            {
                mimeType = "audio/g711-alaw";
            }
            else if (mt.CodecId == Codec.G711U)
            {
                mimeType = "audio/g711-mlaw";
            }
            else if (mt.CodecId == Codec.GSM)
            {
                mimeType = "audio/gsm";
            }
            else
            {
                Logger.LogError(string.Format("RTSPFeedStreamComposer.ExtractAudioFormat: unsupported audio codec {0}", mt.CodecId));
                throw new MediaFailedException(MediaFailedErrorType.UnsupportedFormat, string.Format("RTSPFeedStreamComposer.ExtractAudioFormat: unsupported audio codec {0}", mt.CodecId));
            }

            try
            {
                var streamIndex = int.Parse(mt.Metadata["StreamIndex"]);

                var androidFormat = new MediaFormat();
                androidFormat.SetInteger(MediaFormat.KeyChannelCount, mt.Channels);
                androidFormat.SetInteger(MediaFormat.KeySampleRate, mt.SampleRate);
                androidFormat.SetString(MediaFormat.KeyMime, mimeType);

                var captureFormat = new MediaFormat();
                captureFormat.SetInteger(MediaFormat.KeyChannelCount, mt.Channels);
                captureFormat.SetInteger(MediaFormat.KeySampleRate, mt.SampleRate);
                captureFormat.SetString(MediaFormat.KeyMime, mimeType);
                captureFormat.SetInteger(MediaFormat.KeyBitRate, mt.Bitrate);
                // Only the capture format carries bitrate and profile.
                captureFormat.SetLong(MediaFormat.KeyProfile, (long)mt.ProfileLevel);

                // Only the presence of the IsAdts key counts, and its value is never read.
                if (mt.Metadata.ContainsKey("IsAdts"))
                {
                    androidFormat.SetInteger("is-adts", 1);
                    captureFormat.SetInteger("is-adts", 1);
                }

                if (mt.CodecPrivateData != null)
                {
                    //used for AAC profile info
                    ByteBuffer csd_0 = ByteBuffer.Wrap(mt.CodecPrivateData);

                    // The same wrapped buffer, backed by the codec private data array, is set on
                    // both formats.
                    androidFormat.SetByteBuffer("csd-0", csd_0);
                    captureFormat.SetByteBuffer("csd-0", csd_0);
                }

                m_audioFormat = new AMAudioFormat(androidFormat, captureFormat);
            }
            catch (Exception ex)
            {
                Logger.LogError(string.Format("RTSPFeedStreamComposer.ExtractAudioFormat: format creation failed for audio codec {0} ex={1}", mt.CodecId, ex.ToString()));
                throw new MediaFailedException(MediaFailedErrorType.UnsupportedFormat, string.Format("RTSPFeedStreamComposer.ExtractAudioFormat: format creation failed for audio codec {0} ex={1}", mt.CodecId, ex.ToString()));
            }

            return true;
        }
        protected override void ResetMediaFormat()
        {
            // VideoFormat and AudioFormat return null until the next Extract call builds them
            // again.
            m_videoFormat = null;
            m_audioFormat = null;
        }

        protected override IMediaSample VideoPacketToMediaSample(PacketBuffer packet, long pts, long dts)
        {
            var size = packet.ActualSize;
            var buffer = m_videoByteBufferPool.RequestBuffer(size);
            // ActualSize bytes are copied into a pooled buffer, so the sample no longer depends on
            // the packet's buffer.
            Array.Copy(packet.Buffer, buffer, size);

            var sample = m_videoSamplePool.RequestObject();
            // The sample is initialized with the pools it came from and with size as its data
            // length.
            sample.Init(m_videoSamplePool, m_videoByteBufferPool, pts, dts, packet.Duration, buffer, size);
            return sample;
        }
        protected override void ReleaseMediaSample(IMediaSample mediaSample)
        {
            var amsample = mediaSample as AMMediaSample;
            // Samples of any other type are ignored.
            if (amsample != null)
            {
                amsample.Release();
            }
        }
        protected override IMediaSample AudioPacketToMediaSample(PacketBuffer packet, long pts, long dts)
        {
            var size = packet.ActualSize;
            var buffer = m_audioByteBufferPool.RequestBuffer(size);
            // Same copy-into-pool step as for video, using the audio pools.
            Array.Copy(packet.Buffer, buffer, size);

            var sample = m_audioSamplePool.RequestObject();
            sample.Init(m_audioSamplePool, m_audioByteBufferPool, pts, dts, packet.Duration, buffer, size);
            return sample;
        }

        protected override PacketBuffer MakeH264PacketAvcIfRequired(PacketBuffer packet)
        {
            // The packet is returned unchanged, and AddRef takes an extra reference so the
            // returned packet holds its own reference apart from the caller's.
            packet.AddRef();
            return packet;
        }

        protected override void LaunchStreamingThreads()
        {
            // Cleared before any thread starts, so no earlier exit request remains set when the
            // threads begin.
            m_exitRequested = false;

            // These are foreground threads, the default for new Thread objects.
            m_videoStreamingThread = new System.Threading.Thread(new ThreadStart(DoStreamVideoInSingleThread));
            m_videoStreamingThread.Start();

            // The video thread always starts, but audio gets its own thread only when there is an
            // audio stream (index 0 or more) and audio support is on, so an index of -1 starts no
            // audio thread.
            if (m_audioStreamIndex >= 0 && m_supportAudio)
            {
                m_audioStreamingThread = new System.Threading.Thread(new ThreadStart(DoStreamAudioInSingleThread));
                m_audioStreamingThread.Start();
            }
        }
    }
}
