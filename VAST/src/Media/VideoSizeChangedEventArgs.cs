/*
 * Carries the new width and height when a video's size changes.
 */
using System;

namespace VAST.Media
{
    public class VideoSizeChangedEventArgs : EventArgs
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }
}
