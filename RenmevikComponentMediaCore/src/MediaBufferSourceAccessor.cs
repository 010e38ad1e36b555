/*
 * Wraps a stream buffer device in a reference-counted accessor that presents the device's media
 * through its own cue in and cue out window. Construction takes a reference on the device,
 * registers the accessor in a pool that returns its path, and wraps the device's video and audio
 * circular buffers in MediaCircularBufferAccessor objects, either at once or when the device
 * raises MediaReady. Cue changes go to the video accessor first and its result is then pushed to
 * audio, so both share one cue point. Disposal undoes all of this and disposes the device.
 */
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;

namespace Renmevik.Component.MediaCore
{
    // Provides access to a stream buffer
    public class MediaBufferSourceAccessor : RefCountedDisposableObject, IAudioVideoBufferSource, IMediaBufferSourceAccessor
    {
        /// <summary>
        /// Set to null on disposal, after which the format and sample store getters return null.
        /// </summary>
        IAudioVideoBufferSource m_bufferDevice;
        /// <summary>
        /// Both accessors stay null until the device's media are ready; each also stays null if the
        /// device has no buffer of that kind.
        /// </summary>
        MediaCircularBufferAccessor m_videoCircularBuffer;
        MediaCircularBufferAccessor m_audioCircularBuffer;
        string m_bufferAccessorPath;

        MediaBufferAccessorClock m_bufferAccessorClock;
        /// <summary>
        /// Cues as last applied; 0 and long.MaxValue are the untouched defaults that
        /// HookCircularBuffers checks before reapplying them.
        /// </summary>
        long m_bufferAccessorCueIn;
        long m_bufferAccessorCueOut = long.MaxValue;

        // Construction & destruction
        public MediaBufferSourceAccessor(MediaStreamBufferDevice bufferDevice)
        {
            HookBufferDevice(bufferDevice);
        }

        public event MediaReadyHandler MediaReady;

        public string Path
        {
            get
            {
                return (m_bufferAccessorPath);
            }
        }

        public IClock Clock
        {
            get
            {
                return (m_bufferAccessorClock);
            }
        }

        public long LivePosition
        {
            get
            {
                // Without a video buffer the live position and duration are 0; with one, the live
                // position is the end of the video span as clipped by cue out.
                if (m_videoCircularBuffer == null)
                    return (0);

                return (m_videoCircularBuffer.SpanOut);
            }
        }

        public long Duration
        {
            get
            {
                if (m_videoCircularBuffer == null)
                    return (0);

                return (m_videoCircularBuffer.Duration);
            }
        }

        public FrameRate SampleRate
        {
            get
            {
                return (m_bufferDevice.SampleRate);
            }
        }

        public int Width
        {
            get { return (m_bufferDevice.Width); }
        }

        public int Height
        {
            get { return (m_bufferDevice.Height); }
        }

        public bool AreMediaReady
        {
            get { return (m_bufferDevice.AreMediaReady); }
        }

        public MediaProperties MediaProperties
        {
            get 
            {
                // Returns a deep copy, so callers can change the result without touching the
                // device's properties.
                MediaProperties mediaProperties = new MediaProperties() ;
                m_bufferDevice.MediaProperties.DeepCopyTo(mediaProperties) ;
                return (mediaProperties) ;
            }
        }
        // cue in & cue out managment

        // set cue in
        // set also the new inpoint
        public long SetCueIn(long cueIn)
        {
            // The video accessor may move cue in onto a keyframe, so its result, not the request,
            // goes to audio and is stored; for example a request of 2000 that video answers with
            // 2400 leaves audio and CueIn at 2400. Before the buffers exist the request is stored
            // unchanged.
            long newCueInPoint = cueIn;

            if (m_videoCircularBuffer != null)
                newCueInPoint = m_videoCircularBuffer.SetCueIn(cueIn);

            if (m_audioCircularBuffer != null)
                m_audioCircularBuffer.SetCueIn(newCueInPoint);

            m_bufferAccessorCueIn = newCueInPoint;

            return (m_bufferAccessorCueIn);
        }

        public long SetCueOut(long cueOut)
        {
            // Same order as SetCueIn: the video accessor clamps cue out into its span and audio
            // receives that clamped value.
            long newCueOutPoint = cueOut;

            if (m_videoCircularBuffer != null)
                newCueOutPoint = m_videoCircularBuffer.SetCueOut(cueOut);

            if (m_audioCircularBuffer != null)
                m_audioCircularBuffer.SetCueOut(newCueOutPoint);

            m_bufferAccessorCueOut = newCueOutPoint;

            return (m_bufferAccessorCueOut);
        }

        public long CueIn
        {
            get
            {
                return (m_bufferAccessorCueIn);
            }
        }

        public long CueOut
        {
            get
            {
                return (m_bufferAccessorCueOut);
            }
        }

        public IMediaCircularBuffer VideoBuffer
        {
            get { return (m_videoCircularBuffer); }
        }

        public IVideoFormat VideoFormat
        {
            get { return (m_bufferDevice == null ? null : m_bufferDevice.VideoFormat); }
        }

        public IMediaSampleStore VideoSampleStore
        {
            get { return (m_bufferDevice == null ? null : m_bufferDevice.VideoSampleStore); }
        }

        public IMediaCircularBuffer AudioBuffer
        {
            get { return (m_audioCircularBuffer); }
        }

        public IAudioFormat AudioFormat
        {
            get { return (m_bufferDevice == null ? null : m_bufferDevice.AudioFormat); }
        }

        public IMediaSampleStore AudioSampleStore
        {
            get { return (m_bufferDevice == null ? null : m_bufferDevice.AudioSampleStore); }
        }

        protected override void DisposeDerived()
        {
            UnhookBufferDevice();
        }

        void HookBufferDevice(MediaStreamBufferDevice bufferDevice)
        {
            // Keep a reference on the device
            m_bufferDevice = bufferDevice;
            // A reference is taken on the device here; UnhookBufferDevice later calls Dispose on
            // it.
            m_bufferDevice.AddRef();

            // React on the ready event
            if (m_bufferDevice.AreMediaReady)
                HookCircularBuffers();
            else
                m_bufferDevice.MediaReady += OnBufferDeviceMediaReady;

            // The clock reads CueIn on every query, so later cue changes shift its time.
            m_bufferAccessorClock = new MediaBufferAccessorClock(m_bufferDevice.Clock, this);
            // The pool returns the path exposed by Path; UnhookBufferDevice removes the entry
            // again.
            m_bufferAccessorPath = MediaBufferSourcePool.Instance.AddMediaBufferSource(this);
        }

        /// <summary>
        /// Each buffer is wrapped only if not already wrapped, so repeated calls keep the existing
        /// accessors.
        /// </summary>
        void HookCircularBuffers()
        {
            // hook the video
            if (m_videoCircularBuffer == null && m_bufferDevice.VideoBuffer != null)
                m_videoCircularBuffer = new MediaCircularBufferAccessor(m_bufferDevice.VideoBuffer as MediaCircularBuffer);

            // hook the audio
            if (m_audioCircularBuffer == null && m_bufferDevice.AudioBuffer != null)
                m_audioCircularBuffer = new MediaCircularBufferAccessor(m_bufferDevice.AudioBuffer as MediaCircularBuffer);

            // apply cues that were set before the buffers existed
            if (m_bufferAccessorCueIn != 0)
                SetCueIn(m_bufferAccessorCueIn);

            if (m_bufferAccessorCueOut != long.MaxValue)
                SetCueOut(m_bufferAccessorCueOut);

            return;
        }

        void UnhookBufferDevice()
        {
            // A second disposal finds the device null and returns at once.
            if (m_bufferDevice == null)
                return;

            // The pool entry, ready handler and buffer accessors are all removed before the device
            // is disposed, so none of them still refers to it afterwards.
            MediaBufferSourcePool.Instance.RemoveMediaBufferSource(this);

            m_bufferDevice.MediaReady -= OnBufferDeviceMediaReady;
            UnhookCircularBuffers();

            m_bufferDevice.Dispose();
            m_bufferDevice = null;
        }

        void UnhookCircularBuffers()
        {
            if (m_videoCircularBuffer != null)
            {
                m_videoCircularBuffer.Destroy();
                m_videoCircularBuffer = null;
            }

            if (m_audioCircularBuffer != null)
            {
                m_audioCircularBuffer.Destroy();
                m_audioCircularBuffer = null;
            }
        }

        void OnBufferDeviceMediaReady(IMediaBufferSource sender)
        {
            // Wraps the buffers before raising this accessor's own MediaReady, so subscribers
            // already find VideoBuffer and AudioBuffer set; the event passes this accessor, not
            // the device.
            HookCircularBuffers();

            if (MediaReady != null)
                MediaReady(this);
        }
    }

    /// <summary>
    /// Device clock shifted so that the cue in reads as time zero.
    /// </summary>
    class MediaBufferAccessorClock : IClock
    {
        IClock m_bufferDeviceClock;
        MediaBufferSourceAccessor m_bufferAccessor;

        public MediaBufferAccessorClock(IClock bufferDeviceClock, MediaBufferSourceAccessor bufferAccessor)
        {
            m_bufferDeviceClock = bufferDeviceClock;
            m_bufferAccessor = bufferAccessor;
        }

        public long Time
        {
            get
            {
                // A device time of 0 stays 0 instead of becoming negative; otherwise device time
                // 5000 with cue in 2000 reads as 3000.
                if (m_bufferDeviceClock.Time == 0)
                    return 0;

                return (m_bufferDeviceClock.Time - m_bufferAccessor.CueIn);
            }
        }
    }
}
