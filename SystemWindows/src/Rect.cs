namespace System.Windows
{
	/// <summary>
	/// A rectangle: its top left corner, width and height.
	/// </summary>
	public struct Rect
	{
		/// <summary>
		/// Gets or sets the x coordinate of the left side.
		/// </summary>
		public double X { get; set; }

		/// <summary>
		/// Gets or sets the y coordinate of the top side.
		/// </summary>
		public double Y { get; set; }

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		public double Width { get; set; }

		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		public double Height { get; set; }
	}
}
