/*
 * Two internal video element contracts. The first places an Android view under an anchor group
 * with a rect and a clip rect and reports readiness. The track variant joins the media-core
 * element and event interfaces and adds positioning and step limits.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Views;
    using System;

    public interface IInternalVideoElement : IDisposable
    {
        void SetRect(Renmevik.Math.Rect2 rect, Renmevik.Math.Rect2 clipRect);

        Android.Views.View VideoView { get; }

        ViewGroup Anchor { get; set; }

        bool IsReady { get; }

    }

    public interface IInternalTrackVideoElement : Renmevik.Component.MediaCore.IVideoElement, IDisposable, Renmevik.Component.Media.IVideoElementEvents, Renmevik.Component.MediaCore.IInternalVideoElementEvents
    {
        Renmevik.Component.Media.PositioningMode PositioningMode { get; }

        int LastJoggingDir { get; }

        int GetLimitedSteppableFields(long nFields);

        int GetLimitedSteppableFrames(int nFrames);
    }
}
