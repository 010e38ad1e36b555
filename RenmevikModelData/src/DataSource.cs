using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;

namespace Renmevik.Model.Data
{
	/// <summary>
	/// A data source kept in memory: its streams by tag, each holding the samples recorded while
	/// the source records.
	/// </summary>
	public class DataSource : IDataSource
	{
		private readonly Dictionary<string, DataStream> m_streams = new Dictionary<string, DataStream>();

		public DataSource(DataSourceInfo dataSourceInfo)
		{
			DataSourceInfo = dataSourceInfo;
		}

		public DataSourceInfo DataSourceInfo { get; private set; }

		/// <summary>
		/// Streams take samples only while this is set.
		/// </summary>
		public bool IsRecording { get; set; }

		public bool HasData
		{
			get { return m_streams.Values.Any(s => s.Samples.Count > 0); }
		}

		public DataStream AddDataStream(string tag, Type dataType)
		{
			DataStream stream = new DataStream(this, dataType);
			m_streams[tag] = stream;
			return stream;
		}

		public IDataStream GetDataStream(string tag)
		{
			DataStream stream;
			return m_streams.TryGetValue(tag, out stream) ? stream : null;
		}

		public void ShiftSampleTimes(long offset)
		{
			foreach (DataStream stream in m_streams.Values)
			{
				stream.ShiftSampleTimes(offset);
			}
		}

		public void WriteData(CsvWriter writer)
		{
			writer.WriteRow(new[] { "stream", "timestamp", "value" });
			foreach (KeyValuePair<string, DataStream> stream in m_streams)
			{
				foreach (KeyValuePair<long, IDataValue> sample in stream.Value.Samples)
				{
					writer.WriteRow(new[] { stream.Key, sample.Key.ToString(), Convert.ToString(sample.Value, System.Globalization.CultureInfo.InvariantCulture) });
				}
			}
		}
	}
}
