namespace System.Windows
{
	/// <summary>
	/// The base of the objects a view model's command bindings converge on (a window, a view).
	/// </summary>
	public class DependencyObject
	{
	}
}
