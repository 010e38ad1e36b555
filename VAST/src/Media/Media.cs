/*
 * Enumerations of media actions and of media lifecycle states, including Error.
 */
namespace VAST.Media;

public enum MediaAction
{
	None,
	Play,
	Pause,
	Seek
}

public enum MediaState
{
	Initialized,
	Opening,
	Opened,
	Started,
	Paused,
	Stopped,
	Closed,
	Error
}
