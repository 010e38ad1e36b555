namespace System.Windows.Input
{
	/// <summary>
	/// A keyboard key, as a text input handler receives it (the keys it edits with, by their WPF
	/// values).
	/// </summary>
	public enum Key
	{
		None = 0,
		Back = 2,
		Enter = 6,
		Escape = 13,
		End = 21,
		Home = 22,
		Left = 23,
		Right = 25,
		Delete = 32,
	}
}
