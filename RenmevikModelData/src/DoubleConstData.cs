/*
 * Gives ConstData a double value type; the constructor only forwards the value.
 */
using Renmevik.Math;

namespace Renmevik.Model.Data
{
	public class DoubleConstData : ConstData<double>
	{
		public DoubleConstData(double value)
			: base(value)
		{
		}
	}
}
