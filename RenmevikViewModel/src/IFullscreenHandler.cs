using System.Windows;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Represents a delegate which is called when entering or leaving fullscreeb.
	/// </summary>
	/// <param name="newStateIsFullscreen"><c>true</c> if entering fullscreen, <c>false</c> otherwise.</param>
	public delegate void FullscreenChangedHandler(bool newStateIsFullscreen);

	/// <summary>
	/// Represents a delegate which is called when entering or leaving videoscreen.
	/// </summary>
	/// <param name="newStateIsVideoscreen"><c>true</c> if entering videoscreen, <c>false</c> otherwise.</param>
	public delegate void VideoscreenChangedHandler(bool newStateIsVideoscreen);

	/// <summary>
	/// Exposes de way to handle a fullscreen status. This handler is usually in the raiser part 
	/// the Shell interproject collaboration.
	/// </summary>
	public interface IFullscreenHandler
	{
		/// <summary>
		/// Enters in fullscreen mode.
		/// </summary>
		/// <param name="monitorIndex">The monitor to which the current window should be maximized. -1 to not indicate a specific monitor.</param>
		void EnterFullscreen(int monitorIndex);
		/// <summary>
		/// Leaves the fullscreen mode.
		/// </summary>
		void LeaveFullscreen();

		/// <summary>
		/// Gets a value indicating whether this instance is in complete fullscreen mode.
		/// </summary>
		/// <value><c>true</c> if this instance is fullscreen; otherwise, <c>false</c>.</value>
		bool IsFullscreen
		{
			// Unlike IsVideoscreen, this is true only for complete fullscreen mode.
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is in fullscreen for the videoScreen.
		/// </summary>
		/// <value><c>true</c> if this instance is fullscreen; otherwise, <c>false</c>.</value>
		bool IsVideoscreen
		{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is in any fullscreen mode (Fullscreen or Videoscreen).
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is fullscreen; otherwise, <c>false</c>.
		/// </value>
		bool IsAnyFullscreen
		{
			// True in either fullscreen or videoscreen mode.
			get;
		}

		/// <summary>
		/// Gets the displayed in fullscreen rectangle.
		/// </summary>
		/// <value>The fullscreen rect.</value>
		Rect FullscreenRect
		{
			// The area shown in fullscreen mode, read-only for callers.
			get;
		}

		/// <summary>
		/// Gets the index of the fullscreen monitor.
		/// </summary>
		/// <value>The index of the fullscreen monitor.</value>
		int FullscreenMonitorIndex
		{
			// EnterFullscreen accepts -1 to mean no specific monitor, so this index may be -1 too.
			get;
		}

		/// <summary>
		/// Occurs when fullscreen mode has changed.
		/// </summary>
		event FullscreenChangedHandler FullscreenChanged;

		/// <summary>
		/// Occurs when videoscreen mode has changed.
		/// </summary>
		event VideoscreenChangedHandler VideoscreenChanged;
	}
}
