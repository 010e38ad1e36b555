using System;
using System.Threading;

namespace Renmevik.Common
{
	/// <summary>
	/// A fixed-size ring of elements written by one producer and read by registered consumers, each
	/// at its own pace (a live recording read by a player and a recorder at once). Elements are
	/// numbered by production index from 0; a slot is overwritten NbrOfElements productions later,
	/// so a consumer which falls that far behind skips to the earliest element still held. Each
	/// production raises PropertyChanged for ProducerIndex. Consumers waiting for an element stop
	/// waiting (and get an invalid, default element) when one of their events is signaled or they
	/// are released.
	/// </summary>
	public class CircularBuffer<T> : BindableObject, ICircularBuffer<T>
	{
		#region Constructor
		/// <summary>
		/// Builds a buffer of a given number of slots.
		/// </summary>
		public CircularBuffer(uint nbrOfElements)
		{
			if (nbrOfElements == 0)
				throw new ArgumentOutOfRangeException("nbrOfElements");
			m_nbrOfElements = nbrOfElements;
			m_elementInfoArray = new ElementInfo<T>[nbrOfElements];
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the number of slots.
		/// </summary>
		public uint NbrOfElements
		{
			get { return m_nbrOfElements; }
		}

		/// <summary>
		/// Gets the number of elements produced so far, which is the production index the next
		/// element will get.
		/// </summary>
		public long ProducerIndex
		{
			get { return Interlocked.Read(ref m_producerIndex); }
		}
		#endregion

		#region Producer
		/// <summary>
		/// Writes the next element, over the oldest one once the buffer is full.
		/// </summary>
		public void ProduceNextElement(T element)
		{
			lock (m_lock)
			{
				long index = m_producerIndex;
				m_elementInfoArray[IndexInBuffer(index)] = new ElementInfo<T> { Element = element, IsValid = true, ProductionIndex = index };
				Interlocked.Exchange(ref m_producerIndex, index + 1);
				Monitor.PulseAll(m_lock);
			}
			RaisePropertyChanged("ProducerIndex");
		}
		#endregion

		#region Consumers
		/// <summary>
		/// Registers a consumer.
		/// </summary>
		public ConsumerRegistrationToken GetRegistrationToken(string threadName = "undefined")
		{
			ConsumerRegistrationToken token = new ConsumerRegistrationToken(threadName);
			if (LogVerbose != null)
				LogVerbose(string.Format("CircularBuffer: consumer {0} ({1}) registered", token.Id, threadName));
			return token;
		}

		/// <summary>
		/// Unregisters a consumer; a wait of it in progress ends.
		/// </summary>
		public void ReleaseRegistrationToken(ConsumerRegistrationToken token)
		{
			lock (m_lock)
			{
				token.Released = true;
				Monitor.PulseAll(m_lock);
			}
		}

		/// <summary>
		/// Gets the production index of the element a consumer consumed last (-1 before the first).
		/// </summary>
		public long GetConsumerIndex(ConsumerRegistrationToken token)
		{
			lock (m_lock)
				return token.Index;
		}

		/// <summary>
		/// Adds an event whose signal ends the waits of a consumer.
		/// </summary>
		public void AddEventToConsumer(ConsumerRegistrationToken token, EventWaitHandle ev)
		{
			lock (m_lock)
				token.Events.Add(ev);
		}

		/// <summary>
		/// Removes an event added by AddEventToConsumer.
		/// </summary>
		public void RemoveEventFromConsumer(ConsumerRegistrationToken token, EventWaitHandle ev)
		{
			lock (m_lock)
				token.Events.Remove(ev);
		}

		/// <summary>
		/// Consumes the first element meeting a condition, searching from a production index
		/// forward (Next, NextSync) or backward (PrevSync); a forward search with WAIT_FOR_ELEMENT
		/// waits for such an element to be produced. With stayBehindOf, elements past that
		/// consumer's are not taken. On return index holds the element's production index, or its
		/// offset to the producer with MAINTAIN_OFFSET. Returns an invalid (default) element when
		/// none is found.
		/// </summary>
		public T ConsumeFirstElement(ConsumerRegistrationToken token, ref uint index, Predicate<T> condition, PositionConstraint posConstraint = PositionConstraint.WAIT_FOR_ELEMENT | PositionConstraint.MAINTAIN_OFFSET, ConsumerRegistrationToken stayBehindOf = null)
		{
			long found;
			T element = Consume(token, index, condition, posConstraint, stayBehindOf, out found);
			if (found >= 0)
				index = (uint)((posConstraint & PositionConstraint.MAINTAIN_OFFSET) != 0 ? ProducerIndex - found : found);
			return element;
		}

		/// <summary>
		/// Consumes the first element meeting a condition, searching from a given number of
		/// elements before the producer; otherwise as ConsumeFirstElement from an index.
		/// maintainOffset, like MAINTAIN_OFFSET, reports the element as its offset to the producer.
		/// </summary>
		public T ConsumeFirstElement(ConsumerRegistrationToken token, ref uint offsetToProducer, Predicate<T> condition, bool maintainOffset, PositionConstraint posConstraint = PositionConstraint.WAIT_FOR_ELEMENT | PositionConstraint.MAINTAIN_OFFSET, ConsumerRegistrationToken stayBehindOf = null)
		{
			long found;
			T element = Consume(token, System.Math.Max(0L, ProducerIndex - offsetToProducer), condition, posConstraint, stayBehindOf, out found);
			if (found >= 0)
				offsetToProducer = (uint)(maintainOffset || (posConstraint & PositionConstraint.MAINTAIN_OFFSET) != 0 ? ProducerIndex - found : found);
			return element;
		}

		/// <summary>
		/// Consumes the element a given number of elements before the producer.
		/// </summary>
		public T ConsumeFirstElement(ConsumerRegistrationToken token, ref uint offsetToProducer, bool waitForElement, bool maintainOffset)
		{
			PositionConstraint constraint = PositionConstraint.Next | (waitForElement ? PositionConstraint.WAIT_FOR_ELEMENT : PositionConstraint.None);
			return ConsumeFirstElement(token, ref offsetToProducer, null, maintainOffset, constraint, null);
		}

		/// <summary>
		/// Consumes the element a given number of elements before another consumer's; with
		/// stayBehind, elements past that consumer's are not taken. maintainOffset reports the
		/// element as its offset to the other consumer.
		/// </summary>
		public T ConsumeFirstElement(ConsumerRegistrationToken token, ref uint offsetToOtherConsumer, ConsumerRegistrationToken otherConsumerToken, bool waitForElement, bool maintainOffset, bool stayBehind)
		{
			PositionConstraint constraint = PositionConstraint.Next | (waitForElement ? PositionConstraint.WAIT_FOR_ELEMENT : PositionConstraint.None);
			long otherIndex = GetConsumerIndex(otherConsumerToken);
			long found;
			T element = Consume(token, System.Math.Max(0L, otherIndex - offsetToOtherConsumer), null, constraint, stayBehind ? otherConsumerToken : null, out found);
			if (found >= 0)
				offsetToOtherConsumer = (uint)(maintainOffset ? System.Math.Max(0L, GetConsumerIndex(otherConsumerToken) - found) : found);
			return element;
		}

		/// <summary>
		/// Consumes the element after the one the consumer consumed last, waiting for it to be
		/// produced. Returns an invalid (default) element when the wait ends otherwise.
		/// </summary>
		public T ConsumeNextElement(ConsumerRegistrationToken token)
		{
			lock (m_lock)
			{
				while (true)
				{
					long next = System.Math.Max(token.Index + 1, EarliestProductionIndex());
					if (next < m_producerIndex)
					{
						token.Index = next;
						return m_elementInfoArray[IndexInBuffer(next)].Element;
					}
					if (!Wait(token))
						return default(T);
				}
			}
		}
		#endregion

		#region Protected functions
		/// <summary>
		/// Gets the slot of a production index.
		/// </summary>
		protected uint IndexInBuffer(long index)
		{
			return (uint)(index % m_nbrOfElements);
		}

		/// <summary>
		/// Gets the slot of the earliest element held.
		/// </summary>
		protected uint EarliestElementIndex()
		{
			return IndexInBuffer(EarliestProductionIndex());
		}

		/// <summary>
		/// Gets the slot of the latest element produced.
		/// </summary>
		protected uint LatestElementIndex()
		{
			return IndexInBuffer(System.Math.Max(0L, ProducerIndex - 1));
		}
		#endregion

		#region Private functions
		private long EarliestProductionIndex()
		{
			return System.Math.Max(0L, m_producerIndex - m_nbrOfElements);
		}

		private T Consume(ConsumerRegistrationToken token, long start, Predicate<T> condition, PositionConstraint constraint, ConsumerRegistrationToken stayBehindOf, out long found)
		{
			bool backward = (constraint & PositionConstraint.PrevSync) != 0;
			bool wait = !backward && (constraint & PositionConstraint.WAIT_FOR_ELEMENT) != 0;
			lock (m_lock)
			{
				long from = start;
				while (true)
				{
					long earliest = EarliestProductionIndex();
					long end = m_producerIndex;
					if (stayBehindOf != null)
						end = System.Math.Min(end, stayBehindOf.Index + 1);
					if (backward)
					{
						for (long i = System.Math.Min(from, end - 1); i >= earliest; i--)
						{
							if (Matches(i, condition))
								return Take(token, i, out found);
						}
					}
					else
					{
						long i = System.Math.Max(from, earliest);
						for (; i < end; i++)
						{
							if (Matches(i, condition))
								return Take(token, i, out found);
						}
						from = i;
					}
					if (!wait || !Wait(token))
					{
						found = -1;
						return default(T);
					}
				}
			}
		}

		private bool Matches(long index, Predicate<T> condition)
		{
			ElementInfo<T> info = m_elementInfoArray[IndexInBuffer(index)];
			return info.IsValid && info.ProductionIndex == index && (condition == null || condition(info.Element));
		}

		private T Take(ConsumerRegistrationToken token, long index, out long found)
		{
			token.Index = index;
			found = index;
			return m_elementInfoArray[IndexInBuffer(index)].Element;
		}

		/// <summary>
		/// Waits (holding m_lock) for a production; false when the consumer was released or one of
		/// its events is signaled.
		/// </summary>
		private bool Wait(ConsumerRegistrationToken token)
		{
			if (token.Released || token.Events.Exists(ev => ev.WaitOne(0)))
				return false;
			Monitor.Wait(m_lock, EVENT_POLL_MS);
			return !token.Released && !token.Events.Exists(ev => ev.WaitOne(0));
		}
		#endregion

		#region Protected attributes
		/// <summary>
		/// Writes information messages, when set.
		/// </summary>
		protected Action<string> LogInfo;

		/// <summary>
		/// Writes warnings, when set.
		/// </summary>
		protected Action<string> LogWarning;

		/// <summary>
		/// Writes verbose messages, when set.
		/// </summary>
		protected Action<string> LogVerbose;

		/// <summary>
		/// The slots.
		/// </summary>
		protected ElementInfo<T>[] m_elementInfoArray;

		/// <summary>
		/// The number of slots.
		/// </summary>
		protected uint m_nbrOfElements;
		#endregion

		#region Private attributes
		private const int EVENT_POLL_MS = 10;
		private readonly object m_lock = new object();
		private long m_producerIndex;
		#endregion
	}
}
