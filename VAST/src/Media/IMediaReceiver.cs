/*
 * Event argument types: one describes a URI's active period and its first and last timestamps, and
 * the other a requested media action with its position and rate.
 */
using System;
using VAST.Common;

namespace VAST.Media {
    public class UriRotatedEventArgs {
        public string Uri { get; set; }

        public DateTime Started { get; set; }
        public DateTime Finished { get; set; }

        /// <summary>
        /// long.MinValue marks a timestamp that was never set.
        /// </summary>
        public long FirstTimestamp { get; set; } = long.MinValue;
        public long LastTimestamp { get; set; } = long.MinValue;
    }

    public class ActionRequiredEventArgs {
        public MediaAction Action { get; set; }
        public long Position { get; set; } = long.MinValue;
        public double PlaybackRate { get; set; }
    }
}
