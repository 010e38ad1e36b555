namespace Renmevik.Common
{
	/// <summary>
	/// Converts between seconds and reference time, the media time unit of 100 nanoseconds (the
	/// unit of DateTime ticks): one second is 10,000,000 reference time units.
	/// </summary>
	public static class TimeConversion
	{
		/// <summary>
		/// The number of reference time units in a second.
		/// </summary>
		public const long ReferenceTimeUnitsPerSecond = 10000000L;

		/// <summary>
		/// The factor from seconds to reference time units.
		/// </summary>
		public const long SecondToReferenceTimeFactor = ReferenceTimeUnitsPerSecond;

		/// <summary>
		/// Converts seconds to reference time, rounded to the nearest unit.
		/// </summary>
		public static long SecondsToReferenceTime(double seconds)
		{
			return (long)System.Math.Round(seconds * SecondToReferenceTimeFactor);
		}

		/// <summary>
		/// Converts reference time to seconds.
		/// </summary>
		public static double ReferenceTimeToSeconds(this long referenceTime)
		{
			return (double)referenceTime / SecondToReferenceTimeFactor;
		}
	}
}
