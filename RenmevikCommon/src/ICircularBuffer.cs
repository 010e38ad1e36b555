using System;
using System.Threading;

namespace Renmevik.Common
{
	/// <summary>
	/// A fixed-size ring of elements written by one producer and read by registered consumers,
	/// each at its own pace. Elements are numbered by production index from 0; ProducerIndex is the
	/// number produced so far, and a slot is overwritten NbrOfElements productions later.
	/// </summary>
	public interface ICircularBuffer<T>
	{
		uint NbrOfElements { get; }
		long ProducerIndex { get; }

		void ProduceNextElement(T element);

		ConsumerRegistrationToken GetRegistrationToken(string threadName = "undefined");
		void ReleaseRegistrationToken(ConsumerRegistrationToken token);
		long GetConsumerIndex(ConsumerRegistrationToken token);
		void AddEventToConsumer(ConsumerRegistrationToken token, EventWaitHandle ev);
		void RemoveEventFromConsumer(ConsumerRegistrationToken token, EventWaitHandle ev);

		T ConsumeFirstElement(ConsumerRegistrationToken token, ref uint index, Predicate<T> condition, PositionConstraint posConstraint = PositionConstraint.WAIT_FOR_ELEMENT | PositionConstraint.MAINTAIN_OFFSET, ConsumerRegistrationToken stayBehindOf = null);
		T ConsumeFirstElement(ConsumerRegistrationToken token, ref uint offsetToProducer, Predicate<T> condition, bool maintainOffset, PositionConstraint posConstraint = PositionConstraint.WAIT_FOR_ELEMENT | PositionConstraint.MAINTAIN_OFFSET, ConsumerRegistrationToken stayBehindOf = null);
		T ConsumeFirstElement(ConsumerRegistrationToken token, ref uint offsetToProducer, bool waitForElement, bool maintainOffset);
		T ConsumeFirstElement(ConsumerRegistrationToken token, ref uint offsetToOtherConsumer, ConsumerRegistrationToken otherConsumerToken, bool waitForElement, bool maintainOffset, bool stayBehind);
		T ConsumeNextElement(ConsumerRegistrationToken token);
	}
}
