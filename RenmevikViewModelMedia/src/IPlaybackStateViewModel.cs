/*
 * Declares observable playback state for a service view model. Play/pause and mute each appear
 * twice, as an Int32 state and as a Boolean. Of these, only IsMute can be set, along with Volume.
 * Positions come as video and composer values, each with a separate field position, and only
 * ComposerPosition can be set.
 */
using System;
using System.ComponentModel;

namespace Renmevik.ViewModel.Media
{
    public interface IPlaybackStateViewModel : INotifyPropertyChanged, IServiceViewModel
    {
        Boolean IsReady
        {
            get;
        }

        Boolean IsPaused
        {
            get;
        }

        Boolean IsPlaying
        {
            get;
        }

        Int32 PlayPauseState
        {
            get;
        }

        Boolean PlayPauseStateBool
        {
            get;
        }

        Double Volume
        {
            get;
            set;
        }

        Int32 MuteState
        {
            get;
        }

        Boolean IsMute
        {
            get;
            set;
        }

        Int64 VideoPosition
        {
            get;
        }

        Int64 VideoFieldPosition
        {
            get;
        }

        Int64 ComposerPosition
        {
            get;
            set;
        }

        Int64 ComposerFieldPosition
        {
            get;
        }
    }
}
