namespace Renmevik.Component.ReporterLib
{
	/// <summary>
	/// The severity of a message, and the threshold of a logger: a logger at a level logs the
	/// messages of that level and of every level above it in this list. None logs nothing.
	/// </summary>
	public enum LoggingLevel
	{
		None = 0,
		Error = 1,
		Warning = 2,
		Info = 3,
		Verbose = 4,
		Debug = 5
	}
}
