namespace System.Windows.Input
{
	/// <summary>
	/// The modifier keys held during a key or pointer event (WPF values).
	/// </summary>
	[Flags]
	public enum ModifierKeys
	{
		None = 0,
	}
}
