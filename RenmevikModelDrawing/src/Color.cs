using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A colour whose channels (0..1) are data, so a colour may change over time.
	/// </summary>
	public class Color
	{
		#region Constructors

		public Color(double r, double g, double b, double a)
			: this(new DoubleConstData(r), new DoubleConstData(g), new DoubleConstData(b), new DoubleConstData(a))
		{
		}

		public Color(IData<double> r, IData<double> g, IData<double> b, IData<double> a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}
		#endregion

		#region Public methods

		public IData<double> R { get; set; }
		public IData<double> G { get; set; }
		public IData<double> B { get; set; }
		public IData<double> A { get; set; }

		/// <summary>
		/// Constant channels are copied; other channels are shared, as they are not changed
		/// through the colour.
		/// </summary>
		public Color Clone()
		{
			return new Color(CloneChannel(R), CloneChannel(G), CloneChannel(B), CloneChannel(A));
		}
		#endregion

		#region Private methods

		private static IData<double> CloneChannel(IData<double> channel)
		{
			var constChannel = channel as DoubleConstData;
			if (constChannel != null)
				return new DoubleConstData(constChannel.Value);
			return channel;
		}
		#endregion
	}
}
