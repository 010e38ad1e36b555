namespace Renmevik.Model.Data
{
	/// <summary>
	/// Data read from a recorded buffer at a time offset.
	/// </summary>
	public interface IBufferedData : IData
	{
		/// <summary>
		/// Adds delta to the offset between the node time and the buffer time.
		/// </summary>
		void ModifyOffset(long delta);
	}
}
