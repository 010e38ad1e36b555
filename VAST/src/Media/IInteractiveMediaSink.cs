/*
 * Adds seek, pause and changeability flags, a duration, an ActionRequired event and stream
 * registration from a NewStreamEventArgs descriptor to a media sink.
 */
using System;

namespace VAST.Media;

public interface IInteractiveMediaSink : IMediaSink, IDisposable
{
	bool CanSeek { get; set; }

	bool CanPause { get; set; }

	TimeSpan Duration { get; set; }

	event EventHandler<ActionRequiredEventArgs> ActionRequired;

	bool IsChangeable { get; set; }

	void AddStream(NewStreamEventArgs streamDescriptor);
}
