namespace Renmevik.Component.Media
{
    /// <summary>
    /// Cue
    /// </summary>
    public class Cue
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Cue()
		{
		}

		#region Cue positions

		/// <summary>
		/// Cue in position
		/// </summary>
		public static long CueIn = (-1);

		/// <summary>
		/// Cue out position
		/// </summary>
		public static long CueOut = (-2);

        #endregion Cue positions
    }
}
