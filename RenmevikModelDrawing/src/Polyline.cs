/*
 * Defines a polyline shape as an ordered list of Vector2 data points that starts empty.
 */
using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Connected line segments through Points.
	/// </summary>
	public class Polyline : Shape, IPolyline
	{
		#region Constructors

		public Polyline()
		{
			m_points = new List<IData<Vector2>>();
		}
		#endregion

		#region IPolyline Members

		/// <summary>
		/// Returns the list itself, not a copy, so callers and the XML reader add points to it
		/// directly.
		/// </summary>
		public IList<IData<Vector2>> Points
		{
			get { return m_points; }
		}

		public override void Accept(object visitor)
		{
			if (!Visit<IPolyline>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		protected override void CloneMembers()
		{
			base.CloneMembers();
			// Replaces the list with the CloneDataList result, which Points then returns for the
			// clone.
			m_points = CloneDataList(m_points);
		}
		#endregion

		#region Member variables
		private List<IData<Vector2>> m_points;
		#endregion
	}
}
