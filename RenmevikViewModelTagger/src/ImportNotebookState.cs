namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Defines the current state of the import notebook operation on the <see cref="ImportNotebookViewModel"/>
	/// </summary>
	public enum ImportNotebookState
	{
		/// <summary>
		/// Default state
		/// </summary>
		Importing,

		/// <summary>
		/// Import was canceled or successful
		/// </summary>
		Finished
	}
}
