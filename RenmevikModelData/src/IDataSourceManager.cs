namespace Renmevik.Model.Data
{
	/// <summary>
	/// Holds the data sources of a scene, each found by its tag, and their data streams.
	/// </summary>
	public interface IDataSourceManager
	{
		/// <summary>
		/// The descriptions of the data sources held, one each.
		/// </summary>
		System.Collections.Generic.IList<DataSourceInfo> DataSourceInfos { get; }
		bool ContainsDataSource(string tag);
		IDataSource GetDataSource(string tag);
		IDataSource CreateDataSource(DataSourceInfo dataSourceInfo);
		void RemoveDataSource(IDataSource dataSource);
		/// <summary>
		/// Null when no stream has the tag.
		/// </summary>
		IDataStream GetDataStreamFromTag(string tag);
		/// <summary>
		/// Moves every recorded sample of every stream by offset (in the streams' time unit), e.g.
		/// by minus the recording's start time so the samples start with the media file.
		/// </summary>
		void ShiftSampleTimes(long offset);
	}
}
