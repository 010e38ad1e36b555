using Renmevik.Common;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Implements the capcity to handle a server side error handler
	/// </summary>
	public interface IServerErrorHandler
	{
		/// <summary>
		/// Gets or sets the <see cref="IErrorServerReporter"/> which should be used 
		/// when <see cref="LogErrorOnServer"/> is set to true.
		/// </summary>
		IErrorServerReporter ErrorServerReporter { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether error must be logged on the server.
		/// </summary>
		bool LogErrorOnServer { get; set; }
	}
}
