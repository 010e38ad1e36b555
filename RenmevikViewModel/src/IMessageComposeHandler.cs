using System;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Abstracts the creation of an email message by using a messaging application which will
	/// be presented to the user so that he confirms the sending of the message.
	/// </summary>
	public interface IMessageComposeHandler
	{
		/// <summary>
		/// Reports the error.
		/// </summary>
		/// <param name="ex">The exception to report.</param>
		void ReportError (Exception ex);

		/// <summary>
		/// Requests the technical support.
		/// </summary>
		/// <param name="ex">The exception to report in the request.</param>
		void RequestSupport (Exception ex);
	}
}
