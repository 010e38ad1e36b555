using System;

namespace VAST.Media
{
    /// <summary>
    /// An error reported by a source, sink, session or player.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public string ErrorDescription { get; set; }

        /// <summary>
        /// A critical error ends the work of the one reporting it.
        /// </summary>
        public bool IsCritical { get; set; }
    }
}
