namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// The names of the <see cref="IPresenterItemViewModel"/> properties, as PropertyChanged raises them.
	/// </summary>
	public static class IPresenterItemViewModelNames
	{
		public const string IsSelected = nameof(IPresenterItemViewModel.IsSelected);
	}
}
