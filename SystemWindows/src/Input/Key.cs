namespace System.Windows.Input
{
	/// <summary>
	/// A keyboard key, as a text input handler receives it.
	/// </summary>
	public enum Key
	{
	}
}
