using System;
using System.Collections.Generic;

namespace Renmevik.Common
{
	/// <summary>
	/// Checks arguments: each check throws the matching argument exception, or returns the checked
	/// value so the check and its use fit on one line.
	/// </summary>
	public static class Guard
	{
		/// <summary>
		/// Throws ArgumentNullException when the value is null.
		/// </summary>
		public static T ArgumentNull<T>(string argumentName, T value)
		{
			if (value == null)
				throw new ArgumentNullException(argumentName);
			return value;
		}

		/// <summary>
		/// Throws ArgumentNullException when the string is null, ArgumentException when it is empty.
		/// </summary>
		public static string ArgumentNullOrEmpty(string argumentName, string value)
		{
			if (value == null)
				throw new ArgumentNullException(argumentName);
			if (value.Length == 0)
				throw new ArgumentException("The argument must not be empty.", argumentName);
			return value;
		}

		/// <summary>
		/// Throws ArgumentNullException when the value is null, ArgumentException when it is not a T.
		/// </summary>
		public static T ArgumentNullOrWrongType<T>(string argumentName, object value)
		{
			if (value == null)
				throw new ArgumentNullException(argumentName);
			return ArgumentWrongType<T>(argumentName, value);
		}

		/// <summary>
		/// Throws ArgumentException when the value is not null and not a T.
		/// </summary>
		public static T ArgumentWrongType<T>(string argumentName, object value)
		{
			if (value == null)
				return default(T);
			if (!(value is T))
				throw new ArgumentException(string.Format("The argument must be a {0}, not a {1}.", typeof(T).Name, value.GetType().Name), argumentName);
			return (T)value;
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException when the value is below the lower bound.
		/// </summary>
		public static T ArgumentBelowLowerBound<T>(string argumentName, T value, T lowerBound) where T : IComparable<T>
		{
			if (value.CompareTo(lowerBound) < 0)
				throw new ArgumentOutOfRangeException(argumentName, value, string.Format("The argument must not be below {0}.", lowerBound));
			return value;
		}

		/// <summary>
		/// Throws ArgumentException when the value equals the invalid value.
		/// </summary>
		public static T ArgumentInvalid<T>(string argumentName, T value, T invalidValue)
		{
			if (EqualityComparer<T>.Default.Equals(value, invalidValue))
				throw new ArgumentException(string.Format("The argument must not be {0}.", invalidValue), argumentName);
			return value;
		}
	}
}
