namespace System.Windows.Input
{
	/// <summary>
	/// The modifier keys held during a key or pointer event.
	/// </summary>
	[Flags]
	public enum ModifierKeys
	{
	}
}
