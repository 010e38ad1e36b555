namespace Renmevik.ViewModel
{
	/// <summary>
	/// Indicates that a viewModel has a status of editing or not.
	/// </summary>
	public interface IEditableViewModel
	{
		/// <summary>
		/// Gets a value indicating whether the view model is in editing mode or not.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the view model is in editing mode, <c>false</c> 		otherwise.
		/// </value>
		bool IsInEditingMode
		{
			// Changes only through EnterEditingMode and LeaveEditingMode.
			get;
		}

		/// <summary>
		/// Tells the view to enter in editing mode.
		/// </summary>
		void EnterEditingMode();
		/// <summary>
		/// Tells the view to leave editing mode.
		/// </summary>
		void LeaveEditingMode();
	}
}
