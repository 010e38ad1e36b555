using System;
using VAST.Common;

namespace VAST.Media
{
    /// <summary>
    /// A media sample from a source. The handler adds its own reference to keep the sample.
    /// </summary>
    public class NewSampleEventArgs : EventArgs
    {
        public PacketBuffer Sample { get; set; }
    }
}
