/*
 * Gives ConstData a Rect2 value type; the constructor only forwards the value.
 */
using Renmevik.Math;

namespace Renmevik.Model.Data
{
	public class Rect2ConstData : ConstData<Rect2>
	{
		public Rect2ConstData(Rect2 value)
			: base(value)
		{
		}
	}
}
