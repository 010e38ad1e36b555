/*
 * Describes one media buffer element: its index, timing, flags and validity.
 */
using System;

using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    public struct MediaBufferElementInfo
    {
        public bool IsValid { get; set; }

        public long MbIndex { get; set; }

        /// <summary>
        /// TimeStamp is an alias for PresentationTime, not DecodingTime.
        /// </summary>
        public long TimeStamp
        {
            get { return (PresentationTime) ; }
        }

        public long PresentationTime { get; set; }

        public long DecodingTime { get; set; }

        public long Duration { get; set; }

        public MediaElementFlag Flags { get; set; }

        /// <summary>
        /// True when the IsIFrameFlag bit is set in Flags, whatever other bits are set.
        /// </summary>
        public bool IsIFrame
        {
            get
            {
                return ((Flags & MediaElementFlag.IsIFrameFlag) != 0);
            }
        }
    }
}
