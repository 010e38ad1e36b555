using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Makes a still image of a video at the thumbnail descriptor's position, in memory or as a file.
    /// </summary>
    public interface IImageCreator : IDisposable
    {
        IImage CreateMemoryImage(Uri mediaPath, FrameRate frameRate, VideoOrientationEnum videoOrientation, ThumbnailDescriptor thumbnailDescriptor);
        bool CreateFileImage(Uri mediaPath, FrameRate frameRate, VideoOrientationEnum videoOrientation, ThumbnailDescriptor thumbnailDescriptor);
    }
}
