namespace Renmevik.Common
{
	/// <summary>
	/// Writes values that an <see cref="IStreamReader"/> reads back in the same order.
	/// </summary>
	public interface IStreamWriter
	{
		void WriteBool(bool value);

		void WriteDouble(double value);
	}
}
