using Renmevik.Math;

namespace Renmevik.Model.Data
{
	/// <summary>
	/// A point whose coordinates are given by two data items, each of which may be an expression.
	/// </summary>
	public class Vector2ExpressionXYData : IData<Vector2>
	{
		#region Constructors

		public Vector2ExpressionXYData(IData<double> x, IData<double> y)
		{
			X = x;
			Y = y;
		}
		#endregion

		#region Public methods

		public IData<double> X { get; set; }
		public IData<double> Y { get; set; }

		public Vector2 GetValue(DataTime time)
		{
			return new Vector2(X.GetValue(time), Y.GetValue(time));
		}
		#endregion
	}
}
