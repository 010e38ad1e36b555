namespace Renmevik.Model.Data
{
	/// <summary>
	/// A value of type T that may change over time.
	/// </summary>
	public interface IData<T> : IData
	{
		T GetValue(DataTime time);
	}
}
