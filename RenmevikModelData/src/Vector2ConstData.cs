/*
 * Gives ConstData a Vector2 value type; shapes wrap their points in it.
 */
using Renmevik.Math;

namespace Renmevik.Model.Data
{
	public class Vector2ConstData : ConstData<Vector2>
	{
		public Vector2ConstData(Vector2 value)
			: base(value)
		{
		}
	}
}
