namespace Renmevik.Common
{
	/// <summary>
	/// Reads the values that an <see cref="IStreamWriter"/> wrote, in the same order.
	/// </summary>
	public interface IStreamReader
	{
		bool ReadBool();

		double ReadDouble();
	}
}
