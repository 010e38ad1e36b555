/*
 * Gathers in one interface what a player's composer offers: reference-counted disposal, document
 * locking, transport, play range, settings, capabilities, audio, fullscreen and player events,
 * plus members of its own. Callers hand over the drawing document through SetDrawingDocument and
 * then drive the composer with timeline updates, repaints (one RepaintVideo overload takes a
 * bAsync flag), media preloading and progressive download managers looked up by id.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// Composes the timeline objects of a drawing document into the picture of a player.
/// </summary>
public interface IVideoComposer : IRefCountedDisposable, IDocumentLocking, IVideoPlayerTransportBasic, IVideoPlayRange, IVideoPlayerSettings, IVideoPlayerCapabilities, IAudioPlayback, IVideoElementFullscreen, IVideoPlayerEvents, IDisposable
{
    void SetDrawingDocument(IDocument drawingDocument);
    void UpdateTimeline(bool isShiftingTimelineObjects);
    void UpdateTimelineObjectFlags();
    void RepaintVideo();
    void RepaintVideo(bool bAsync);
    bool IsVideoReady();
    void PreloadMedia(MediaDescriptor mediaDescriptor);
    FrameRate FrameRate { get; set; }
    IProgressiveDownloadManager GetProgressiveDownloadManager(string id);
    event SectionBoundaryCrossedHandler SectionBoundaryCrossed;
    event TimelineObjectChangedHandler TimelineObjectChanged;
}
