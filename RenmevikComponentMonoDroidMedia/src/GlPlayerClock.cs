/*
 * Player clock that reports an externally set composition time when one is present and otherwise
 * the wall-clock time elapsed since the last Reset. Both setters store reference ticks, and
 * long.MinValue marks the time as unset.
 */
using Renmevik.Common;
using System;

namespace Renmevik.Component.MonoDroidMedia
{
    public class GlPlayerClock : IPlayerClock
    {
	    public GlPlayerClock()
	    {
	    }

        public void Reset(int ticks0)
        {
		    m_time0 = DateTime.Now;
		    m_ticks0 = ticks0;
		    m_compositionTimeTicks = long.MinValue;
	    }


	    public void SetCompositionTimeSecs(double compositionTimeSecs)
        {
		    long ticks = TimeConversion.SecondsToReferenceTime(compositionTimeSecs);
		    m_compositionTimeTicks = ticks;
	    }

        public void SetCompositionTimeNs(long compositionTimeNs)
        {
            if (compositionTimeNs == long.MinValue)
            {
                m_compositionTimeTicks =  long.MinValue;
                return;
            }
            // Convert ns to ticks
            long ticks = compositionTimeNs / 100;
            m_compositionTimeTicks = ticks;
        }

        public long CompositionTimeTicks
        {
            get { return m_compositionTimeTicks; }
        }

        public long Ticks
        {
		    get
            {
                // Any negative value, including the long.MinValue unset marker, falls back to the
                // elapsed time since Reset.
                if (m_compositionTimeTicks >= 0)
                {
                    return m_compositionTimeTicks;
                }
                DateTime t2 = DateTime.Now;
			    long elapsedTicks = (t2 - m_time0).Ticks;
			    return elapsedTicks;
		    }
	    }

	    public bool UpdateVideoBasePositionWhenSwitchingPlaybackRate
        {
		    get
            {
			    return true;
		    }
	    }

	    DateTime m_time0;
	    long m_ticks0;
        long m_compositionTimeTicks = long.MinValue; 
    }
}
