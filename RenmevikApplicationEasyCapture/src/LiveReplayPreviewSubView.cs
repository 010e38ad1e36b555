/*
 * Holds the widgets of one inflated live replay layout and looks them up by id. The owner must
 * assign m_view before calling Initialize. Initialize fills every widget field from that view and
 * sets the starting visibility: the live collaboration button is hidden and disabled, the review
 * image is hidden, and the tip and connection texts are removed.
 */
using Android.Views;
using Android.Widget;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
    public class LiveReplayPreviewSubView
    {
        // Important widgets
        public View m_view;
        public ImageButton m_closeTaggerButton;
        public ImageButton m_cameraSettingsButton;
        public View m_connectionStatusView;
        public ImageButton m_recordingSettingsButton;
        public ImageButton m_liveCollaborationSettingsButton;

        public TextView m_cameraNameTextView;
        public TextView m_recordingTipTextView;
        public TextView m_connectionInfoTextView;

        public ImageButton m_startSessionButton;
        public ImageButton m_eventSettingsButton;

        public ImageButton m_reviewDocumentButton;
        public ImageView m_reviewDocumentImage;

        /// <summary>
        /// Every looked-up id must exist in the layout held by m_view, because the lines below use
        /// the results without null checks.
        /// </summary>
        public void Initialize()
        {
            // Important widgets
            m_closeTaggerButton = m_view.FindViewById<ImageButton>(Resource.Id.btnShowMenu);
            m_cameraSettingsButton = m_view.FindViewById<ImageButton>(Resource.Id.btnCaptureSettings);
            m_connectionStatusView = m_view.FindViewById<View>(Resource.Id.viewCaptureStatus);
            m_recordingSettingsButton = m_view.FindViewById<ImageButton>(Resource.Id.btnCaptureMode);
            m_liveCollaborationSettingsButton = m_view.FindViewById<ImageButton>(Resource.Id.btnLiveCollaborationMode);

            // Fixed texts
            m_cameraNameTextView = m_view.FindViewById<TextView>(Resource.Id.txtCaptureName);
            m_recordingTipTextView = m_view.FindViewById<TextView>(Resource.Id.lblRecordingTip);
            m_connectionInfoTextView = m_view.FindViewById<TextView>(Resource.Id.txtCaptureStatus);

            m_startSessionButton = m_view.FindViewById<ImageButton>(Resource.Id.btnStart);
            m_eventSettingsButton = m_view.FindViewById<ImageButton>(Resource.Id.btnTagList);

            m_reviewDocumentButton = m_view.FindViewById<ImageButton>(Resource.Id.btnReview);
            m_reviewDocumentImage = m_view.FindViewById<ImageView>(Resource.Id.imgReview);

            // Invisible keeps the layout space of the collaboration button and the review image,
            // whereas the two texts below use Gone and take no space until shown.
            m_liveCollaborationSettingsButton.Visibility = ViewStates.Invisible;
            m_liveCollaborationSettingsButton.Enabled = false;
            m_reviewDocumentImage.Visibility = ViewStates.Invisible;

            // The status view gets a CircleOutlineProvider, which sets the outline shape of the
            // connection indicator that ViewModelToView colors.
            m_connectionStatusView.OutlineProvider = new CircleOutlineProvider();

            m_recordingTipTextView.Visibility = ViewStates.Gone;
            m_connectionInfoTextView.Visibility = ViewStates.Gone;
        }
    }
}
