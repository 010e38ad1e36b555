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
	}
}
