namespace Renmevik.ViewModel
{
	/// <summary>
	/// Indicates that a view model has a status of activated or not.
	/// </summary>
	public interface IActivatableViewModel
	{
		/// <summary>
		/// Gets a value indicating whether this viewModel is activated or not.
		/// </summary>
		/// <value><c>true</c> if this viewModel is activated; otherwise, <c>false</c>.</value>
		bool IsActivated
		{
			// Reflects the last value passed to Activate.
			get;
		}
		
		/// <summary>
		/// Activates the specified viewModel.
		/// </summary>
		/// <param name="isActivated">if set to <c>true</c> [is activated].</param>
		void Activate(bool isActivated);
	}
}
