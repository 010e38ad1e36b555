namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Determines how the sector marker are displayed on the timeline.
	/// </summary>
	public enum SectorMarkerDisplayMode
	{
		/// <summary>
		/// Marker are hidden
		/// </summary>
		Hidden,

		/// <summary>
		/// Marker contain a line and two triangles to indicate the start and the end
		/// </summary>
		Line,

		/// <summary>
		/// Marker just contain a single icon
		/// </summary>
		Icon
	}
}
