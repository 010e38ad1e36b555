using System;

namespace Renmevik.Common
{
	/// <summary>
	/// Creates the exceptions the components throw and attaches help data to caught ones, so a
	/// report shows what was being done when the error happened.
	/// </summary>
	public static class ExceptionFactory
	{
		/// <summary>
		/// Creates an exception with the given message.
		/// </summary>
		public static Exception CreateException(string message)
		{
			return new InvalidOperationException(message);
		}

		/// <summary>
		/// Adds a named value to the exception's Data; a name already there is overwritten.
		/// </summary>
		public static void AddHelpData(Exception exception, string name, object value)
		{
			if (exception == null)
				return;
			exception.Data[name] = value == null ? null : value.ToString();
		}
	}
}
