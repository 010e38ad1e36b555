namespace Renmevik.Model.Data
{
	/// <summary>
	/// A source of data streams, recorded from one data source device.
	/// </summary>
	public interface IDataSource
	{
		DataSourceInfo DataSourceInfo { get; }
		bool IsRecording { get; set; }
		bool HasData { get; }
		/// <summary>
		/// Null when no stream of the source has the tag.
		/// </summary>
		IDataStream GetDataStream(string tag);
		/// <summary>
		/// Moves every recorded sample of every stream by offset.
		/// </summary>
		void ShiftSampleTimes(long offset);
		/// <summary>
		/// Writes the recorded samples, one row per sample: stream tag, timestamp, value.
		/// </summary>
		void WriteData(Renmevik.Common.CsvWriter writer);
	}
}
