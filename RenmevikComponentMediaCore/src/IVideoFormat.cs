/*
 * Width and height of a video format, as integers.
 */
namespace Renmevik.Component.MediaCore;

public interface IVideoFormat
{
    int Width { get; }
    int Height { get; }
}
