using System;
using System.Collections.Generic;
using System.Threading;

namespace Renmevik.Common
{
	/// <summary>
	/// A consumer registered on a circular buffer: its identity and where it stands in the buffer.
	/// </summary>
	public class ConsumerRegistrationToken
	{
		#region Constructor
		internal ConsumerRegistrationToken(string threadName)
		{
			Id = Guid.NewGuid();
			ThreadName = threadName;
			Index = -1;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the identifier of the consumer.
		/// </summary>
		public Guid Id { get; private set; }

		/// <summary>
		/// Gets the name of the consumer's thread, for diagnostics.
		/// </summary>
		public string ThreadName { get; private set; }
		#endregion

		#region Internal attributes
		/// <summary>
		/// The production index of the element the consumer consumed last (-1 before the first).
		/// </summary>
		internal long Index;

		/// <summary>
		/// The events whose signal ends a wait of the consumer.
		/// </summary>
		internal readonly List<EventWaitHandle> Events = new List<EventWaitHandle>();

		/// <summary>
		/// Whether the consumer was released.
		/// </summary>
		internal bool Released;
		#endregion
	}
}
