/*
 * Creates each kind of visual object. Group, shape and text objects take no arguments, and image
 * objects take a path. Video and composition visuals are bound to their timeline objects, and live
 * video takes a capture device path and orientation.
 */
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IVisualObjectFactory
{
    IGroupVisualObject CreateGroupVisualObject();
    IShapeVisualObject CreateShapeVisualObject();
    ITextVisualObject CreateTextVisualObject();
    IImageVisualObject CreateImageVisualObject(string path);
    IVideoVisualObject CreateVideoVisualObject(IVideoTimelineObject videoTimelineObject);
    IVideoCompositionVisualObject CreateVideoCompositionVisualObject(IVideoCompositionTimelineObject videoCompositionTimelineObject);
    ILiveVideoVisualObject CreateLiveVideoVisualObject(string captureDevicePath, VideoOrientation orientation);
}
