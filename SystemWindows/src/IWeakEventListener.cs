using System;

namespace System.Windows
{
	/// <summary>
	/// An object which receives the events a weak event manager delivers to it.
	/// </summary>
	public interface IWeakEventListener
	{
		/// <summary>
		/// Receives an event.
		/// </summary>
		/// <param name="managerType">The type of the manager which delivers the event.</param>
		/// <param name="sender">The object which raised the event.</param>
		/// <param name="e">The event arguments.</param>
		/// <returns>true when the listener handled the event.</returns>
		bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e);
	}
}
