/*
 * Lets the user drag out a rectangle from two opposite corners. MouseDown places both corners at
 * the press point, copies the tool's attributes, pushes the document and adds the shape. MouseMove
 * moves corner P1 to the pointer and commits the shape. MouseUp sets P1 once more, then rolls back
 * when MustRollback says so or the diagonal is shorter than 1.0. Otherwise it commits and hands
 * the rectangle to the selection tool. Handlers are wired by Activate, and m_shape being non-null
 * marks a drag in progress.
 */
using Renmevik.Common;
using Renmevik.Model;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.Presenter.Model;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	///	DrawingTool used to draw rectangles
	/// </summary>
	public class RectangleDrawingTool : DrawingToolBase, Tagger.IDrawingTool
	{
		/// <summary>
		/// The rectangle being dragged, or null when no drag is in progress; IsWorking reports
		/// exactly this.
		/// </summary>
		private Renmevik.Model.Drawing.Rectangle m_shape;
		/// <summary>
		/// The test is on the diagonal, not on each side. Corners (0,0) and (0.8,0.5) give a
		/// diagonal of about 0.94, so the rectangle is rolled back.
		/// </summary>
		private const double LENGTH_THRESHOLD = 1.0;
		
		#region DrawingTool Members

		//---------------------------------------------------------------------
		public RectangleDrawingTool()
			:base()
		{
			Id = DrawingToolIdsEnum.Rectangle;
		}
		
		//---------------------------------------------------------------------
		public LineAttribute LineAttribute
		{ get; set; }

		//---------------------------------------------------------------------
		public FillAttribute FillAttribute
		{ get; set; }

		//---------------------------------------------------------------------
		public DrawingToolIdsEnum Id
		{
			get;
			private set;
		}

		//---------------------------------------------------------------------
		public void Activate(IDrawingEventSource drawingEventSource)
		{
			// Unsubscribing from the previous source first prevents duplicate handlers, and a null
			// argument only detaches the tool.
			if (m_drawingEventSource != null)
			{
				m_drawingEventSource.MouseDown -= new MouseDrawingEventHandler(m_drawingEventSource_MouseDown);
				m_drawingEventSource.MouseUp -= new MouseDrawingEventHandler(m_drawingEventSource_MouseUp);
				m_drawingEventSource.MouseMove -= new MouseDrawingEventHandler(m_drawingEventSource_MouseMove);
			}

			m_drawingEventSource = drawingEventSource;

			if (m_drawingEventSource != null)
			{
				m_drawingEventSource.MouseDown += new MouseDrawingEventHandler(m_drawingEventSource_MouseDown);
				m_drawingEventSource.MouseUp += new MouseDrawingEventHandler(m_drawingEventSource_MouseUp);
				m_drawingEventSource.MouseMove += new MouseDrawingEventHandler(m_drawingEventSource_MouseMove);
			}
		}

		//---------------------------------------------------------------------
		public void Finish()
		{
			// Finish what is currently done
			m_drawingEventSource_MouseUp(null, CreateFinishMouseDrawingEventArgs());

			// Abort all that wasn't confirmed
			m_shape = null;
		}

		//---------------------------------------------------------------------
		public bool IsWorking
		{
			get
			{
				return m_shape != null;
			}
		}
		#endregion

		//---------------------------------------------------------------------
		private void m_drawingEventSource_MouseDown(object sender, MouseDrawingEventArgs e)
		{
			DoMouseDown();

			// Both corners start at the press point; P0 stays fixed as the anchor corner.
			m_shape = new Renmevik.Model.Drawing.Rectangle(e.Position, e.Position);

			if (LineAttribute != null)
			{
				m_shape.LineAttribute = LineAttribute.Clone();
				// The stroke thickness is converted from logical pixels to model units on the
				// clone, so the tool's LineAttribute keeps its configured value.
				m_shape.LineAttribute.StrokeThickness = m_drawingEventSource.TransformLogicalPixelToModel(m_shape.LineAttribute.StrokeThickness);
			}

			if (FillAttribute != null)
				m_shape.FillAttribute = FillAttribute.Clone();

			// The document is pushed before the shape is added, and MouseUp finishes the step with
			// Rollback or Commit.
			m_drawingEventSource.PushDocument(true);
			m_drawingEventSource.AddShape(m_shape);
		}

		//---------------------------------------------------------------------
		private void m_drawingEventSource_MouseMove(object sender, MouseDrawingEventArgs e)
		{
			// Don't work if we didn't process the first event
			if (m_shape == null)
				return;

			DoMouseMove(e.Position);

			DataTime time = GetTime();

			DataHelper.SetValue(m_shape.P1, time, e.Position);

			m_shape.Commit();
		}

		//---------------------------------------------------------------------
		private void m_drawingEventSource_MouseUp(object sender, MouseDrawingEventArgs e)
		{
			// Don't work if we didn't process the first event
			if (m_shape == null)
				return;

			DoMouseUp();

			DataTime time = GetTime();

			// Setting P1 here makes the release position count even when no move arrived after the
			// press.
			DataHelper.SetValue(m_shape.P1, time, e.Position);

			if (MustRollback(e) || System.Math.Abs((m_shape.P1.GetValue(time) - m_shape.P0.GetValue(time)).Length()) < LENGTH_THRESHOLD)
			{
				// Cancel the tag if the user aborted it with the mouse
				m_drawingEventSource.Rollback();
				// Clearing the shape ends the drag, so later events are ignored until the next
				// MouseDown.
				m_shape = null;
			}
			else
			{
				m_shape.Commit();
				m_drawingEventSource.Commit();

				// Shortcut to selection tool to allow edit of the shape just created
				var shape = m_shape;
				// The shape is cleared before PushSelectionTool, so IsWorking is already false
				// when the selection tool receives the rectangle.
				m_shape = null;
				m_drawingEventSource.PushSelectionTool(shape);
			}
		}
	}
}
