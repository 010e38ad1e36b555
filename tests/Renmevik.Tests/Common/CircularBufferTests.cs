/*
 * Tests CircularBuffer consumers: searching forward or backward from an index for a matching
 * element, blocking until the next production, and being released early by an event added to the
 * consumer. A buffer that has wrapped shows that overwritten indexes can no longer be found.
 */
using System.Threading;
using System.Threading.Tasks;
using Renmevik.Common;
using Xunit;

namespace Renmevik.Tests.Common
{
    public class CircularBufferTests
    {
        static CircularBuffer<int?> Filled()
        {
            // 4 slots, 6 elements (values 10..15 at indexes 0..5): indexes 0 and 1 are overwritten.
            CircularBuffer<int?> buffer = new CircularBuffer<int?>(4);
            for (int i = 10; i < 16; i++)
                buffer.ProduceNextElement(i);
            return buffer;
        }

        [Fact]
        public void ConsumersSearchForwardOrBackwardAmongTheElementsStillHeld()
        {
            CircularBuffer<int?> buffer = Filled();
            ConsumerRegistrationToken token = buffer.GetRegistrationToken("test");

            uint index = 0;
            // Searching forward from index 0 for an odd value skips 11, whose index 1 was
            // overwritten, and finds 13 at index 3. The ref index is moved there.
            Assert.Equal(13, buffer.ConsumeFirstElement(token, ref index, v => v % 2 == 1, PositionConstraint.Next));
            Assert.Equal(3u, index);
            // The next element after 13 is 14, and the consumer index advances to 4.
            Assert.Equal(14, buffer.ConsumeNextElement(token));
            Assert.Equal(4, buffer.GetConsumerIndex(token));

            index = 5;
            // Searching backward from 5 finds 12 at index 2. The search for a value of at most 11
            // returns null, because 10 and 11 are no longer held.
            Assert.Equal(12, buffer.ConsumeFirstElement(token, ref index, v => v <= 12, PositionConstraint.PrevSync));
            index = 5;
            Assert.Null(buffer.ConsumeFirstElement(token, ref index, v => v <= 11, PositionConstraint.PrevSync));

            uint offset = 1;
            // With offset 1 and no predicate the result is 15, the newest element, and the offset
            // is left at 1.
            Assert.Equal(15, buffer.ConsumeFirstElement(token, ref offset, null, true, PositionConstraint.Next));
            Assert.Equal(1u, offset);
        }

        [Fact]
        public void WaitingConsumersGetTheNextProductionOrStopOnTheirEvent()
        {
            CircularBuffer<int?> buffer = Filled();
            ConsumerRegistrationToken token = buffer.GetRegistrationToken("test");
            uint index = 5;
            // Puts the consumer on index 5, the newest element, so the next read has nothing to
            // return yet.
            buffer.ConsumeFirstElement(token, ref index, null, PositionConstraint.Next);

            // The read blocks on a worker thread. The 50 ms sleep shows it is still waiting, and
            // producing 16 releases it with that value.
            Task<int?> next = Task.Run(() => buffer.ConsumeNextElement(token));
            Thread.Sleep(50);
            Assert.False(next.IsCompleted);
            buffer.ProduceNextElement(16);
            Assert.Equal(16, next.Result);

            using (ManualResetEvent stop = new ManualResetEvent(false))
            {
                // Setting this event wakes the blocked read, which returns null. The consumer
                // index stays at 6, where it was after reading 16.
                buffer.AddEventToConsumer(token, stop);
                Task<int?> stopped = Task.Run(() => buffer.ConsumeNextElement(token));
                Thread.Sleep(50);
                stop.Set();
                Assert.Null(stopped.Result);
                Assert.Equal(6, buffer.GetConsumerIndex(token));
            }
        }
    }
}
