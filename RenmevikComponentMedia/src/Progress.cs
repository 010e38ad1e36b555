/*
 * Holds a current value and a total as doubles. Ratio divides them, returns 0 when the total is
 * zero and clamps the result to 0..1, so 150 of 100 gives 1 and -5 of 100 gives 0.
 */
#region using directives

using System;

#endregion

namespace Renmevik.Component.Media
{
	public struct Progress
	{
		#region Constructors

		public Progress(double current, double total)
		{
			m_current = current;
			m_total = total;
		}

		#endregion

		#region Properties

		public double Current
		{
			get
			{
				return m_current;
			}
			set
			{
				m_current = value;
			}
		}

		public double Total
		{
			get
			{
				return m_total;
			}
			set
			{
				m_total = value;
			}
		}

		public double Ratio
		{
			get
			{
				double ratio = m_total != 0.0 ? m_current / m_total : 0.0;

				if (ratio < 0.0)
				{
					return 0.0;
				}

				if (ratio > 1.0)
				{
					return 1.0;
				}

				return ratio;
			}
		}

		#endregion

		#region Private Members

		private double m_current;
		private double m_total;

		#endregion
	}
}
