namespace System.Windows
{
	/// <summary>
	/// An x and y coordinate pair.
	/// </summary>
	public struct Point
	{
		/// <summary>
		/// Builds an instance of Point.
		/// </summary>
		public Point(double x, double y)
		{
			m_x = x;
			m_y = y;
		}

		/// <summary>
		/// Gets or sets the x coordinate.
		/// </summary>
		public double X
		{
			get { return m_x; }
			set { m_x = value; }
		}

		/// <summary>
		/// Gets or sets the y coordinate.
		/// </summary>
		public double Y
		{
			get { return m_y; }
			set { m_y = value; }
		}

		private double m_x;
		private double m_y;
	}
}
