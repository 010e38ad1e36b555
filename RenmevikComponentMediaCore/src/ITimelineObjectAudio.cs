/*
 * Write-only volume and mute settings for timeline objects that carry audio.
 */
namespace Renmevik.Component.MediaCore;

public interface ITimelineObjectAudio
{
    double Volume { set; }
    bool IsMute { set; }
}
