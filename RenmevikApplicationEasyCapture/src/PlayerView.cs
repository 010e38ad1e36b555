using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The tagger's player: the video area (showing the document's preview image while no
    /// document is loaded) under the playback controls. Tapping the video area toggles the full
    /// view; a stillshot flashes the video area. While the drawing is active, its tools show as
    /// buttons (one per drawing tool, the current one disabled) and the touches on the video area
    /// go to the drawing view model; a text it asks to edit opens a field whose typing goes to it
    /// as keys and characters, as the soft keyboard's do.
    /// </summary>
    public class PlayerView : FrameLayout
    {
        const double DefaultAspectRatio = 1.7777;

        ITaggerViewModel m_taggerViewModel;
        ImporterCompositionContainer m_videoContainer;
        ICompositionView m_compositionView;
        ImageView m_previewImageView;
        View m_stillshotFlashView;
        PlaybackControlsView m_playbackControlsView;
        LinearLayout m_drawingToolsView;
        EditText m_drawingTextView;
        string m_drawingText = string.Empty;
        IDrawingViewModel m_drawingViewModel;
        string m_previewImagePath;
        double m_previewImageAspectRatio = DefaultAspectRatio;

        public PlayerView(Context context)
            : base(context)
        {
            Initialize(context);
        }

        public PlayerView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        public PlayerView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        protected PlayerView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        void Initialize(Context context)
        {
            LayoutInflater.From(context).Inflate(Resource.Layout.player_view, this, true);

            m_videoContainer = FindViewById<ImporterCompositionContainer>(Resource.Id.playerVideoContainer);
            m_previewImageView = FindViewById<ImageView>(Resource.Id.playerPreviewImage);
            m_stillshotFlashView = FindViewById<View>(Resource.Id.playerStillshotFlash);
            m_playbackControlsView = FindViewById<PlaybackControlsView>(Resource.Id.playerControls);
            m_drawingToolsView = FindViewById<LinearLayout>(Resource.Id.playerDrawingTools);
            m_drawingTextView = FindViewById<EditText>(Resource.Id.playerDrawingText);
            m_drawingTextView.TextChanged += DrawingTextView_TextChanged;
        }

        /// <summary>
        /// Gets or sets the tagger view model: its player (or its split screen's), playback controls
        /// and filter statistics drive the controls.
        /// </summary>
        public ITaggerViewModel TaggerViewModel
        {
            get
            {
                return m_taggerViewModel;
            }
            set
            {
                if (m_taggerViewModel != null)
                {
                    m_taggerViewModel.PropertyChanged -= TaggerViewModel_PropertyChanged;
                }

                m_taggerViewModel = value;

                if (m_taggerViewModel != null)
                {
                    m_taggerViewModel.PropertyChanged += TaggerViewModel_PropertyChanged;
                }

                BindControls();
                UpdatePreviewImage();
            }
        }

        /// <summary>
        /// Gets or sets the composition view of the tagger's player: the video area becomes its
        /// container, and its view port follows the video area's size.
        /// </summary>
        public ICompositionView CompositionView
        {
            get { return m_compositionView; }
            set
            {
                m_compositionView = value;
                if (m_compositionView != null)
                {
                    m_compositionView.CompositionContainer = m_videoContainer;
                    UpdateViewPort();
                }
            }
        }

        /// <summary>
        /// Gets the width / height ratio of the preview image (16:9 while there is none).
        /// </summary>
        public double PreviewImageAspectRatio
        {
            get { return m_previewImageAspectRatio; }
        }

        /// <summary>
        /// Registers (or unregisters) the UI event handlers; calls must alternate.
        /// </summary>
        public void RegisterUIEventHandlers(bool register)
        {
            if (register)
            {
                m_videoContainer.Click += VideoContainer_Click;
                m_videoContainer.Touch += VideoContainer_Touch;
                m_videoContainer.LayoutChange += VideoContainer_LayoutChange;
            }
            else
            {
                m_videoContainer.Click -= VideoContainer_Click;
                m_videoContainer.Touch -= VideoContainer_Touch;
                m_videoContainer.LayoutChange -= VideoContainer_LayoutChange;
            }

            m_playbackControlsView.RegisterUIEventHandlers(register);
        }

        /// <summary>
        /// Lays the controls over the video: beside a landscape video on a horizontal screen they
        /// overlay it, otherwise they sit under it.
        /// </summary>
        public void SetOrientation(bool isHorizontal, bool isVideoLandscape)
        {
            m_playbackControlsView.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            m_previewImageView.SetScaleType(isHorizontal || !isVideoLandscape ? ImageView.ScaleType.FitCenter : ImageView.ScaleType.CenterCrop);
        }

        /// <summary>
        /// Shows or hides the playback controls.
        /// </summary>
        public void SetControlsVisibility(bool visible)
        {
            m_playbackControlsView.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Flashes the video area as a camera does when a stillshot is taken.
        /// </summary>
        public void MimicStillshotTaken()
        {
            m_stillshotFlashView.Visibility = ViewStates.Visible;
            m_stillshotFlashView.Alpha = 1.0f;
            m_stillshotFlashView.Animate().Alpha(0.0f).SetDuration(300).WithEndAction(new Java.Lang.Runnable(() =>
            {
                m_stillshotFlashView.Visibility = ViewStates.Gone;
            })).Start();
        }

        /// <summary>
        /// The controls drive the player shown: the split screen's composition while there is one.
        /// </summary>
        void BindControls()
        {
            IVideoCompositionViewModel composition = m_taggerViewModel == null ? null : m_taggerViewModel.VideoCompositionViewModel;
            m_playbackControlsView.VideoPlayerViewModel = composition != null ? composition.VideoPlayerViewModel : m_taggerViewModel == null ? null : m_taggerViewModel.VideoPlayerViewModel;
            m_playbackControlsView.PlaybackControlsViewModel = m_taggerViewModel == null ? null : m_taggerViewModel.PlaybackControlsViewModel;
            m_playbackControlsView.FilterStatsViewModel = m_taggerViewModel == null || m_taggerViewModel.PresenterItemNavigatorViewModel == null
                ? null
                : m_taggerViewModel.PresenterItemNavigatorViewModel.FilterStatsViewModel;
            BindDrawingTools(m_taggerViewModel == null ? null : m_taggerViewModel.DrawingViewModel);
        }

        /// <summary>
        /// One button per drawing tool of the drawing view model; a click makes it the current tool.
        /// </summary>
        void BindDrawingTools(IDrawingViewModel drawingViewModel)
        {
            if (drawingViewModel == m_drawingViewModel)
            {
                return;
            }
            if (m_drawingViewModel != null)
            {
                m_drawingViewModel.PropertyChanged -= DrawingViewModel_PropertyChanged;
                m_drawingViewModel.EditTextRequested -= DrawingViewModel_EditTextRequested;
            }
            m_drawingViewModel = drawingViewModel;
            m_drawingToolsView.RemoveAllViews();
            if (m_drawingViewModel != null)
            {
                m_drawingViewModel.PropertyChanged += DrawingViewModel_PropertyChanged;
                m_drawingViewModel.EditTextRequested += DrawingViewModel_EditTextRequested;
                foreach (IDrawingTool drawingTool in m_drawingViewModel.DrawingTools)
                {
                    IDrawingTool tool = drawingTool;
                    var toolButton = new Button(Context) { Text = tool.Id.ToString() };
                    toolButton.Click += (sender, e) =>
                    {
                        if (m_drawingViewModel != null && m_drawingViewModel.CanSelectDrawingTool)
                        {
                            m_drawingViewModel.CurrentDrawingTool = tool;
                        }
                    };
                    m_drawingToolsView.AddView(toolButton);
                }
            }
            UpdateDrawingTools();
        }

        void UpdateDrawingTools()
        {
            bool isActive = m_drawingViewModel != null && m_drawingViewModel.IsActive;
            m_drawingToolsView.Visibility = isActive ? ViewStates.Visible : ViewStates.Gone;
            if (!isActive || !(m_drawingViewModel.CurrentDrawingTool is ITextDrawingTool))
            {
                m_drawingTextView.Visibility = ViewStates.Gone;
            }
            for (int i = 0; isActive && i < m_drawingToolsView.ChildCount; i++)
            {
                m_drawingToolsView.GetChildAt(i).Enabled = m_drawingViewModel.DrawingTools[i] != m_drawingViewModel.CurrentDrawingTool;
            }
        }

        /// <summary>
        /// The text to edit gets the field, with its text; what is typed then goes to the drawing.
        /// </summary>
        void DrawingViewModel_EditTextRequested(Renmevik.Model.Drawing.ITextNode textNode, Renmevik.Model.Data.DataTime time)
        {
            m_drawingText = textNode.Text == null ? string.Empty : textNode.Text.GetValue(time) ?? string.Empty;
            m_drawingTextView.Text = m_drawingText;
            m_drawingTextView.Visibility = ViewStates.Visible;
            m_drawingTextView.RequestFocus();
        }

        /// <summary>
        /// A change of the field: the characters after the part kept are erased, then the new ones typed.
        /// </summary>
        void DrawingTextView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            string text = m_drawingTextView.Text ?? string.Empty;
            // The tagger's drawing view model takes the view's keys and characters.
            var keyboard = m_drawingViewModel as DrawingViewModel;
            if (keyboard == null || m_drawingTextView.Visibility != ViewStates.Visible || text == m_drawingText)
            {
                return;
            }
            int kept = 0;
            while (kept < text.Length && kept < m_drawingText.Length && text[kept] == m_drawingText[kept])
            {
                kept++;
            }
            keyboard.RaiseKeyDown(System.Windows.Input.Key.End, System.Windows.Input.ModifierKeys.None);
            for (int i = kept; i < m_drawingText.Length; i++)
            {
                keyboard.RaiseKeyDown(System.Windows.Input.Key.Back, System.Windows.Input.ModifierKeys.None);
            }
            foreach (char character in text.Substring(kept))
            {
                keyboard.RaiseChar(character);
            }
            m_drawingText = text;
        }

        void DrawingViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, nameof(IDrawingViewModel.IsActive)) ||
                BindableObject.IsProperty(sender, e, nameof(IDrawingViewModel.CurrentDrawingTool)))
            {
                UpdateDrawingTools();
            }
        }

        /// <summary>
        /// Shows the preview image while no document is loaded and keeps its aspect ratio.
        /// </summary>
        void UpdatePreviewImage()
        {
            bool showPreview = m_taggerViewModel != null && !m_taggerViewModel.IsDocumentLoaded;
            string path = showPreview ? m_taggerViewModel.PreviewImagePath : null;

            if (path != m_previewImagePath)
            {
                m_previewImagePath = path;
                Bitmap bitmap = string.IsNullOrEmpty(path) || !System.IO.File.Exists(path) ? null : BitmapFactory.DecodeFile(path);
                m_previewImageView.SetImageBitmap(bitmap);
                m_previewImageAspectRatio = bitmap != null && bitmap.Height > 0 ? (double)bitmap.Width / bitmap.Height : DefaultAspectRatio;
            }

            m_previewImageView.Visibility = showPreview ? ViewStates.Visible : ViewStates.Gone;
        }

        void TaggerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, nameof(ITaggerViewModel.VideoPlayerViewModel)) ||
                BindableObject.IsProperty(sender, e, nameof(ITaggerViewModel.VideoCompositionViewModel)) ||
                BindableObject.IsProperty(sender, e, nameof(ITaggerViewModel.PlaybackControlsViewModel)) ||
                BindableObject.IsProperty(sender, e, nameof(ITaggerViewModel.PresenterItemNavigatorViewModel)))
            {
                ExtendedDispatcher.Dispatcher.BeginInvoke(() => BindControls());
            }

            if (BindableObject.IsProperty(sender, e, nameof(ITaggerViewModel.PreviewImagePath)) ||
                BindableObject.IsProperty(sender, e, nameof(ITaggerViewModel.IsDocumentLoaded)))
            {
                ExtendedDispatcher.Dispatcher.BeginInvoke(() => UpdatePreviewImage());
            }
        }

        void UpdateViewPort()
        {
            if (m_compositionView != null && m_compositionView.ViewBoxManager != null && m_videoContainer.Width > 0 && m_videoContainer.Height > 0)
            {
                m_compositionView.ViewBoxManager.ViewPort = new Rect2(0d, 0d, m_videoContainer.Width, m_videoContainer.Height);
            }
        }

        void VideoContainer_LayoutChange(object sender, LayoutChangeEventArgs e)
        {
            UpdateViewPort();
        }

        /// <summary>
        /// While the drawing is active, the touches on the video area are the drawing's pointer.
        /// </summary>
        void VideoContainer_Touch(object sender, TouchEventArgs e)
        {
            e.Handled = m_drawingViewModel != null && m_drawingViewModel.IsActive;
            if (!e.Handled)
            {
                return;
            }
            var position = new Vector2(e.Event.GetX(), e.Event.GetY());
            switch (e.Event.ActionMasked)
            {
                case MotionEventActions.Down:
                    m_drawingViewModel.RaiseMouseDown(position);
                    break;
                case MotionEventActions.Move:
                    m_drawingViewModel.RaiseMouseMove(position);
                    break;
                case MotionEventActions.Up:
                    m_drawingViewModel.RaiseMouseUp(position);
                    break;
            }
        }

        void VideoContainer_Click(object sender, EventArgs e)
        {
            if (m_taggerViewModel != null)
            {
                m_taggerViewModel.TryToggleFullView();
            }
        }
    }
}
