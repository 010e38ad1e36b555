/*
 * Gives ConstData a string value type; TextNode keeps its Text in one.
 */
using Renmevik.Math;

namespace Renmevik.Model.Data
{
	public class StringConstData : ConstData<string>
	{
		public StringConstData(string value)
			: base(value)
		{
		}
	}
}
