/*
 * Holds the capture device and record-session flag for a live document. Each property raises a
 * change notification only when its value actually changes. DeepCopyFrom copies a whole
 * configuration in and raises ConfigurationChanged once if the device or flag differs.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Tagger
{
    public class LiveDocumentConfiguration : BindableObject, ILiveDocumentConfiguration
    {
        private IVideoAudioCaptureDevice m_device;
        private bool m_recordeSession = false;

        public LiveDocumentConfiguration()
        {
        }

        /// <summary>
        /// DeepCopyFrom runs before any caller can subscribe, so ConfigurationChanged has no
        /// listeners here; only the property notifications reach existing handlers, and there are
        /// none yet either.
        /// </summary>
        public LiveDocumentConfiguration(ILiveDocumentConfiguration configuration)
        {
            DeepCopyFrom(configuration);
        }

        public IVideoAudioCaptureDevice Device
        {
            get => m_device;
            set
            {
                if (m_device == value)
                    return;

                m_device = value;
                RaisePropertyChanged(nameof(Device));
            }
        }

        public bool RecordSession
        {
            get => m_recordeSession;
            set
            {
                if (m_recordeSession == value)
                    return;
                m_recordeSession = value;
                RaisePropertyChanged(nameof(RecordSession));
            }
        }

        public event EventHandler ConfigurationChanged;

        /// <summary>
        /// hasChanged is computed before the setters run, so it compares against the old values. A
        /// null current Device always counts as a change, even when the incoming Device is null
        /// too. The argument itself must not be null, because its members are read.
        /// </summary>
        public void DeepCopyFrom(ILiveDocumentConfiguration configuration)
        {
            // only trigger a change notification if something has actually changed
            bool hasChanged = Device == null ||
                               !Device.RefersToSameCaptureDevice(configuration.Device) ||
                               RecordSession != configuration.RecordSession;

            Device = configuration.Device;
            RecordSession = configuration.RecordSession;

            if (hasChanged) ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
