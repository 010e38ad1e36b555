/*
 * Provides the current UTC time in DateTime ticks (100-nanosecond units) through IClock.
 */
using System;

using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia
{
	internal class Clock : IClock
	{
		public Clock()
		{
		}

		public long Time
		{
			get { return DateTime.UtcNow.Ticks; }
		}
	}
}
