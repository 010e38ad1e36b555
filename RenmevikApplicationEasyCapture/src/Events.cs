using System;
using Renmevik.ViewModel.Tagger;
using Renmevik.Math;
using Android.Graphics;
using AndroidX.Fragment.App;
using Renmevik.Model.Presenter;
using Renmevik.Component.Media;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Callback and interface types shared by the capture app's screens.
    /// </summary>
    public delegate void ColorSelectedHandler(IDrawingColor color);
    public delegate void JogScrollViewDraggingStartedHandler();
    public delegate void JogScrollViewDraggingEndedHandler();    
    public delegate void JogScrollViewScrolledHandler(int l, int t, int oldl, int oldt);
    /// <summary>
    /// The arguments of the event(s) that will be executed upon choosing a target for the import, see <see cref="DownloadActivity.OnActivityResult"/>
    /// </summary>
    public delegate void ImportFinishedHandler(FragmentActivity activity, bool result);
    public delegate void DocumentDeletionSuccessfulHandler(IPresenterItemMatch piMatch);
    public delegate void DocumentDeletionCanceledHandler();
    public delegate void DocumentDeletionExceptionHandler(System.Exception exception);
    public delegate void DrawingToolSelectedHandler(Renmevik.ViewModel.Tagger.IDrawingTool drawingTool);
    /// <summary>
    /// The arguments of the event(s) that will be executed upon choosing a target for the download, see <see cref="DownloadActivity.OnActivityResult"/>
    /// </summary>
    public delegate void DownloadFinishedHandler(FragmentActivity activity, bool result);
    public delegate void FontSizeSelectedHandler(double fontSize);
    public delegate void MatchSelectedHandler(FragmentActivity activity, IPresenterItemMatch result);
    public delegate void CollectionSelectedHandler(FragmentActivity activity, IPresenterItemCollection result);
    public delegate void CanSaveChangedHandler(IDetailsFragment sender);
    public delegate void IPCaptureDeviceAddRequestedHandler(IPCaptureDeviceType type);
    public delegate void IPCaptureDeviceInfoRequestedHandler(IIPCaptureDevice ipDevice);
    public delegate void CloseTaggerRequestedHandler();
    public delegate void MatchNavigatorColorButtonClickedHandler(MatchNavigatorColorButton sender);
    /// <summary>
    /// The command to open the Settings dialog (the action activity), see <see cref="LiveReplayActivity.chooseLiveReplayAction"/>
    /// </summary>
    public delegate void LiveReplayActionSettingsHandler(LiveReplaySettingsEnum settings);

    /// <summary>
    /// Which settings dialog the live replay action opens.
    /// </summary>
    public enum LiveReplaySettingsEnum
    {
        CameraSettings,
        RecordingSettings,
        LiveCollaborationSettings,
        EventSettings
    }
    
    public enum NavigationDirection
    {
        Previous,
        Next
    }

    public interface IColorSelectionClient
    {
        /// <summary>
        /// Get availble colors
        /// </summary>
        /// <returns></returns>
        Android.Graphics.Color[] GetColors();

        /// <summary>
        /// Get index of the selected color
        /// </summary>
        /// <returns>Selected color index</returns>
        int GetSelectedColorIndex( );

        /// <summary>
        /// React to user change of the color
        /// </summary>
        /// <param name="colorIndex">New selected color index</param>
        void OnColorChanged(int colorIndex);
    }

    /// <summary>
    /// Receives pinch zoom and pan gestures with positions in view space; each Begin call precedes
    /// its updates and End call.
    /// </summary>
    public interface IZoomListenerListener
    {
        double ZoomFactor { get; set; }
        void BeginZoom(Vector2 centerInViewSpace);
        /// <summary>
        /// relativeZoomFactor is relative to the zoom at the start of the gesture or the last step,
        /// depending on the implementer.
        /// </summary>
        void Zoom(Vector2 centerInViewSpace, double relativeZoomFactor);
        void EndZoom();
        void BeginShift(Vector2 centerInViewSpace);
        void Shift(Vector2 deltaInViewSpace);
        void EndShift();
    }

    public interface IToggleZoomListenerListener
    {
        /// <summary>
        /// Display detail view around specified center (alt single tap)
        /// </summary>
        /// <param name="center">The center to zoom around</param>
        void ToggleZoom(Vector2 center);

        /// <summary>
        /// Display unzoomed view around specified center (single click)
        /// </summary>
        /// <param name="center">The center to zoom around</param>
        void ToggleFullView(Vector2 center);

        /// <summary>
        /// Go to next/previous image (0 = prev, 1 = next)
        /// </summary>
        /// <param name="dir">0 or 1</param>
        void Swipe(int dir);
    }

    public interface IDocHubCurrentItem
    {
        IPresenterItem GetCurrentItem();
    }

    /// <summary>
    /// Detail page in a settings dialog; CanSaveChanged fires when the result of CanSave may
    /// differ.
    /// </summary>
    public interface IDetailsFragment
    {
        event CanSaveChangedHandler CanSaveChanged;
                
        void Save();

        void AddNewCameraAndSave();
        
        bool CanSave();

        /// <summary>
        /// Tells the host whether its data must be refreshed when the page closes.
        /// </summary>
        bool MustUpdateOnClose();
    }

    public interface IActivityUpdateDrawer
    {
        void UpdateDrawer();
    }
}
