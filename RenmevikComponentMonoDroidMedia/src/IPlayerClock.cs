/*
 * Clock a player reads for composition time and plain time in ticks, plus a flag for playback-rate
 * switches.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    public interface IPlayerClock
    {
        long CompositionTimeTicks { get; }
        long Ticks { get; }

        bool UpdateVideoBasePositionWhenSwitchingPlaybackRate { get; }
    }

}
