using System;

namespace Renmevik.Common
{
	/// <summary>
	/// Reports an error to the user.
	/// </summary>
	public interface IErrorReporter
	{
		void ReportException(Exception exception);
	}
}
