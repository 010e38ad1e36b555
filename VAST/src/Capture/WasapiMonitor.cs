/*
 * Wraps a native monitor session for one audio device and forwards its device-state and
 * meter-level reports as .NET events. Start creates and starts the monitor. If the native start
 * asks for capture, Start also opens a recording session on a recorder shared with
 * MFAudioCaptureSource and counts it under that class's static lock. Stop undoes both steps and
 * deletes the shared recorder once the count drops to zero or below. Dispose and the finalizer
 * both go through Stop.
 */
using System;

namespace VAST.Capture
{
    public class WasapiMonitor : IDisposable
    {
        /// <summary>
        /// Values can combine, so a raw state of 0x00008001 reads as Active plus
        /// DefaultDeviceChanged.
        /// </summary>
        [Flags]
        public enum DeviceState
        {
            Active = 0x00000001,
            Disabled = 0x00000002,
            NotPresent = 0x00000004,
            Unplugged = 0x00000008,
            DefaultDeviceChanged = 0x00008000
        }

        public string DeviceId { get; private set; }
        public uint MeterUpdateIntervalMs { get; set; } = 10;

        public event EventHandler<float> MeterUpdated;
        public event EventHandler<DeviceState> StateChanged;

        /// <summary>
        /// The callbacks read this to filter reports. Zero means no live session.
        /// </summary>
        private volatile int monitorSessionId;
        private int captureSession;
        /// <summary>
        /// Keeping the delegates in this field keeps them reachable for as long as this object
        /// lives, because native code cannot call back into a delegate that has been collected.
        /// </summary>
        private NativeMethods.VastDeviceMonitorCallbacks callbacks;

        public WasapiMonitor(string deviceId)
        {
            DeviceId = deviceId;
            // Set here so both delegates exist before Start passes the struct to MonCreate.
            callbacks.OnStateChanged = new NativeMethods.VastOnStateChangedCallback(onStateChanged);
            callbacks.OnVolumeUpdated = new NativeMethods.VastOnVolumeUpdateCallback(onVolumeUpdated);
        }

        ~WasapiMonitor()
        {
            Dispose();
        }

        public void Dispose()
        {
            Stop();
        }

        public void Start()
        {
            int errorCode;
            var monId = 0;
            errorCode = NativeMethods.MonCreate(DeviceId, callbacks, MeterUpdateIntervalMs, ref monId);
            // A zero id counts as failure even with error code 0, because zero is also the "no
            // session" value that Stop and the callbacks test.
            if (errorCode != 0 || monId == 0)
                throw new Exception($"Failed to create device monitor session. Error {errorCode}");

            // Stored before MonStart so that callbacks fired during the start already match.
            monitorSessionId = monId;

            var startCapture = false;
            errorCode = NativeMethods.MonStart(monitorSessionId, ref startCapture);
            if (errorCode != 0)
                throw new Exception($"Failed to start device monitor session. Error {errorCode}");

            if (startCapture)
            {
                // Counted under the same lock as the recorder's creation, so a Stop on another
                // thread cannot see a zero count and delete the recorder this session is about to
                // use; Stop deletes the shared recorder when the count reaches zero.
                lock (MFAudioCaptureSource.staticLock)
                {
                    MFAudioCaptureSource.createRecorder();
                    MFAudioCaptureSource.activeSessions++;
                }
                NativeMethods.RecCreateSession(MFAudioCaptureSource.recorder, ref captureSession);
                NativeMethods.RecSetAudioParameters(MFAudioCaptureSource.recorder, captureSession, Guid.Empty, 128000, 44100, 1);
                NativeMethods.RecSetAudioSource(MFAudioCaptureSource.recorder, captureSession, DeviceId, 1.0f);
                NativeMethods.RecStart(MFAudioCaptureSource.recorder, captureSession);
            }
        }

        public void Stop()
        {
            // Each native call is wrapped so that a failure cannot skip the count decrement or the
            // monitor release below.
            if (captureSession > 0)
            {
                try
                {
                    NativeMethods.RecStop(MFAudioCaptureSource.recorder, captureSession);
                }
                catch
                { }

                try
                {
                    NativeMethods.RecCloseSession(MFAudioCaptureSource.recorder, captureSession);
                }
                catch
                { }

                lock (MFAudioCaptureSource.staticLock)
                {
                    MFAudioCaptureSource.activeSessions--;
                    if (MFAudioCaptureSource.activeSessions <= 0)
                    {
                        MFAudioCaptureSource.deleteRecorder();
                    }
                }
                // Reset so a repeated Stop does not decrement the shared count a second time.
                captureSession = 0;
            }

            if (monitorSessionId > 0)
            {
                try
                {
                    NativeMethods.MonRelease(monitorSessionId);
                }
                catch
                { }
                // Reset so a later Stop skips the release.
                monitorSessionId = 0;
            }
        }

        /// <summary>
        /// Always returns 0. A report whose id differs from the current session, such as a late one
        /// after Stop, raises no event.
        /// </summary>
        private int onStateChanged(int sessionId, int state)
        {
            if (monitorSessionId == sessionId)
            {
                StateChanged?.Invoke(this, (DeviceState)state);
            }
            return 0;
        }

        private int onVolumeUpdated(int sessionId, float volume)
        {
            if (monitorSessionId == sessionId)
            {
                MeterUpdated?.Invoke(this, volume);
            }
            return 0;
        }
    }
}
