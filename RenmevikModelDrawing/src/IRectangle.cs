/*
 * Declares a rectangle shape by two corner points and an optional opacity.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	public interface IRectangle : IShape
	{
		IData<Vector2> P0 { get; set; }
		IData<Vector2> P1 { get; set; }
		IData<double> Opacity { get; set; }
	}
}
