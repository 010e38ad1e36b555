namespace Renmevik.Common
{
	/// <summary>
	/// Handles the end (completion or failure) of a background worker's work.
	/// </summary>
	public delegate void BackgroundWorkHandler(IBackgroundWorker worker);

	/// <summary>
	/// Handles the change of one of a background worker's properties.
	/// </summary>
	public delegate void BackgroundWorkModifiedHandler(IBackgroundWorker worker, string propertyName);
}
