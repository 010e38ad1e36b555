using System;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// A character typed on the drawing surface.
	/// </summary>
	public class CharEventArgs : EventArgs
	{
		public CharEventArgs(char character)
		{
			Char = character;
		}

		public char Char { get; private set; }
	}
}
