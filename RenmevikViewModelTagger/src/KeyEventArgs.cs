using System;
using System.Windows.Input;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// A key pressed or released (including the virtual keyboard's keys).
	/// </summary>
	public class KeyEventArgs : EventArgs
	{
		public KeyEventArgs(Key key, ModifierKeys modifiers)
		{
			Key = key;
			Modifiers = modifiers;
		}

		public Key Key { get; private set; }

		public ModifierKeys Modifiers { get; private set; }
	}
}
