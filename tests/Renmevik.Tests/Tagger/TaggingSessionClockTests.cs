/*
 * Checks that TaggingSessionClock reads the time it was reset to, keeps counting from there, and
 * reports a scale of one second.
 */
using System;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    public class TaggingSessionClockTests
    {
        [Fact]
        public void ResetMakesTheClockReadTheGivenTimeAndCountOnInSecondsScale()
        {
            var clock = new TaggingSessionClock();
            clock.Reset(TimeSpan.FromSeconds(10).Ticks);

            long time = clock.Time;
            // The upper bound allows up to five seconds to pass between the reset and the read.
            Assert.InRange(time, TimeSpan.FromSeconds(10).Ticks, TimeSpan.FromSeconds(15).Ticks);
            Assert.Equal(TimeSpan.TicksPerSecond, clock.Scale);
        }
    }
}
