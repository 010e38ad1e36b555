using System;

namespace Renmevik.Model.Data
{
	/// <summary>
	/// A value computed by an expression of the time.
	/// </summary>
	public class DoubleExpressionData : IData<double>
	{
		#region Constructors

		public DoubleExpressionData(Func<DataTime, double> expression)
		{
			m_expression = expression;
		}
		#endregion

		#region Public methods

		public double GetValue(DataTime time)
		{
			return m_expression(time);
		}
		#endregion

		#region Member variables
		private Func<DataTime, double> m_expression;
		#endregion
	}
}
