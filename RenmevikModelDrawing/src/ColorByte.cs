namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A colour with channels 0..255.
	/// </summary>
	public struct ColorByte
	{
		public byte R;
		public byte G;
		public byte B;
		public byte A;

		public ColorByte(byte r, byte g, byte b, byte a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}
	}
}
