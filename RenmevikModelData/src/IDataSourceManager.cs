namespace Renmevik.Model.Data
{
	/// <summary>
	/// Holds the data sources of a scene, each found by its tag, and their data streams.
	/// </summary>
	public interface IDataSourceManager
	{
		bool ContainsDataSource(string tag);
		IDataSource GetDataSource(string tag);
		IDataSource CreateDataSource(DataSourceInfo dataSourceInfo);
		void RemoveDataSource(IDataSource dataSource);
		/// <summary>
		/// Null when no stream has the tag.
		/// </summary>
		IDataStream GetDataStreamFromTag(string tag);
	}
}
