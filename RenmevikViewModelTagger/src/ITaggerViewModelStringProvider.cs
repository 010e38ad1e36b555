namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Provide the resource strings necessary for the TaggerViewModel.
	/// </summary>
	public interface ITaggerViewModelStringProvider
	{
		#region Methods

		/// <summary>
		/// Returns the localized string for the given resource id.
		/// </summary>
		string GetResourceString(string id);

		#endregion Methods
	}
}
