/*
 * Checks how CaptureDeviceEnumeratorHelper sorts the platform's devices. Those with both video and
 * audio are cameras, audio-only ones are microphones, and a video-only device is in neither list.
 */
using System.Collections.Generic;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Tests.MediaComponent;
using Renmevik.ViewModel.Media;
using Xunit;

namespace Renmevik.Tests.MediaViewModel
{
    public class CaptureDeviceEnumeratorHelperTests
    {
        [Fact]
        public void CamerasAndMicrophonesAreToldApartAndTheBackCameraIsTheDefault()
        {
            var front = new CaptureFakes.Device { Path = "front", IsFront = true, HasVideo = true, HasAudio = true };
            var back = new CaptureFakes.Device { Path = "back", HasVideo = true, HasAudio = true };
            var silent = new CaptureFakes.Device { Path = "silent", HasVideo = true };
            var mic = new CaptureFakes.Device { Path = "mic", HasAudio = true };
            // The platform gets no recorder, since only device listing is exercised.
            var platform = CaptureFakes.Platform(null, new List<ICaptureDevice> { front, silent, back, mic });
            var helper = new CaptureDeviceEnumeratorHelper(new CaptureComponentFactory(platform, null));

            // Cameras keep the platform's order, with the video-only device dropped.
            Assert.Equal(new IVideoAudioCaptureDevice[] { front, back }, helper.AvailableVideoAudioCaptureDeviceList);
            Assert.Equal(new IAudioCaptureDevice[] { mic }, helper.AvailableAudioCaptureDeviceList);
            // The back camera is the default although the front one is listed first.
            Assert.Same(back, helper.DefaultVideoAudioCaptureDevice);
            Assert.Same(mic, helper.DefaultAudioCaptureDevice);
            // Switching cameras goes round: front, back, front; a device no longer listed restarts it.
            Assert.Same(back, helper.GetNextAvailableVideoAudioCaptureDevice(front));
            Assert.Same(front, helper.GetNextAvailableVideoAudioCaptureDevice(back));
            Assert.Same(front, helper.GetNextAvailableVideoAudioCaptureDevice(silent));
        }
    }
}
