/*
 * Contract for a media player whose input is set as a URI or as a media source object, with Play,
 * Pause and Stop, audio and video stream selection by index, capability flags, and events for
 * state changes, opening, ending, failure, seek completion and video size.
 */
using System;

using VAST.Common;

namespace VAST.Media;

public interface Player : IDisposable
{
	event EventHandler<PlayerState> CurrentStateChanged;

	event EventHandler MediaEnded;

	event EventHandler<ErrorEventArgs> MediaFailed;

	event EventHandler MediaOpened;

	event EventHandler SeekCompleted;

	event EventHandler<VideoSizeChangedEventArgs> VideoSizeChanged;

	DateTime? AbsolutePlaybackTime { get; }

	int AudioStreamCount { get; }

	int AudioStreamIndex { get; set; }

	bool CanPause { get; }

	bool CanDownload { get; }

	bool CanSeek { get; }

	PlayerState CurrentState { get; }

	Uri Source { get; set; }

	IMediaSource SourceMedia { get; set; }

	int VideoStreamCount { get; }

	int VideoStreamIndex { get; set; }

	MediaType GetAudioMediaType(int streamIndex);

	MediaType GetVideoMediaType(int streamIndex);

	void Pause();

	void Play();

	void Stop();
}

public enum PlayerState
{
	Closed,
	Opening,
	Buffering,
	Playing,
	Paused,
	Stopped,
	Error
}
