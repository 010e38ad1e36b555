/*
 * Contract for a media producer: Open, Start and Stop, per-stream media types by index, NewStream
 * and NewSample events for output, per-stream discard flags, and a desired output type per stream.
 */
using System;
using System.Collections.Generic;

using VAST.Common;

namespace VAST.Media;

public interface IMediaSource : IReferenceable, IDisposable
{
	Guid UniqueId { get; set; }

	string Uri { get; set; }

	MediaState State { get; }

	bool IsNetworkSource { get; }

	int StreamCount { get; }

	event EventHandler<ErrorEventArgs> Error;

	event EventHandler<NewStreamEventArgs> NewStream;

	event EventHandler<NewSampleEventArgs> NewSample;

	event EventHandler<MediaState> StateChanged;

	void Open();

	void Start();

	void Stop();

	MediaType GetMediaType(int streamIndex);

	void Discard(Dictionary<int, bool> values);

	void SetDesiredOutputType(int streamIndex, MediaType mediaType);
}
