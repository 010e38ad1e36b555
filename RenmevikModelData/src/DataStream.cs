using System;
using System.Collections.Generic;

namespace Renmevik.Model.Data
{
	/// <summary>
	/// The samples of one stream of a data source, in the order received; a value comes in only
	/// while its source records and, after FreezeAfter, only up to the frozen time.
	/// </summary>
	public class DataStream : IDataStream
	{
		private readonly IDataSource m_source;
		private long m_frozenAfter = long.MaxValue;

		public DataStream(IDataSource source, Type dataType)
		{
			m_source = source;
			DataType = dataType;
			Samples = new List<KeyValuePair<long, IDataValue>>();
		}

		public Type DataType { get; private set; }

		public List<KeyValuePair<long, IDataValue>> Samples { get; private set; }

		public void AddDataValue(long timestamp, IDataValue value)
		{
			if (!m_source.IsRecording || timestamp > m_frozenAfter)
			{
				return;
			}
			Samples.Add(new KeyValuePair<long, IDataValue>(timestamp, value));
		}

		public void FreezeAfter(long timestamp)
		{
			m_frozenAfter = timestamp;
		}

		public void ShiftSampleTimes(long offset)
		{
			for (int i = 0; i < Samples.Count; i++)
			{
				Samples[i] = new KeyValuePair<long, IDataValue>(Samples[i].Key + offset, Samples[i].Value);
			}
			if (m_frozenAfter != long.MaxValue)
			{
				m_frozenAfter += offset;
			}
		}
	}
}
