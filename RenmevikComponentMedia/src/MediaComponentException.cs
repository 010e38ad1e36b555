using System;

namespace Renmevik.Component.Media
{
	/// <summary>
	/// Exceptions thrown in MediaComponent.
	/// </summary>
	public class MediaComponentException : Exception
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public MediaComponentException()
		{
		}

		/// <summary>
		/// Constructor specifying the error message.
		/// </summary>
		/// <param name="message"></param>
		public MediaComponentException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor specifying the error message and the inner exception.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
		public MediaComponentException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
