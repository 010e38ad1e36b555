/*
 * Contract for a media destination: Open, Start and Stop, streams registered by index with a media
 * type, packets pushed by that index, and URI rotation through NextUri, RotationPeriod and
 * UriRotated.
 */
using System;

using VAST.Common;

namespace VAST.Media;

public interface IMediaSink : IDisposable
{
	Guid UniqueId { get; set; }

	string Uri { get; set; }

	Func<string> NextUri { get; set; }

	MediaState State { get; }

	bool IsNetworkSink { get; }

	int RotationPeriod { get; set; }

	event EventHandler<ErrorEventArgs> Error;

	event EventHandler<MediaState> StateChanged;

	event EventHandler<UriRotatedEventArgs> UriRotated;

	void Open();

	void Start(bool delayedStart = false);

	void Stop();

	void AddStream(int streamIndex, MediaType mediaType);

	void PushMedia(int streamIndex, PacketBuffer sample);
}
