using System;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// Called when a capture view model's recording has ended; error is null when it ended normally.
    /// </summary>
    public delegate void RecordingStoppedHandler(Exception error);
}
