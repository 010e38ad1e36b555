/*
 * Renderer that reports image size, per-id view ports, view boxes and video destinations, and
 * draws the drawings for an id onto a canvas at a video position.
 */
namespace Renmevik.Component.MonoDroidMedia.VideoComposition
{
    using Android.Graphics;
    using Renmevik.Math;

    public interface ICanvasRenderer
    {
        Rect2 GetFullImageSize();
        Rect2 GetViewPort(int id);
        Rect2 GetViewBox(int id);
        Rect2 GetVideoFrameViewPort(int id);
        Rect2 GetVideoFrameViewBox(int id);
        Rect2 GetVideoDestRect(int id);
        void DrawDrawings(int id, Canvas canvas, Rect2 viewPort, Rect2 viewBox, long videoPosition);
    }
}
