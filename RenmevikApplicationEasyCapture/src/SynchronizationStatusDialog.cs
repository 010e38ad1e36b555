/*
 * Dialog that shows synchronization figures in three boxes and offers a button to start a
 * synchronization. The boxes are the local library (match count and size), the synchronized
 * collections (collection count and online match count) and the offline videos (count and size).
 * OnCreateDialog builds an AlertDialog from a layout, keeps its text views and creates a
 * CloudManagementViewModel. OnResume activates that view model and subscribes to it and to the
 * shared SynchronizationScheduler. It also wires the neutral button and fills the views through
 * ViewModelToView. OnPause undoes the wiring, and OnDestroyView disposes the view model and every
 * kept view. Property changes call ViewModelToView again so the texts and button state stay
 * current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using AndroidX.AppCompat.App;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.MonoX;
using Renmevik.Common.Statistics;
using Renmevik.Library.Synchronization;

namespace Renmevik.Application.EasyCapture
{
	public class SynchronizationStatusDialog : AppCompatDialogFragment
	{
		/// <summary>
		/// Read from the dialog in OnResume instead of the builder. A Click handler is attached to
		/// it directly, so tapping it runs Dialog_SynchronizeClicked instead of the dialog's
		/// default button handling.
		/// </summary>
		private Button m_synchronizeButton;
        private SynchronizationStatusView m_synchronizationStatusView;
        private CloudManagementViewModel m_cloudManagementViewModel;
        private TextView m_localCollectionTitle;

		// Local Library box
		private  TextView m_localVideoCount;
		private  TextView m_localVideoSize;

		// Online collection box
		private TextView m_synchCollectionTitle;
		private TextView m_remoteVideoCount;

		// Offline videos box
		private TextView m_offlineVideoCount;
		private TextView m_offlineVideoSize;

        /// <summary>
        /// Plain factory; the dialog takes no arguments.
        /// </summary>
        public static SynchronizationStatusDialog CreateDialog()
        {
            SynchronizationStatusDialog dialog = new SynchronizationStatusDialog();
            return dialog;
        }

		/// <summary>
		/// Runtime constructor used when a managed peer has to be made for an existing Java object.
		/// </summary>
		protected SynchronizationStatusDialog(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        { }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SynchronizationStatusDialog()
        { 
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Dialog dialog = null;
            // The builder and the inflated view are only used inside these blocks; the dialog
            // built from them is what lives on.
            using (var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AppCompatDarkCustomAlertDialogStyle))
            {
                using (var view = this.Activity.LayoutInflater.Inflate(Resource.Layout.synchronization_status_layout, null))
                {
                    builder.SetTitle(EasyCaptureStrings.IDS_SYNCSTATUS_TITLE);

                    this.m_synchronizationStatusView = view.FindViewById<SynchronizationStatusView>(Resource.Id.synchstatus_status_view);
                    // The status view is given the shared scheduler instance, and OnDestroyView
                    // sets it back to null before disposing the view.
                    if (this.m_synchronizationStatusView != null)
                        this.m_synchronizationStatusView.SynchronizationScheduler = SynchronizationScheduler.Instance;

                    this.m_localCollectionTitle = view.FindViewById<TextView>(Resource.Id.local_collection);
                    if(this.m_localCollectionTitle != null)
                    {
                        m_localCollectionTitle.Text = EasyCaptureStrings.IDS_LOCAL_COLLECTION;
					}

					m_localVideoCount = view.FindViewById<TextView>(Resource.Id.local_video_value);
					m_localVideoSize = view.FindViewById<TextView>(Resource.Id.local_video_size_value);

					m_synchCollectionTitle = view.FindViewById<TextView>(Resource.Id.cloud_collection);
					m_remoteVideoCount = view.FindViewById<TextView>(Resource.Id.online_video_value);

					m_offlineVideoCount = view.FindViewById<TextView>(Resource.Id.offline_video_value);
					m_offlineVideoSize = view.FindViewById<TextView>(Resource.Id.offline_video_size_value);

                    builder.SetView(view);
                    builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (sender, e) => this.Dialog_CancelButtonClicked(sender, e));
                    // The button is created with no listener here; its Click is attached in
                    // OnResume, once the dialog can return the button.
                    builder.SetNeutralButton(EasyCaptureStrings.IDS_SYNCHRONIZE, (IDialogInterfaceOnClickListener)null);
                    builder.SetCancelable(true);

                    dialog = builder.Create();
                }
            }

            // The view model is created only when a dialog was built. The register, unregister and
            // destroy steps check it for null for this reason.
            if(dialog != null)
            {
                CreateViewModel();
            }
            return dialog;
        }

        /// <summary>
        /// Called when the fragment is first created.  
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Called when the dialog is dismissed.
        /// </summary>
        /// <param name="dialog"></param>
        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        /// <summary>
        /// Called when the fragment is visible to the user and actively running.  
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            RegisterViewModel();

			// The cast matches the builder type used in OnCreateDialog.
			m_synchronizeButton = ((AndroidX.AppCompat.App.AlertDialog)Dialog).GetButton((int)DialogButtonType.Neutral);
			if(m_synchronizeButton != null)
			{
				m_synchronizeButton.Click += this.Dialog_SynchronizeClicked;
			}

            // Stack the buttons vertically on small and normal size screens
            if (ScreenLayout.IsSmallOrNormal(Resources) && m_synchronizeButton != null)
            {
                // The button's parent LinearLayout is switched to a vertical, right-aligned stack,
                // so the buttons sit one above the other.
                using (LinearLayout layout = (LinearLayout)m_synchronizeButton.Parent)
				{
                    layout.Orientation = Orientation.Vertical;
					layout.SetHorizontalGravity(GravityFlags.Right);
                }
            }

            // Runs after registration so current values are shown at once, even if no change event
            // ever arrives.
            this.ViewModelToView();
        }

        /// <summary>
        /// Called when the fragment is no longer resumed.  
        /// </summary>
        public override void OnPause()
        {
            // Mirrors OnResume so each resume adds the handlers exactly once; skipping it would
            // stack duplicate handlers on the next resume.
            base.OnPause();

            if(m_synchronizeButton != null)
            {
                m_synchronizeButton.Click -= Dialog_SynchronizeClicked;
            }

            UnregisterViewModel();
        }

        /// <summary>
        /// The final call you receive before your fragment is destroyed. 
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Called when the view previously created by OnCreateView has been detached from the fragment.
        /// </summary>
        public override void OnDestroyView()
        {
            // The view model goes first, then each kept view is disposed and set to null. The
            // button's Click is removed again; removing a handler that is not attached has no
            // effect in C#. The base call comes last.
            DestroyViewModel();
            if (m_offlineVideoSize != null)
            {
                m_offlineVideoSize.Dispose();
                m_offlineVideoSize = null;
            }
            if (m_offlineVideoCount != null)
            {
                m_offlineVideoCount.Dispose();
                m_offlineVideoCount = null;
            }
            if (m_remoteVideoCount != null)
            {
                m_remoteVideoCount.Dispose();
                m_remoteVideoCount = null;
            }
            if (m_localCollectionTitle != null)
            {
                m_localCollectionTitle.Dispose();
                m_localCollectionTitle = null;
            }
            if (m_synchCollectionTitle != null)
            {
                m_synchCollectionTitle.Dispose();
                m_synchCollectionTitle = null;
            }
            if (m_localVideoSize != null)
            {
                m_localVideoSize.Dispose();
                m_localVideoSize = null;
            }
            if (m_localVideoCount != null)
            {
                m_localVideoCount.Dispose();
                m_localVideoCount = null;
            }
            if (this.m_synchronizationStatusView != null)
            {
                this.m_synchronizationStatusView.SynchronizationScheduler = null;
                this.m_synchronizationStatusView.Dispose();
                this.m_synchronizationStatusView = null;
            }
            if (this.m_synchronizeButton != null)
            {
                this.m_synchronizeButton.Click -= this.Dialog_SynchronizeClicked;
                this.m_synchronizeButton.Dispose();
                this.m_synchronizeButton = null;
            }
            base.OnDestroyView();
        }

        /// <summary>
        /// Needs Activity to reach the application's view model, whose PresenterContext initialises
        /// the new CloudManagementViewModel.
        /// </summary>
        private void CreateViewModel()
        {
            var applicationViewModel = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel;
            this.m_cloudManagementViewModel = new CloudManagementViewModel();
            this.m_cloudManagementViewModel.Init(applicationViewModel.PresenterContext);
        }

        private void DestroyViewModel()
        {
            if(this.m_cloudManagementViewModel != null)
            {
                this.m_cloudManagementViewModel.Dispose();
                this.m_cloudManagementViewModel = null;
            }
        }

        private void RegisterViewModel()
        {
            if(this.m_cloudManagementViewModel != null)
            {
                // Activation happens before subscribing, and UnregisterViewModel unsubscribes
                // before deactivating, so the two orders are the reverse of each other.
                this.m_cloudManagementViewModel.Activate(true);
                this.m_cloudManagementViewModel.PropertyChanged += CloudManagementViewModel_PropertyChanged;
                
                // The scheduler subscription sits inside the view model null check, so it is only
                // made when a view model exists; UnregisterViewModel mirrors this.
                SynchronizationScheduler.Instance.PropertyChanged += SynchronizationScheduler_PropertyChanged;
            }
        }

        private void UnregisterViewModel()
        {
            if (this.m_cloudManagementViewModel != null)
            {
                this.m_cloudManagementViewModel.PropertyChanged -= CloudManagementViewModel_PropertyChanged;

                SynchronizationScheduler.Instance.PropertyChanged -= SynchronizationScheduler_PropertyChanged;
                this.m_cloudManagementViewModel.Activate(false);
            }
        }

        /// <summary>
        /// Copies scheduler and view model state into the widgets. Counts above 1 use the plural
        /// format and anything else uses the singular format with the count. For example, 3 gives
        /// IDS_X_VIDEOSFormat(3), and both 1 and 0 give IDS_1_VIDEOFormat. Values default to 0 when
        /// the view model is null.
        /// </summary>
        private void ViewModelToView()
        {
            if(m_synchronizeButton != null)
            {
                m_synchronizeButton.Enabled = SynchronizationScheduler.Instance.CanSynchronize;
            }

			// Local Library box
			int matchesInLocalLibCount = this.m_cloudManagementViewModel != null ? this.m_cloudManagementViewModel.MatchesInLocalLibraryCount : 0;
			// The video counts and sizes are only written once MatchListIsRetrieved is true, so
			// they keep the layout's text until the list arrives.
			if (m_localVideoCount != null && m_cloudManagementViewModel.MatchListIsRetrieved)
			{
				m_localVideoCount.Text = matchesInLocalLibCount > 1 ? EasyCaptureStrings.IDS_X_VIDEOSFormat(matchesInLocalLibCount) : EasyCaptureStrings.IDS_1_VIDEOFormat(matchesInLocalLibCount);
			}
			float matchesInLocalLibSize = this.m_cloudManagementViewModel != null ? this.m_cloudManagementViewModel.SizeOfMatchesInLocalLibrary : 0;
			if (m_localVideoSize != null && m_cloudManagementViewModel.MatchListIsRetrieved)
			{
				m_localVideoSize.Text = DataFormatter.FormatByteSize(matchesInLocalLibSize);
			}

			// SyncCollections box
			int collCount = this.m_cloudManagementViewModel != null ? this.m_cloudManagementViewModel.SynchronizedCollectionCount : 0;
			// The collection title does not wait for MatchListIsRetrieved and is written on every
			// call.
			if (m_synchCollectionTitle != null)
			{
                m_synchCollectionTitle.Text = collCount > 1 ? EasyCaptureStrings.IDS_CLOUD_COLLECTIONSFormat(collCount) : EasyCaptureStrings.IDS_CLOUD_COLLECTIONFormat(collCount);
			}

			int matchesIsSyncOnlineCount = this.m_cloudManagementViewModel != null ? this.m_cloudManagementViewModel.SynchronizedMatchesOnLineCount : 0;
			if (m_remoteVideoCount != null && m_cloudManagementViewModel.MatchListIsRetrieved)
			{
				m_remoteVideoCount.Text = matchesIsSyncOnlineCount > 1 ? EasyCaptureStrings.IDS_X_VIDEOSFormat(matchesIsSyncOnlineCount) : EasyCaptureStrings.IDS_1_VIDEOFormat(matchesIsSyncOnlineCount);
			}

			// Offline Videos box
			int matchesIsSyncOfflineCount = this.m_cloudManagementViewModel != null ? this.m_cloudManagementViewModel.SynchronizedMatchesOffLineCount : 0;
			if (m_offlineVideoCount != null && m_cloudManagementViewModel.MatchListIsRetrieved)
			{
				m_offlineVideoCount.Text = matchesIsSyncOfflineCount > 1 ? EasyCaptureStrings.IDS_X_VIDEOSFormat(matchesIsSyncOfflineCount) : EasyCaptureStrings.IDS_1_VIDEOFormat(matchesIsSyncOfflineCount);
			}

			float matchesIsSyncOfflineSize = this.m_cloudManagementViewModel != null ? this.m_cloudManagementViewModel.SizeOfSynchronizedMatchesOffLine : 0;
			string s = DataFormatter.FormatByteSize(matchesIsSyncOfflineSize);
			if (m_offlineVideoSize != null && m_cloudManagementViewModel.MatchListIsRetrieved)
			{
				m_offlineVideoSize.Text = DataFormatter.FormatByteSize(matchesIsSyncOfflineSize);
			}
		}

		/// <summary>
		/// CanSynchronize is checked again at click time, because the button state can lag behind
		/// the scheduler. The analytics event is sent before Synchronize is called.
		/// </summary>
		private void Dialog_SynchronizeClicked(object sender, EventArgs e)
		{
			if (SynchronizationScheduler.Instance.CanSynchronize)
            {
				string category = StatisticsTrackingEventCategory.GetLocations.ToString();
				string action = StatisticsTrackingEventAction.SyncButtonClicked.ToString();
				string label = StatisticsTrackingEventLabel.GetLocations.ToString();
				RenmevikExpressApplication app = (Activity.Application as RenmevikExpressApplication);
				app.SendGoogleAnalyticsEvent(category, action, label);

                SynchronizationScheduler.Instance.Synchronize();
            }
        }

        /// <summary>
        /// Empty handler; the negative button has the builder's default behaviour of closing the
        /// dialog.
        /// </summary>
        private void Dialog_CancelButtonClicked(object sender, Android.Content.DialogClickEventArgs e)
        { 
        }

        private void SynchronizationScheduler_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a CanSynchronize change refreshes the dialog; other scheduler properties are
            // ignored.
            if (BindableObject.IsProperty(sender, e, nameof(SynchronizationScheduler.CanSynchronize)))
            {
                ViewModelToView();
            }
        }

        private void CloudManagementViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two properties trigger a refresh. Changes to other view model properties,
            // such as MatchListIsRetrieved or the sizes, show up only when one of these two
            // changes or the dialog resumes.
            if(BindableObject.IsProperty(sender, e, nameof(CloudManagementViewModel.MatchesInLocalLibraryCount)) ||
               BindableObject.IsProperty(sender, e, nameof(CloudManagementViewModel.SynchronizedCollectionCount)))
            {
                ViewModelToView();
            }
        }
    }
}
