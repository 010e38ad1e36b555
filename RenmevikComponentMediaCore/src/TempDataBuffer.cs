using System.Collections.Generic;
using Renmevik.Model.Data;

namespace Renmevik.Component.MediaCore
{
	/// <summary>
	/// A drawing-side copy of a data item's values over a moving time window. The item is read at
	/// a fixed step (SampleInterval, 1/25 s); a sample read once is kept while it stays in the
	/// window, so a scrolling graph keeps the values it has already shown.
	/// </summary>
	public class TempDataBuffer<T> : IDataBuffer<T>
	{
		public static long SampleInterval = 400000;

		public void SetData(IData<T> data)
		{
			m_data = data;
			m_samples.Clear();
		}

		public void SetTimeRange(long startTime, long endTime)
		{
			// Drop the samples that left the window.
			List<long> outdated = null;
			foreach (long time in m_samples.Keys)
			{
				if (time < startTime || time > endTime)
				{
					if (outdated == null)
						outdated = new List<long>();
					outdated.Add(time);
				}
			}
			if (outdated != null)
			{
				foreach (long time in outdated)
					m_samples.Remove(time);
			}

			if (m_data == null || endTime < startTime)
				return;

			// Sample times are multiples of the interval, so they stay the same as the window moves.
			long first = startTime - (((startTime % SampleInterval) + SampleInterval) % SampleInterval);
			if (first < startTime)
				first += SampleInterval;
			for (long time = first; time <= endTime; time += SampleInterval)
			{
				if (!m_samples.ContainsKey(time))
				{
					m_samples[time] = m_data.GetValue(new DataTime(time, time));
				}
			}
		}

		public void Clear()
		{
			m_samples.Clear();
		}

		public IEnumerable<KeyValuePair<long, T>> Samples
		{
			get { return m_samples; }
		}

		private IData<T> m_data;
		private SortedDictionary<long, T> m_samples = new SortedDictionary<long, T>();
	}
}
