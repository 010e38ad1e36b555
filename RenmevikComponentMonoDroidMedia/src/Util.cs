/*
 * Gathers small helpers: turning an Android range into the local Range type, random draws that
 * decide whether to fail, time unit conversions, and error-level logging. Reference time here
 * counts 100-nanosecond units, ten per microsecond.
 */
using System;

namespace Renmevik.Component.MonoDroidMedia
{
	public static class Util
	{
		public static Range ToRange(this Android.Util.Range auRange)
		{
			Range range = new Range() { Min = (int) auRange.Lower, Max = (int) auRange.Upper };
			return range;
		}

		static Random g_random = new Random();
		static double Impossible = -1.0;
		/// <summary>
		/// One-shot failure probability; -1 disarms it, because NextDouble never returns less than
		/// 0.
		/// </summary>
		static double g_prob0 = Impossible;
		static object g_probLock = new object();

		/// <summary>
		/// Returns true with probability p: 0 or below never fires, 1 or above always does.
		/// </summary>
		public static bool Prob(double p)
		{
			return g_random.NextDouble() < p;
		}

		// call this to preset a probabilisticly succesful failure
		public static void ResetProb(double p0)
		{ 
			g_prob0 = p0; 
		}

		/// <summary>
		/// Fires at most once for each ResetProb call, since a hit disarms it.
		/// </summary>
		public static bool Prob()
		{
			bool doFail = false;
			lock (g_probLock)
			{
				if (g_random.NextDouble() < g_prob0)
				{
					g_prob0 = Impossible;
					doFail = true;
				}
			}
			return doFail;
		}

		public static long SecsToUs(double secs)
		{
			// Adds 0.5 before truncating to round positive values; e.g. 1.0000004 s gives 1000000
			// us and 1.0000006 s gives 1000001.
			return (long)(secs * 1000000 + 0.5);
		}

		public static double UsToSecs(long us)
		{
			return ((double)us / 1000000);
		}

		public static long SecsToNs(double secs)
		{
			return (long)(secs * 1000000000 + 0.5);
		}

		public static double NsToSecs(long ns)
		{
			return ((double)ns / 1000000000);
		}

		public static long UsToReferenceTime(long useconds)
		{
			return useconds * 10;
		}

		public static long ReferenceTimeToUs(long referenceTime)
		{
			return referenceTime / 10;
		}

		public static long NsToReferenceTime(long ns)
		{
			// Truncates: 250 ns becomes 2 units, which converts back to 200 ns.
			return ns / 100;
		}

		public static long ReferenceTimeToNs(long referenceTime)
		{
			return referenceTime * 100;
		}

		public static void Log(string format, params object[] args)
		{
			string text = string.Format(format, args);
			// Every message goes out at error level under one fixed tag.
			Android.Util.Log.Error("VideoDecoder", text);
		}
	}
}
