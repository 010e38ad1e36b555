using System;
using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
	/// <summary>
	/// What a drawing visitor keeps for one drawing node between frames: the visual objects it
	/// created for the node, the points it last drew them at, the data buffers of a data graph and
	/// the node's own time. The node time runs from 0 when the node became visible (ResetTime) and
	/// advances with the time stamps of the frames that draw it (UpdateTime).
	/// </summary>
	public class DrawingObject : IDisposable
	{
		/// <summary>
		/// The most points a node type remembers (an angle has three).
		/// </summary>
		private const int PointCount = 3;

		public DrawingObject(INode drawingNode)
		{
			m_drawingNode = drawingNode;
			m_visualObjects = new List<IVisualObject>();
			m_dataBuffers = new List<IDataBuffer<double>>();
			// Invalid points differ from any drawn point, so the first frame always draws.
			m_points = new Vector2[PointCount];
			for (int i = 0; i < PointCount; i++)
			{
				m_points[i] = Vector2.Invalid();
			}
		}

		public INode DrawingNode
		{
			get { return m_drawingNode; }
		}

		public List<IVisualObject> VisualObjects
		{
			get { return m_visualObjects; }
		}

		public Vector2[] Points
		{
			get { return m_points; }
		}

		public List<IDataBuffer<double>> DataBuffers
		{
			get { return m_dataBuffers; }
		}

		public bool IsVisible
		{
			get { return m_isVisible; }
			set { m_isVisible = value; }
		}

		/// <summary>
		/// The time stamp of the last frame that drew the node.
		/// </summary>
		public long TimeStamp
		{
			get { return m_timeStamp; }
		}

		/// <summary>
		/// The node's own time: how long it has been drawn since it became visible.
		/// </summary>
		public long NodeTime
		{
			get { return m_nodeTime; }
		}

		public void ResetTime(long timeStamp)
		{
			m_timeStamp = timeStamp;
			m_nodeTime = 0;
		}

		public void UpdateTime(long timeStamp)
		{
			m_nodeTime += timeStamp - m_timeStamp;
			m_timeStamp = timeStamp;
		}

		/// <summary>
		/// Disposes the visual objects; callers remove them from their parents first.
		/// </summary>
		public void Dispose()
		{
			foreach (IVisualObject visualObject in m_visualObjects)
			{
				if (visualObject != null)
				{
					visualObject.Dispose();
				}
			}
			m_visualObjects.Clear();
			m_dataBuffers.Clear();
			m_drawingNode = null;
		}

		private INode m_drawingNode;
		private List<IVisualObject> m_visualObjects;
		private List<IDataBuffer<double>> m_dataBuffers;
		private Vector2[] m_points;
		private bool m_isVisible;
		private long m_timeStamp;
		private long m_nodeTime;
	}
}
