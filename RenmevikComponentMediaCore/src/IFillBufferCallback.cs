/*
 * Single-method callback taking a drawing device and a time and returning a bool.
 */
namespace Renmevik.Component.MediaCore
{
    public interface IFillBufferCallback
    {
        bool FillBuffer(IDrawingDevice drawingDevice, long time);
    }
}
