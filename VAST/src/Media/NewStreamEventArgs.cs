using System;
using VAST.Common;

namespace VAST.Media
{
    /// <summary>
    /// A stream that a source has found, with its index and media type.
    /// </summary>
    public class NewStreamEventArgs : EventArgs
    {
        public int StreamIndex { get; set; }

        public MediaType MediaType { get; set; }
    }
}
