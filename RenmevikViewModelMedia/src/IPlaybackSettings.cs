/*
 * Read-only playback settings: two play flags and an Int32 preview video source.
 */
using System;

namespace Renmevik.ViewModel.Media
{
    public interface IPlaybackSettings : ISettings
    {
        Boolean PlaylistPlayAll
        {
            get;
        }

        Boolean AutoPlay
        {
            get;
        }

        Int32 PreviewVideoSource
        {
            get;
        }
    }
}
