using System;
using Renmevik.Math;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The on-screen keyboard was shown or hidden; KeyboardRect is the area it covers.
	/// </summary>
	public class KeyboardEventArgs : EventArgs
	{
		public KeyboardEventArgs(bool isVisible, Rect2 keyboardRect)
		{
			IsVisible = isVisible;
			KeyboardRect = keyboardRect;
		}

		public bool IsVisible { get; private set; }

		public Rect2 KeyboardRect { get; private set; }
	}
}
