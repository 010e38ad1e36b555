/*
 * Sets a media source, a start position and a positioning mode in one call.
 */
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IVideoElement2
{
    void SetSource(MediaPathList mediaPathList, long position, PositioningMode positioningMode);
}
