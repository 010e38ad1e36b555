using System;
using System.Linq;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Generic class for passing events from the audio player
    /// </summary>
    public partial class AudioEventArgs: EventArgs
    {
    }

    /// <summary>
    /// Event arguments for an exception from the audio player
    /// </summary>
    public partial class AudioExceptionEventArgs : AudioEventArgs
    {
        /// <summary>
        /// The exception that triggered this event
        /// </summary>
        public Exception ErrorException { get { return Exception; } set { Exception = value; } }
    }
}
