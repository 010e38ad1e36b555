using Renmevik.Math;

namespace Renmevik.Model.Data
{
	public class IntConstData : ConstData<int>
	{
		public IntConstData(int value)
			: base(value)
		{
		}
	}
}
