/*
 * Declares the contract for a media player core that combines many transport, settings,
 * capability, event and locking interfaces with its own engine control, timeline object management
 * and drawing access, plus a narrower internal interface. Timeline objects are built from a
 * drawing document, updated from it, or added and removed one at a time, and the player exposes
 * the list it holds. Drawing goes through an IDrawingDevice, and a fill-buffer callback can be
 * registered.
 */
using System.Collections.Generic;
using PC = Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
	/// <summary>
	/// Delegate taking a video timeline object and a video position and returning a bool.
	/// </summary>
	public delegate bool CheckPlayToVideoPositionReachedCallback(IGenericVideoTimelineObject genericVideoTimelineObject, long videoPosition);

	public interface ICorePlayer : System.IDisposable, 
                                   PC.IVideoPlayerTransportBasic, PC.IVideoPlayRange, PC.IVideoPlayerSettings, PC.IVideoPlayerCapabilities, 
                                   PC.IAudioPlayback,
                                   PC.IVideoPlayerEvents, PC.IVideoControlEvents, PC.IVideoElementEvents, PC.IVideoElementFullscreen, 
                                    PC.IDocumentLocking,
                                        IVisualObjectFactory
	{
        void SetFillBufferCallback(IFillBufferCallback fillBufferCallback);

        bool HasTimedRenderLoop { get;}

        bool IsEngineRunning { get; }
		void StartEngine();

		void StopEngine();
		void StopEngine2();

		void Reset();

        void CreateTimelineObjects(Model.Drawing.IDocument drawingDocument);

        void UpdateTimelineObjects(Model.Drawing.IDocument drawingDocument, bool isShiftingTimelineObjects);
        void UpdateTimelineObjectFlags(Model.Drawing.IDocument drawingDocument);

        void AddTimelineObject(ITimelineObject timelineObject);

        void RemoveTimelineObject(ITimelineObject timelineObject);

		void SetVirtualComposerPosition(long composerPosition);

		void RepaintVideo();

		void RepaintVideo(bool bAsync);

		bool IsVideoReady();

		void PreloadMedia(PC.MediaDescriptor mediaDescriptor);

		PC.IProgressiveDownloadManager GetProgressiveDownloadManager(string id);

        List<ITimelineObject> TimelineObjects { get; }

        PC.FrameRate FrameRate { get; set; }

        IDrawingDevice DrawingDevice { get; }

        IPlatformVideoCapabilities PlatformVideoCapabilities { get; }

        event PC.SectionBoundaryCrossedHandler SectionBoundaryCrossed;

        event PC.TimelineObjectChangedHandler TimelineObjectChanged;
	};

    /// <summary>
    /// Narrow interface passed to IGenericTimelineObject.Update, giving a timeline object basic
    /// transport plus a way to record the last play or pause state.
    /// </summary>
    public interface ICorePlayerInternal : PC.IVideoPlayerTransportBasic
    {
        void SetLastPlayPauseState(PC.TransportState state);
    };
}
