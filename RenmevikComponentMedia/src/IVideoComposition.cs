/*
 * Contract for indexed videos placed in one presenter document that has a shared duration, frame
 * rate and view box manager. Each video is set from a media path, its media properties and a sync
 * offset. It is then timed with start, end, cue-in and cue-out plus a minimum overlap duration,
 * which GetTime reads back. Each video also has its own view box manager, initial zoom and drawing
 * group. View box manager events are registered and unregistered explicitly, and DeepCopyTo and
 * Clone copy a composition.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Two videos side by side with a drawing group each, in one storyboard document
    /// (see VideoComposition for the timeline it computes).
    /// </summary>
    public interface IVideoComposition : IDisposable, ICloneable
    {
        IPresenterItemDocument Document { get; }
        int VideoCount { get; }
        long Duration { get; }
        FrameRate FrameRate { get; }
        IViewBoxManager ViewBoxManager { get; }
        StretchMode StretchModeForInitialZoom { get; set; }

        void DeepCopyTo(IVideoComposition videoComposition);
        void RegisterViewBoxManagerEvents();
        void UnregisterViewBoxManagerEvents();
        void SetVideo(int videoIndex, string mediaPath, MediaProperties mediaProperties, long syncOffset);
        IViewBoxManager GetViewBoxManager(int videoIndex);
        void SetViewPort(Rect2 viewPort);
        double GetInitialZoom(int videoIndex);
        IGroup GetDrawingGroup(int videoIndex);
        bool IsVideoSet(int videoIndex);
        void SetTime(int videoIndex, long start, long end, long cueIn, long cueOut, long minOverlapDuration);
        void GetTime(int videoIndex, out long start, out long end, out long cueIn, out long cueOut);
        MediaProperties GetMediaProperties(int videoIndex);
    }
}
