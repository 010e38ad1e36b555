/*
 * Shows the live replay preview screen by stacking two sub views inflated from different layouts
 * and showing only one, chosen by SetOrientation. Assigning LiveReplayViewModel subscribes to its
 * property changes. State and CanReview changes redraw both sub views through ViewModelToView. A
 * DocumentForReview change animates the review thumbnail into the review button on the visible sub
 * view and redraws when the animation ends. Button clicks, wired by RegisterUIEventHandlers, are
 * forwarded as CloseTaggerRequested or OpenSettingsRequested events or as view model calls, and
 * the recording settings click briefly shows a recording tip when the setting changed.
 */
using Android.Runtime;
using Android.Views;
using Graphics = Android.Graphics;
using Widget = Android.Widget;
using Model = Renmevik.Model;
using Renmevik.ViewModel.Tagger;
using Component = Renmevik.Component;
using ComponentModel = System.ComponentModel;
using Renmevik.Common;
using AndroidUri = Android.Net;
using Math = Renmevik.Math;
using AnimationSystem = Android.Views.Animations;
using RenmevikMath = Renmevik.Math;
using System;
using System.Linq;
using Android.Content;
using Android.Util;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Application.EasyCapture.PrefDialog;
using Renmevik.Model.Session;

namespace Renmevik.Application.EasyCapture
{
    public class LiveReplayPreviewView : Widget.FrameLayout
    {
        /// <summary>
        /// Index 0 holds the layout used when SetOrientation gets true, and index 1 holds the wide
        /// layout used otherwise; both stay attached as children at all times.
        /// </summary>
        private LiveReplayPreviewSubView[] m_views = new LiveReplayPreviewSubView[2];

        public event CloseTaggerRequestedHandler CloseTaggerRequested;
        public event LiveReplayActionSettingsHandler OpenSettingsRequested;

        private ILiveReplayViewModel m_liveReplayViewModel;

        /// <summary>
        /// Used by the recording settings click to schedule hiding of the recording tip.
        /// </summary>
        LastActionDispatcherTimer m_recordingTipTimer = new LastActionDispatcherTimer();

        /// <summary>
        /// Index into m_views of the sub view made visible by the last SetOrientation call; it is 0
        /// before any call.
        /// </summary>
        private int m_currentViewIndex;
        /// <summary>
        /// The review image currently being animated, cleared when the animation ends.
        /// </summary>
        private Widget.ImageView m_animatedImageView;
        
        #region Constructors
        public LiveReplayPreviewView(Context context)
            : base(context)
            {
            Initialize(context);
            }

        public LiveReplayPreviewView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        public LiveReplayPreviewView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        protected LiveReplayPreviewView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }
        #endregion

        /// <summary>
        /// Both layouts are inflated without a parent and then added, so each sub view's widgets
        /// exist for the whole life of this view and can be updated even while hidden.
        /// </summary>
        private void Initialize(Context context)
        {
            m_views[0] = new LiveReplayPreviewSubView();
            m_views[1] = new LiveReplayPreviewSubView();

            var inflater = LayoutInflater.From(context);

            m_views[0].m_view = inflater.Inflate(Resource.Layout.livereplayview, null, false);
            m_views[0].Initialize();
            AddView(m_views[0].m_view);

            m_views[1].m_view = inflater.Inflate(Resource.Layout.livereplayview_wide, null, false);
            m_views[1].Initialize();
            AddView(m_views[1].m_view);

        }

        public ILiveReplayViewModel LiveReplayViewModel
        {
            get { return m_liveReplayViewModel; }
            set
            {
                // We first unhook from property changes.
                if (m_liveReplayViewModel != null)
                    m_liveReplayViewModel.PropertyChanged -= LiveReplayViewModel_PropertyChanged;

                // No matter what view model we have (or don't), we update the view appropriately.
                m_liveReplayViewModel = value;

                // We then hook up again.
                if (m_liveReplayViewModel != null)
                {
                    m_liveReplayViewModel.PropertyChanged += LiveReplayViewModel_PropertyChanged;
                    // Setting null only unsubscribes; the sub views keep whatever they showed
                    // last, because ViewModelToView runs only for a non-null model.
                    ViewModelToView();
                }
            }
        }

        public void SetOrientation(
            bool isHorizontal
            )
        {
            // true shows the layout at index 0 and hides the other with Gone so it takes no space;
            // false does the reverse.
            if (isHorizontal)
            {
                m_views[0].m_view.Visibility = ViewStates.Visible;
                m_views[1].m_view.Visibility = ViewStates.Gone;
                m_currentViewIndex = 0;
            }
            else
            {
                m_views[0].m_view.Visibility = ViewStates.Gone;
                m_views[1].m_view.Visibility = ViewStates.Visible;
                m_currentViewIndex = 1;
            }

        }

        /// <summary>
        /// Handlers go on both sub views so clicks work whichever layout is visible. Calls with
        /// true and false must be paired, since registering twice subscribes each handler twice.
        /// </summary>
        public void RegisterUIEventHandlers(bool register)
        {
            for (int i = 0; i <  m_views.Length; i++)
            {
                RegisterUIEventHandlers(m_views[i], register);
            }
        }

        private void RegisterUIEventHandlers(LiveReplayPreviewSubView view, bool register)
        {
            if (register)
            {
                view.m_closeTaggerButton.Click += CloseTaggerButton_Click;
                view.m_cameraSettingsButton.Click += CameraSettingsButton_Click;

                view.m_recordingSettingsButton.Click += RecordingSettingsButton_Click;

           
                view.m_startSessionButton.Click += StartSessionButton_Click;

                view.m_eventSettingsButton.Click += EventSettingsButton_Click;
                view.m_reviewDocumentButton.Click += ReviewDocumentButton_Click;

            }
            else
            {
                view.m_closeTaggerButton.Click -= CloseTaggerButton_Click;
                view.m_cameraSettingsButton.Click -= CameraSettingsButton_Click;
              

                view.m_recordingSettingsButton.Click -= RecordingSettingsButton_Click;

               

                view.m_startSessionButton.Click -= StartSessionButton_Click;

                view.m_eventSettingsButton.Click -= EventSettingsButton_Click;
                view.m_reviewDocumentButton.Click -= ReviewDocumentButton_Click;
            }
        }

        
        /// <summary>
        /// Redraws both sub views from the view model and clears any recording tip. It does nothing
        /// unless the model, its LiveDocumentViewModel and that document's Configuration are all
        /// non-null.
        /// </summary>
        private void ViewModelToView()
        {
            if (m_liveReplayViewModel == null)
                return;

            if (m_liveReplayViewModel.LiveDocumentViewModel == null)
                return;

            if (m_liveReplayViewModel.LiveDocumentViewModel.Configuration == null)
                return;


            var configuration = m_liveReplayViewModel.LiveDocumentViewModel.Configuration;
            var isRecordingEnabled = configuration.RecordSession;

            // Null when the configured device is not an IP capture device, which selects the
            // branch that hides the camera name.
            var ipCaptureDevice = configuration.Device as Component.Media.IIPCaptureDevice;

            var sessionState = m_liveReplayViewModel.LiveDocumentViewModel.State;

            // Parsed once and reused for both sub views.
            AndroidUri.Uri thumbnailUri = GetThumbnailUri();

            for (int i = 0; i < m_views.Length; i++)
            {
                var view = m_views[i];

                // Recording state
                view.m_startSessionButton.SetImageDrawable(UIHelper.GetDrawable(Context, isRecordingEnabled ? Resource.Drawable.liveReplayStartRecord : Resource.Drawable.liveReplayStartLive));
                view.m_recordingSettingsButton.SetImageDrawable(UIHelper.GetDrawable(Context, isRecordingEnabled ? Resource.Drawable.liveReplayRecordOn : Resource.Drawable.liveReplayRecordOff));

                // Camera name and connection status
                if (ipCaptureDevice != null)
                {
                    view.m_cameraNameTextView.Text = IPSourceSummaryElement.ComputeCaption(ipCaptureDevice);
                    view.m_cameraNameTextView.Visibility = ViewStates.Visible;

                    // States ordered at or after Connected show the camera-on color, and earlier
                    // states show camera-off.
                    var statusColor = UIHelper.GetColor(Context, sessionState >= LiveSessionState.Connected ? Resource.Color.liveReplayCameraOn : Resource.Color.liveReplayCameraOff);
                    view.m_connectionStatusView.SetBackgroundColor(statusColor);
                }
                else
                {
                    view.m_cameraNameTextView.Text = string.Empty;
                    view.m_cameraNameTextView.Visibility = ViewStates.Gone;

                    view.m_connectionStatusView.SetBackgroundColor(UIHelper.GetColor(Context, Resource.Color.liveReplayCameraUnset));
                }

                // The connecting message shows only in the Connecting state and is removed in
                // every other state.
                if (sessionState == LiveSessionState.Connecting)
                {
                    view.m_connectionInfoTextView.Text = EasyCaptureStrings.IDS_CONNECTING_CAMERA;
                    view.m_connectionInfoTextView.Visibility = ViewStates.Visible;
                }
                else
                {
                    view.m_connectionInfoTextView.Text = string.Empty;
                    view.m_connectionInfoTextView.Visibility = ViewStates.Gone;
                }

                // Tips
                view.m_recordingTipTextView.Visibility = ViewStates.Gone;

                // Review document
                view.m_reviewDocumentButton.SetImageURI(thumbnailUri);
            }
        }

        /// <summary>
        /// Returns null when there is no document for review, or when parsing its Thumbnail throws,
        /// in which case the exception is swallowed. Both callers rely on m_liveReplayViewModel
        /// being non-null.
        /// </summary>
        private AndroidUri.Uri GetThumbnailUri()
        {
            AndroidUri.Uri thumbnailUri = null;

            Model.Presenter.IPresenterItemDocument docForReview = m_liveReplayViewModel.DocumentForReview;

            if (docForReview != null)
            {
                try
                {
                    thumbnailUri = AndroidUri.Uri.Parse(docForReview.Thumbnail);
                }
                catch (Exception)
                {
                }
            }
            return thumbnailUri;
        }

        private void AnimateReviewDocumentImage()
        {
            var reviewDocument = m_liveReplayViewModel.DocumentForReview;
            // Without a review document, or with an empty SectionList, there is nothing to
            // animate, so it only redraws.
            if (reviewDocument == null || !reviewDocument.SectionList.Any())
            {
                ViewModelToView();
                return;
            }

            var thumbnailUri = GetThumbnailUri();
            
            // Only the visible sub view is animated; its hidden review image is made visible and
            // moved toward the review button.
            var subView = m_views[m_currentViewIndex];
            m_animatedImageView = subView.m_reviewDocumentImage;
            m_animatedImageView.SetImageURI(thumbnailUri);

            m_animatedImageView.Visibility = ViewStates.Visible;
            // The pivot is at the top-left corner so the scale and the translation below both work
            // from the same corner.
            m_animatedImageView.PivotX = 0;
            m_animatedImageView.PivotY = 0;

            Graphics.Rect sourceRect = new Graphics.Rect();
            Graphics.Rect virtualDestRect = new Graphics.Rect();
            m_animatedImageView.GetGlobalVisibleRect(sourceRect);
            subView.m_reviewDocumentButton.GetGlobalVisibleRect(virtualDestRect);

            // The review document is not null and has at least one section here.
            var section = m_liveReplayViewModel.DocumentForReview.SectionList[0];

            // The media's own view box is fitted into the button rect to find where the
            // thumbnail's content lands inside the button.
            Math.Rect2 sourceRect2 = ViewBoxHelper.ComputeViewBoxFromMediaProperties(section.MediaProperties);
            Math.Rect2 virtualDestRect2 = new Math.Rect2(virtualDestRect.Left, virtualDestRect.Top, virtualDestRect.Width(), virtualDestRect.Height());

            Math.Rect2 destRect2 = sourceRect2.ScaleToFit(virtualDestRect2, false);

            Math.Rect2 computedRect2 = new Math.Rect2(sourceRect.Left, sourceRect.Top, sourceRect.Width(), sourceRect.Height());

            // Apply the same transformation to the source rect.
            Math.Rect2 displayRect = computedRect2.ScaleToFit(destRect2, false);

            // The translation is the offset between the top-left corners, and the scale is the
            // size ratio. For example, an image rect at (0,0) sized 1000x500 with displayRect at
            // (900,420) sized 100x50 gives x=900, y=420 and both scales 0.1.
            float x = (float)(displayRect.P00.X - computedRect2.P00.X);
            float y = (float)(displayRect.P00.Y - computedRect2.P00.Y);

            float scaleX = (float)(displayRect.Width / sourceRect.Width());
            float scaleY = (float)(displayRect.Height / sourceRect.Height());


            var animSet = new AnimationSystem.AnimationSet(true);

            // Scale pivots are relative to self at 0, matching the top-left PivotX and PivotY set
            // above.
            AnimationSystem.Animation scale = new AnimationSystem.ScaleAnimation(1f, scaleX, 1f, scaleY,
                                                                                 AnimationSystem.Dimension.RelativeToSelf, 0,
                                                                                 AnimationSystem.Dimension.RelativeToSelf, 0);
            // Both parts run for 500 with a DecelerateInterpolator so they stay in step.
            scale.Duration = 500;
            scale.Interpolator = new AnimationSystem.DecelerateInterpolator(1);
            animSet.AddAnimation(scale);

            AnimationSystem.Animation move = new AnimationSystem.TranslateAnimation(0, x, 0, y);
            move.Duration = 500;
            move.Interpolator = new AnimationSystem.DecelerateInterpolator(1);
            animSet.AddAnimation(move);

            m_animatedImageView.Animation = animSet;
            animSet.Start();

            animSet.StartOffset = 500;
            // When the set ends, the image is hidden and ViewModelToView puts the thumbnail on the
            // button.
            animSet.AnimationEnd += AnimationSet_AnimationEnd;
        }

        /// <summary>
        /// Hides and forgets the animated image if one is pending, then redraws in every case.
        /// </summary>
        private void AnimationSet_AnimationEnd(object sender, AnimationSystem.Animation.AnimationEndEventArgs e)
        {
            if(m_animatedImageView != null)
            {
                m_animatedImageView.Visibility = ViewStates.Invisible;
                m_animatedImageView = null;
            }
            ViewModelToView();
        }

        /// <summary>
        /// Swaps the camera name and the recording tip on both sub views: with isTipVisible true
        /// the name is removed and the tip shows, and false restores the name. Recording on is
        /// white text on red; recording off is black on white.
        /// </summary>
        private void DisplayRecordingTip(bool isRecordingEnabled, bool isTipVisible)
        {
            for (int i = 0; i < m_views.Length; i++)
            {
                var view = m_views[i];

                view.m_cameraNameTextView.Visibility = !isTipVisible ? ViewStates.Visible : ViewStates.Gone;

                view.m_recordingTipTextView.Text = isRecordingEnabled ? EasyCaptureStrings.IDS_LR_RECORDINGON : EasyCaptureStrings.IDS_LR_RECORDINGOFF;
                view.m_recordingTipTextView.Visibility = isTipVisible ? ViewStates.Visible : ViewStates.Gone;

                view.m_recordingTipTextView.SetTextColor(isRecordingEnabled ? Graphics.Color.White : Graphics.Color.Black);
                view.m_recordingTipTextView.SetBackgroundColor(isRecordingEnabled ? Graphics.Color.Red : Graphics.Color.White);
            }
        }

        #region Event handlers
        private void CloseTaggerButton_Click(object sender, EventArgs e)
        {
            if (CloseTaggerRequested != null)
                CloseTaggerRequested();
        }

        private void CameraSettingsButton_Click(object sender, EventArgs e)
        {
            NotifyOpenSettingsRequested(LiveReplaySettingsEnum.CameraSettings);
        }
        
        private void RecordingSettingsButton_Click(object sender, EventArgs e)
        {
            // Order of action is important to trigger the visual tip.
            var isRecording = m_liveReplayViewModel?.LiveDocumentViewModel?.Configuration?.RecordSession == true;
            NotifyOpenSettingsRequested(LiveReplaySettingsEnum.RecordingSettings);
            ViewModelToView();

            // The settings event handler may have changed RecordSession synchronously, and
            // comparing the values read before and after the event detects that.
            var newRecordSession = m_liveReplayViewModel?.LiveDocumentViewModel?.Configuration?.RecordSession == true;

            if (newRecordSession != isRecording)
            {
                // Don't wait until the dialog returns
                DisplayRecordingTip(newRecordSession, true);
                // The tip appears at once, and the lambda passed with 1000 hides it again through
                // m_recordingTipTimer, keeping the same on or off text.
                m_recordingTipTimer.TimedInvoke(
                    1000, 
                    () =>
                {
                    DisplayRecordingTip(newRecordSession, false);
                });
            }
        }

        private void LiveCollaborationSettingsButton_Click(object sender, EventArgs e)
        {
            NotifyOpenSettingsRequested(LiveReplaySettingsEnum.LiveCollaborationSettings);
        }

        private void EventSettingsButton_Click(object sender, EventArgs e)
        {
            NotifyOpenSettingsRequested(LiveReplaySettingsEnum.EventSettings);
        }

        private void StartSessionButton_Click(object sender, EventArgs e)
        {
            if (m_liveReplayViewModel == null)
                return;

            // StartSession runs only when CanStartSession is true; otherwise the click does
            // nothing.
            if (m_liveReplayViewModel.CanStartSession)
            {
                m_liveReplayViewModel.StartSession();
            }
        }

        private void ReviewDocumentButton_Click(object sender, EventArgs e)
        {
            if (m_liveReplayViewModel == null)
                return;

            // EnterReview runs only when CanReview is true.
            if (m_liveReplayViewModel.CanReview)
            {
                m_liveReplayViewModel.EnterReview();
            }
        }

        private void NotifyOpenSettingsRequested(LiveReplaySettingsEnum settings)
        {
            if (OpenSettingsRequested != null)
                OpenSettingsRequested(settings);
        }

        /// <summary>
        /// CanReview changes redraw like State changes, which refreshes the review thumbnail.
        /// DocumentForReview changes animate instead, falling back to a redraw when there is
        /// nothing to animate. Other property names are ignored.
        /// </summary>
        private void LiveReplayViewModel_PropertyChanged(object sender, ComponentModel.PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "State"))
            {
                ViewModelToView();
            }
            else if (BindableObject.IsProperty(sender, e, "CanReview"))
            {
                ViewModelToView(); 
            }
            else if(BindableObject.IsProperty(sender, e, "DocumentForReview"))
            {
                AnimateReviewDocumentImage();
            }
        }
        #endregion
    }
}
