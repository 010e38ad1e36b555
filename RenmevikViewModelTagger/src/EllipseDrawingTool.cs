/*
 * Lets the user drag out an ellipse. MouseDown creates an ellipse centred on the press point with
 * radius (0,0), pushes the event source's document and adds the shape. Each MouseMove sets the
 * radius to the absolute per-axis distance from the centre and commits the shape. MouseUp applies
 * the same radius once more, then either rolls the document back (when MustRollback says so or the
 * radius vector is shorter than 1.0) or commits and hands the shape to the selection tool. The
 * handlers only run after Activate, and m_shape being non-null marks a drag in progress.
 */
using Renmevik.Common;
using Renmevik.Model;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.Presenter.Model;
using Renmevik.Math;
using System;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	///	DrawingTool used to draw Ellipses
	/// </summary>
	public class EllipseDrawingTool : DrawingToolBase, Tagger.IDrawingTool
	{
		/// <summary>
		/// The ellipse being dragged. It is set by MouseDown and cleared by MouseUp or Finish, and
		/// every handler other than MouseDown ignores events while it is null.
		/// </summary>
		private Renmevik.Model.Drawing.Ellipse m_shape;
		/// <summary>
		/// Minimum length of the radius vector at release. For example, releasing at offset (0.6,
		/// 0.6) from the centre gives a length of about 0.85, so the ellipse is rolled back.
		/// </summary>
		private const double LENGTH_THRESHOLD = 1.0;
		
		#region DrawingTool Members

		//---------------------------------------------------------------------
		public EllipseDrawingTool()
			:base()
		{
			Id = DrawingToolIdsEnum.Ellipse;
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
			// Handlers are detached from the previous source before the new one is stored, so
			// reactivating never leaves duplicate subscriptions, and passing null simply detaches
			// the tool.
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

			// The centre is fixed at the press point for the whole drag; only Radius changes
			// afterwards.
			m_shape = new Renmevik.Model.Drawing.Ellipse(e.Position, new Vector2(0, 0));

			if (LineAttribute != null)
			{
				m_shape.LineAttribute = LineAttribute.Clone();
				// The thickness is configured in logical pixels and converted to model units on
				// the clone, leaving the tool's own LineAttribute unchanged.
				m_shape.LineAttribute.StrokeThickness = m_drawingEventSource.TransformLogicalPixelToModel(m_shape.LineAttribute.StrokeThickness);
			}

			if (FillAttribute != null)
				m_shape.FillAttribute = FillAttribute.Clone();

			// The document is pushed before the shape is added; MouseUp later closes this step
			// with either Rollback or Commit.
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

			// The radius per axis is the absolute offset from the centre, so the drag direction
			// does not matter: centre (10,10) and mouse (4,13) give delta (-6,3), which becomes
			// radius (6,3).
			Vector2 delta = e.Position - m_shape.Center.GetValue(time);
			delta.X = System.Math.Abs(delta.X);
			delta.Y = System.Math.Abs(delta.Y);

			DataHelper.SetValue(m_shape.Radius, time, delta);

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

			// This repeats the MouseMove computation, so the release position counts even when no
			// move arrived after the press.
			Vector2 delta = e.Position - m_shape.Center.GetValue(time);
			delta.X = System.Math.Abs(delta.X);
			delta.Y = System.Math.Abs(delta.Y);

			DataHelper.SetValue(m_shape.Radius, time, delta);

			if (MustRollback(e) || System.Math.Abs(delta.Length()) < LENGTH_THRESHOLD)
			{
				// Cancel the tag if the user aborted it with the mouse
				m_drawingEventSource.Rollback();
				// Clearing the shape makes IsWorking false, so later MouseMove and MouseUp events
				// are ignored.
				m_shape = null;
			}
			else
			{
				m_shape.Commit();
				m_drawingEventSource.Commit();

				// Shortcut to selection tool to allow edit of the shape just created
				var shape = m_shape;
				// The shape is cleared before the handover, so this tool is already idle when
				// PushSelectionTool runs.
				m_shape = null;
				m_drawingEventSource.PushSelectionTool(shape);
			}
		}
	}
}
