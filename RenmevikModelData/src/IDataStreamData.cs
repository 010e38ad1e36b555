namespace Renmevik.Model.Data
{
	/// <summary>
	/// Data that shows the values of a data stream, found by the stream's tag.
	/// </summary>
	public interface IDataStreamData : IData
	{
		string DataStreamId { get; }
		IDataStream DataStream { get; set; }
	}
}
