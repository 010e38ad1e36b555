/*
 * Declares a polyline as Vector2 data points, which the XML reader adds in order.
 */
using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	public interface IPolyline : IShape
	{
		IList<IData<Vector2>> Points { get; }
	}
}
