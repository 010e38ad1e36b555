namespace Renmevik.Common
{
	/// <summary>
	/// Reports errors to the server.
	/// </summary>
	public interface IErrorServerReporter
	{
	}
}
