namespace Renmevik.Model.Data
{
	/// <summary>
	/// Untyped view of a data item, as the data property visitors see it.
	/// </summary>
	public interface IData
	{
	}
}
