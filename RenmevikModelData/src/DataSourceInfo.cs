namespace Renmevik.Model.Data
{
	/// <summary>
	/// Describes a data source; its Tag names the source within a data source manager.
	/// </summary>
	public class DataSourceInfo
	{
		public string Tag { get; set; }
	}
}
