namespace System.Windows
{
	/// <summary>
	/// A width and a height.
	/// </summary>
	public struct Size
	{
		/// <summary>
		/// Builds an instance of Size.
		/// </summary>
		public Size(double width, double height)
		{
			m_width = width;
			m_height = height;
		}

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		public double Width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		public double Height
		{
			get { return m_height; }
			set { m_height = value; }
		}

		private double m_width;
		private double m_height;
	}
}
