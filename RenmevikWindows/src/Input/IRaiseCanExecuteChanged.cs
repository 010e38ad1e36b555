namespace Renmevik.Windows.Input
{
	/// <summary>
	/// A command whose CanExecuteChanged event can be raised from outside.
	/// </summary>
	public interface IRaiseCanExecuteChanged
	{
		void RaiseCanExecuteChanged();
	}
}
