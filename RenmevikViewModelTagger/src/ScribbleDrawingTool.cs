using Renmevik.Common;
using Renmevik.Model;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.Presenter.Model;
using System.Collections.Generic;
using Renmevik.Math;
using System;
using Renmevik.Math.Algo;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	///	DrawingTool used to draw scribbles
	/// </summary>
	public class ScribbleDrawingTool : DrawingToolBase, Tagger.IDrawingTool
	{
		private Renmevik.Model.Drawing.Polyline m_shape;
		private Vector2 m_lastPoint;
		private List<Vector2> m_points;
		private ObjectPool<List<Vector2>> m_vector2ListPool;
		/// <summary>
		/// With a threshold of zero every moved point is appended; only an identical position
		/// replaces the last point.
		/// </summary>
		private const double LENGTH_THRESHOLD = 0;
		/// <summary>
		/// Caps the raw point list; once it is exceeded the oldest point is dropped, so a long
		/// scribble loses its start.
		/// </summary>
		private const int MAX_LIMIT_NUMBER_OF_POINTS = 512;

		#region DrawingTool Members

		//---------------------------------------------------------------------
		public ScribbleDrawingTool()
			:base()
		{
			Id = DrawingToolIdsEnum.Scribble;
			m_points = new List<Vector2>();
			m_vector2ListPool = new ObjectPool<List<Vector2>>(false);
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
		public double MinSegmentLength
		{ get; set; }


		//---------------------------------------------------------------------
		public double MaxSegmentLength
		{ get; set; }

		//---------------------------------------------------------------------
		public void Activate(IDrawingEventSource drawingEventSource)
		{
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
		private void AddPoint(Vector2 position)
		{
			// if a point to add is too close to the previous one,
			// we update the previous one. It avoid to have hundred of points
			// for a single position.
			if (System.Math.Abs((m_lastPoint - position).Length()) > LENGTH_THRESHOLD)
			{
				m_points.Add(position);
				m_lastPoint = position;

				// to avoid to have an infinite renderitem list in scribble.
				if (m_points.Count > MAX_LIMIT_NUMBER_OF_POINTS)
				{
					// RemoveAt(0) shifts the whole list, costing time linear in the cap on each
					// added point past it.
					m_points.RemoveAt(0);
				}
			}
			else
			{
				// With only the start pair or fewer, points are never overwritten, so the first
				// segment keeps both ends.
				if (m_points.Count > 1)
					m_points[m_points.Count - 1] = position;
			}
		}


		//---------------------------------------------------------------------
		private void m_drawingEventSource_MouseDown(object sender, MouseDrawingEventArgs e)
		{
			DoMouseDown();

			m_shape = new Renmevik.Model.Drawing.Polyline();
			m_points.Clear();

			// We add two points because line segments are represented by 2 points
			m_points.Add(e.Position);
			m_points.Add(e.Position);
			m_lastPoint = e.Position;
		
			if (LineAttribute != null)
			{
				m_shape.LineAttribute = LineAttribute.Clone();
				m_shape.LineAttribute.StrokeThickness = m_drawingEventSource.TransformLogicalPixelToModel(m_shape.LineAttribute.StrokeThickness);
			}

			if (FillAttribute != null)
				m_shape.FillAttribute = FillAttribute.Clone();

			// Unlike the other tools this pushes with false; the flag's effect is defined by the
			// event source.
			m_drawingEventSource.PushDocument(false);
			m_drawingEventSource.AddShape(m_shape);
		}

		//---------------------------------------------------------------------
		private void m_drawingEventSource_MouseMove(object sender, MouseDrawingEventArgs e)
		{
			// Don't work if we didn't process the first event
			if (m_shape == null)
				return;

			DoMouseMove(e.Position);

			AddPoint(e.Position);

			// The shape's points are updated and committed by the smoothing process.
			SmoothPolyline();
		}

		//---------------------------------------------------------------------
		private void m_drawingEventSource_MouseUp(object sender, MouseDrawingEventArgs e)
		{
			// Don't work if we didn't process the first event
			if (m_shape == null)
				return;

			DoMouseUp();

			AddPoint(e.Position);

			// The shape's points are updated and committed by the smoothing process.
			SmoothPolyline();

			// Set this invalid to indicate the next MouseDown will restart a new scribble.
			m_lastPoint.IsValid = false;

			// A cancelled scribble, or one with fewer than two raw points, is undone. Otherwise
			// the smoothed points already committed are kept and no selection tool is pushed.
			if (MustRollback(e) || m_points.Count < 2)
			{
				// Cancel the tag if the user aborted it with the mouse
				m_drawingEventSource.Rollback();
				m_shape = null;
			}
			else
			{
				m_drawingEventSource.Commit();
				m_shape = null;
			}
		}

		//---------------------------------------------------------------------
		private void SmoothPolyline()
		{
			if (m_shape == null)
				return;

			// The raw points are never changed by smoothing; each pass rebuilds the shape from the
			// full raw list.
			var points = m_points;

			// The three temporary lists come from a pool and go back to it, cleared, after every
			// pass, so no list is allocated per mouse move.
			var tmpPoints1 = m_vector2ListPool.RequestObject();
			var tmpPoints2 = m_vector2ListPool.RequestObject();
			var newPoints = m_vector2ListPool.RequestObject();

			var polylineSmoother = new PolylineSmoother();

			// Do smoothing in three steps
			// 1. Apply the minimum segment length constraint
			polylineSmoother.ApplyMinSegmentLengthConstraint(points, tmpPoints1, MinSegmentLength);

			// 2. Apply the maximum segment length constraint
			polylineSmoother.ApplyMaxSegmentLengthConstraint(tmpPoints1, tmpPoints2, MaxSegmentLength);

			// 3. Apply double average smoothing
			polylineSmoother.Smooth(tmpPoints2, newPoints, true);

			// Update drawing model
			lock (m_shape)
			{
				int currentPolylineSize = m_shape.Points.Count;
				int newPolylineSize = newPoints.Count;

				// Existing point data is updated in place at time zero, then the list is grown or
				// trimmed to the new count, e.g. 10 old points and 12 new ones give 10 updates and
				// 2 appends.
				for (int index = 0, size = System.Math.Min(currentPolylineSize, newPolylineSize); index < size; index++)
				{
					Vector2 point = newPoints[index];
					DataHelper.SetValue(m_shape.Points[index], Model.Data.DataTime.Zero, point);
				}

				if (currentPolylineSize < newPolylineSize)
				{
					for (int index = currentPolylineSize; index < newPolylineSize; index++)
					{
						Vector2 point = newPoints[index];
						m_shape.Points.Add(new Vector2ConstData(point));
					}
				}
				else if (currentPolylineSize > newPolylineSize)
				{
					// Points is an IList (no RemoveRange): the surplus is removed from the end.
					for (int index = currentPolylineSize - 1; index >= newPolylineSize; index--)
						m_shape.Points.RemoveAt(index);
				}

				// Free temporary lists
				newPoints.Clear();
				tmpPoints1.Clear();
				tmpPoints2.Clear();
				m_vector2ListPool.ReleaseObject(newPoints);
				m_vector2ListPool.ReleaseObject(tmpPoints1);
				m_vector2ListPool.ReleaseObject(tmpPoints2);

				m_shape.Commit();
			}
		}


	}
}
