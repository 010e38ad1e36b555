/*
 * Declares the audio codec list, the event arguments and delegates that report audio exceptions to
 * listeners, and the audio player's states.
 */
using System;

namespace Renmevik.Component.Media
{
    public enum AudioFormatType
    {
        LinearPCM = 0,
        /// <summary>
        /// Members after LinearPCM number upward from 1, so UNDEFINED is 6; any stored or compared
        /// integer depends on this order.
        /// </summary>
        AAC,
        MPEGLayer1,
        G711,
        G726,
        Others,
        UNDEFINED
    }

    #region Audio Event
    public partial class AudioEventArgs : EventArgs
    {
    }

    public partial class AudioExceptionEventArgs : AudioEventArgs
    {
        public AudioExceptionEventArgs(Exception ex)
        {
            Exception = ex;
        }

        public Exception Exception
        {
            get;
            set;
        }
    }
    public delegate void AudioEventHandler(object sender, AudioEventArgs e);
    public delegate void AudioExceptionEventHandler(object sender, AudioExceptionEventArgs e);

    #endregion


    #region Audio Player

    /// <summary>
    /// Stop shares the value 0 with Stopped, so both names compare equal and a switch can list only
    /// one of them.
    /// </summary>
    public enum AudioPlayerState
    {
        NotInit = -1,
        Stopped = 0,
        Playing = 1,
        /// <summary>
        /// The audio player's names: Stop is Stopped; Error follows a media failure.
        /// </summary>
        Stop = Stopped,
        Error = 2
    }

    #endregion
}
