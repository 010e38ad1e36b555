/*
 * Adapts a media clock to the tagging session clock interface: Time passes the media clock's
 * reading through unchanged, and Scale reports TimeConversion.SecondToReferenceTimeFactor as the
 * number of units per second in that reading.
 */
using Renmevik.Component;
using Renmevik.Model.Data;

namespace Renmevik.ViewModel.Tagger
{
    public class MediaToTaggingSessionClock : Component.TaggingSession.IClock
    {
        private Component.Media.IClock m_mediaClock;

        public MediaToTaggingSessionClock(Component.Media.IClock mediaClock)
        {
            m_mediaClock = mediaClock;
        }

        public long Time
        {
            get
            {
                return m_mediaClock.Time;
            }
        }

        public long Scale
        {
            get
            {
                return Common.TimeConversion.SecondToReferenceTimeFactor;
            }
        }
    }
}
