/*
 * Brackets a frame with BeginFrame and EndFrame, and EndFrame returns a bool. The composition
 * setters return nothing. SetTrackRange and SetTrackRect address tracks by media id and return a
 * bool.
 */
using Renmevik.Math;

namespace Renmevik.Component.MediaCore;

public interface IVideoElementComposition
{
    void BeginFrame();
    bool EndFrame();
    void SetCompositionRange(long compositionStart, long compositionEnd);
    void SetCompositionRect(Rect2 renderViewPort, Rect2 renderViewBox, Rect2 compositionRect, Matrix3 currentCumulativeTransform);
    bool SetTrackRange(string mediaId, long trackStart, long trackEnd);
    bool SetTrackRect(string mediaId, Rect2 trackRect, Rect2 clipRect, Matrix3 currentCumulativeTransform);
}
