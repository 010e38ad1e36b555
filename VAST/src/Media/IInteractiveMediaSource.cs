/*
 * Extends a media source with playback control: position, rate, looping, pause, end-of-stream
 * state and flags, a cache path and a reference count, plus a SourceChanged event.
 */
using System;

using VAST.Common;

namespace VAST.Media;

public interface IInteractiveMediaSource : IMediaSource, IReferenceable, IDisposable
{
	event EventHandler SourceChanged;

	bool AllowEos { get; set; }

	string CachePath { get; set; }

	bool CanSeek { get; }

	bool CanPause { get; }

	TimeSpan Duration { get; }

	bool IsEos { get; }

	bool IsChangeable { get; }

	bool IsMonitor { get; set; }

	bool Loop { get; set; }

	double PlaybackRate { get; set; }

	TimeSpan Position { get; set; }

	int RefCount { get; }

	NewStreamEventArgs GetMediaTypeAndIndices(int streamIndex);

	void Pause();

	void QueueRequiredAction(ActionRequiredEventArgs e);
}
