/*
 * Measures session time from the system UTC clock as the ticks elapsed since m_time0, at
 * 10,000,000 ticks per second.
 */
using Renmevik.Component;
using Renmevik.Model.Data;
using System;

namespace Renmevik.ViewModel.Tagger
{
    public class TaggingSessionClock : Component.TaggingSession.IClock
    {
        private DateTime m_time0;

        public TaggingSessionClock()
        {
            m_time0 = DateTime.UtcNow;
        }

        /// <summary>
        /// Moves the origin back so that Time reads the given ticks right away; e.g.
        /// Reset(50000000) makes it read 5 s and then advance from there.
        /// </summary>
        public void Reset(long time)
        {
            m_time0 = DateTime.UtcNow;
            m_time0 -= TimeSpan.FromTicks(time);
        }

        public long Time
        {
            get
            {
                var now = DateTime.UtcNow;
                return (now - m_time0).Ticks;
            }
        }

        public long Scale
        {
            get
            {
                return TimeSpan.TicksPerSecond;
            }
        }
    }
}
