using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// What the drawing tools share: the event source they are activated against, the last mouse
	/// position of the gesture in progress, and the rules for ending or cancelling it.
	/// </summary>
	public abstract class DrawingToolBase
	{
		/// <summary>
		/// The surface the tool is activated against (null when not active).
		/// </summary>
		protected IDrawingEventSource m_drawingEventSource;

		private Vector2 m_lastMousePosition;

		//---------------------------------------------------------------------
		protected DrawingToolBase()
		{
			m_lastMousePosition = Vector2.Invalid();
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// A press starts a gesture: no position has been moved to yet.
		/// </summary>
		protected void DoMouseDown()
		{
			m_lastMousePosition = Vector2.Invalid();
		}

		//---------------------------------------------------------------------
		protected void DoMouseMove(Vector2 position)
		{
			m_lastMousePosition = position;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// A release ends the gesture: its positions no longer count.
		/// </summary>
		protected void DoMouseUp()
		{
			m_lastMousePosition = Vector2.Invalid();
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// The media time at which the tool edits the drawing.
		/// </summary>
		protected DataTime GetTime()
		{
			return m_drawingEventSource.GetTime();
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gives a new shape copies of the tool's attributes, its stroke thickness turned from
		/// logical pixels into model units (the same on screen at any zoom).
		/// </summary>
		protected void SetShapeAttributes(IShape shape, LineAttribute lineAttribute, FillAttribute fillAttribute)
		{
			if (lineAttribute != null)
			{
				shape.LineAttribute = lineAttribute.Clone();
				shape.LineAttribute.StrokeThickness = m_drawingEventSource.TransformLogicalPixelToModel(shape.LineAttribute.StrokeThickness);
			}
			if (fillAttribute != null)
				shape.FillAttribute = fillAttribute.Clone();
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// A copy of the tool's text attribute for a new shape, its size in model units (null for none).
		/// </summary>
		protected TextAttribute CloneTextAttribute(TextAttribute textAttribute)
		{
			if (textAttribute == null)
				return null;
			TextAttribute clone = textAttribute.Clone();
			clone.Size = m_drawingEventSource.TransformLogicalPixelToModel(clone.Size);
			return clone;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// A gesture is undone when it was cancelled (e.g. Finish before the mouse ever moved).
		/// </summary>
		protected bool MustRollback(MouseDrawingEventArgs e)
		{
			return e == null || e.IsCancelled || !e.Position.IsValid;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// The release that Finish simulates: at the last position moved to, or a cancelled one
		/// when the gesture has not moved since the press.
		/// </summary>
		protected MouseDrawingEventArgs CreateFinishMouseDrawingEventArgs()
		{
			return new MouseDrawingEventArgs(m_lastMousePosition, !m_lastMousePosition.IsValid);
		}
	}
}
