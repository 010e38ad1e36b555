/*
 * Declares a line shape: two Vector2 data endpoints and an arrow attribute for each end.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	public interface ILine : IShape
	{
		IData<Vector2> P0 { get; set; }
		IData<Vector2> P1 { get; set; }
		ArrowAttribute BeginArrowAttribute { get; set; }
		ArrowAttribute EndArrowAttribute { get; set; }
	}
}
