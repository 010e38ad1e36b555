/*
 * Declares the configuration an audio capture media source exposes: output format and bitrate
 * settings, the chosen capture device with its own sample rate and channel count, and device
 * listing.
 */
using System.Collections.Generic;
using VAST.Common;
using VAST.Media;

/////////////////////////////////////////////////////////////////////////////////

namespace VAST.Capture
{
	/// <summary>
	/// Interface for a specialized audio capture media source.
	/// </summary>
	public interface IAudioCaptureSource : IMediaSource
	{
		int SampleRate { get; set; }
		int Channels { get; set; }
		Codec Codec { get; set; }
		int Bitrate { get; set; }

		string DeviceId { get; set; }
		int CaptureSampleRate { get; set; }
		int CaptureChannels { get; set; }

		List<AudioCaptureDeviceDescriptor> EnumerateDevices();
	}
}
