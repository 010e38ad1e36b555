/*
 * Pairs a frame rate with a video bit rate in kbps; both values stay writable after construction.
 */
#region using directives


#endregion

namespace Renmevik.Component.Media
{
	public class FrameRateToVideoKbps
	{
		#region Constructors

		public FrameRateToVideoKbps(double frameRate, int videoKbps)
		{
			FrameRate = frameRate;
			VideoKbps = videoKbps;
		}

		#endregion

		#region Properties

		public double FrameRate
		{
			get;
			set;
		}

		public int VideoKbps
		{
			get;
			set;
		}

		#endregion
	}
}
