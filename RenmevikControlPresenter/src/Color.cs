namespace Renmevik.Control.Presenter
{
	/// <summary>
	/// An opaque presenter colour (red, green and blue bytes), as a style gives it for a colour tag.
	/// </summary>
	public class Color
	{
		public Color(byte red, byte green, byte blue)
		{
			Red = red;
			Green = green;
			Blue = blue;
		}

		public byte Red { get; private set; }

		public byte Green { get; private set; }

		public byte Blue { get; private set; }
	}
}
