/*
 * Lets the user drag out a straight line. MouseDown creates a line with both endpoints at the
 * press point, copies the tool's attributes onto it, lets OnShapeCreated adjust it, then pushes
 * the document and adds the line. MouseMove moves only P1 to the pointer and commits the shape.
 * MouseUp does the same, then rolls back when MustRollback says so or the line is shorter than
 * 0.5. Otherwise it commits and hands the line to the selection tool. A derived tool can reuse
 * this flow under its own Id through the protected constructor.
 */
using Renmevik.Common;
using Renmevik.Model;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.Presenter.Model;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	///	DrawingTool used to draw lines
	/// </summary>
	public class LineDrawingTool : DrawingToolBase, Tagger.IDrawingTool
	{
		/// <summary>
		/// The line being dragged. It is non-null only between a processed MouseDown and the
		/// following MouseUp or Finish, and IsWorking reports exactly that.
		/// </summary>
		private Renmevik.Model.Drawing.Line m_shape;
		/// <summary>
		/// Minimum distance from P0 to P1 at release. For example, P0 (0,0) and a release at
		/// (0.3,0.3) give a length of about 0.42, so the line is rolled back.
		/// </summary>
		private const double LENGTH_THRESHOLD = 0.5;
		
		#region DrawingTool Members

		//---------------------------------------------------------------------
		public LineDrawingTool()
			:base()
		{
			Id = DrawingToolIdsEnum.Line;
		}

		//---------------------------------------------------------------------
		protected LineDrawingTool(DrawingToolIdsEnum id)
			:base()
		{
			// Derived tools pass their own Id here; the rest of the drawing behaviour is inherited
			// unchanged.
			Id = id;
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
			// The old source is unsubscribed before switching, so no handlers are duplicated, and
			// a null source leaves the tool detached.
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

			// Both endpoints start at the press point, so the line has zero length until the
			// pointer moves.
			m_shape = new Renmevik.Model.Drawing.Line(e.Position, e.Position);

			if (LineAttribute != null)
			{
				m_shape.LineAttribute = LineAttribute.Clone();
				// The stroke thickness is converted from logical pixels to model units on the
				// clone, so the tool's LineAttribute keeps its configured value.
				m_shape.LineAttribute.StrokeThickness = m_drawingEventSource.TransformLogicalPixelToModel(m_shape.LineAttribute.StrokeThickness);
			}

			if (FillAttribute != null)
				m_shape.FillAttribute = FillAttribute.Clone();

			// The hook runs after the attributes are set and before the line is added, so a
			// derived tool sees the configured shape and its changes are already present when the
			// line enters the document.
			OnShapeCreated(m_shape);
		
			// The document is pushed before AddShape; MouseUp ends this step with either Rollback
			// or Commit.
			m_drawingEventSource.PushDocument(true);
			m_drawingEventSource.AddShape(m_shape);
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Lets a derived tool finish the new line before it goes into the document.
		/// </summary>
		protected virtual void OnShapeCreated(Renmevik.Model.Drawing.Line shape)
		{
		}

		//---------------------------------------------------------------------
		private void m_drawingEventSource_MouseMove(object sender, MouseDrawingEventArgs e)
		{
			// Don't work if we didn't process the first event
			if (m_shape == null)
				return;

			DoMouseMove(e.Position);

			DataTime time = GetTime();

			// Only P1 follows the pointer; P0 stays at the press point.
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

			DataHelper.SetValue(m_shape.P1, time, e.Position);

			// The length is measured between the endpoints as stored at the same time that was
			// just written, so the release position is included.
			if (MustRollback(e) || System.Math.Abs((m_shape.P1.GetValue(time) - m_shape.P0.GetValue(time)).Length()) < LENGTH_THRESHOLD)
			{
				// Cancel the tag if the user aborted it with the mouse
				m_drawingEventSource.Rollback();
				// Clearing the shape makes IsWorking false, so stray moves after the abort are
				// ignored.
				m_shape = null;
			}
			else
			{
				m_shape.Commit();
				m_drawingEventSource.Commit();

				// Shortcut to selection tool to allow edit of the shape just created
				var shape = m_shape;
				// The field is cleared before PushSelectionTool, so this tool is idle by the time
				// selection takes over the new line.
				m_shape = null;
				m_drawingEventSource.PushSelectionTool(shape);
			}
		}
	}

}
