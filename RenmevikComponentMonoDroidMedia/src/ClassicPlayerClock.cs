/*
 * Wall-clock player clock: Ticks is the current local DateTime tick count, and
 * CompositionTimeTicks is always long.MinValue, meaning no composition time is available.
 */
using System;

namespace Renmevik.Component.MonoDroidMedia
{
    public class ClassicPlayerClock : IPlayerClock
    {
        public ClassicPlayerClock()
        {

        }

        public long CompositionTimeTicks
        {
            get { return long.MinValue; }
        }

	    public long Ticks
        {
		    get
            {
			    return DateTime.Now.Ticks;
		    }
	    }

	    public bool UpdateVideoBasePositionWhenSwitchingPlaybackRate
        {
		    get
            {
			    return false;
		    }
	    }
    }
}
