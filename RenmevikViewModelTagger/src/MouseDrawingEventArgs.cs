using System;
using Renmevik.Math;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// A mouse (or touch) gesture on the drawing surface, at a position in model space. A cancelled
	/// gesture (IsCancelled) makes a drawing tool roll back what it started.
	/// </summary>
	public class MouseDrawingEventArgs : EventArgs
	{
		public MouseDrawingEventArgs(Vector2 position)
			: this(position, false)
		{
		}

		public MouseDrawingEventArgs(Vector2 position, bool isCancelled)
		{
			Position = position;
			IsCancelled = isCancelled;
		}

		public Vector2 Position { get; private set; }

		public bool IsCancelled { get; private set; }
	}
}
