namespace Renmevik.Common
{
	/// <summary>
	/// Event arguments carrying one value.
	/// </summary>
	/// <typeparam name="T">The type of the value.</typeparam>
	public class EventArgs<T> : System.EventArgs
	{
		/// <summary>
		/// Builds an instance of EventArgs.
		/// </summary>
		/// <param name="value">The value the event carries.</param>
		public EventArgs(T value)
		{
			Value = value;
		}

		/// <summary>
		/// Gets the value the event carries.
		/// </summary>
		public T Value { get; private set; }
	}
}
