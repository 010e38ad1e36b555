/*
 * Shows a non-cancelable progress dialog while the application's multi-video importer runs, and
 * reports the outcome through one static proxy shared by all instances. OnCreateDialog builds the
 * dialog and fetches the application view model. OnResume then either starts the import or, if it
 * has already ended, finishes at once; after that it subscribes to importer events and the Cancel
 * button. Success, failure and cancellation all go through DoFinish, which records the result and
 * dismisses, and OnPause hands that result to ImportFinished subscribers after removing the
 * handlers.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Library.Web;
using Renmevik.Component;
using Renmevik.Component.ReporterLib;
using System.IO;

namespace Renmevik.Application.EasyCapture
{
	/// <summary>
	/// Carries the ImportFinished event through a single object held statically by the fragment
	/// class, so listeners stay attached across fragment instances.
	/// </summary>
	public class ImportProgressFragmentProxy
	{
		public event ImportFinishedHandler ImportFinished;

		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		public void DoImportFinished(FragmentActivity activity, bool result)
		{
			if (ImportFinished != null)
				ImportFinished(activity, result);
		}
	}

	// https://developer.android.com/reference/android/app/DialogFragment
	public class GalleryImporterProgressFragment : AndroidX.AppCompat.App.AppCompatDialogFragment
	{
		/// <summary>
		/// Static, so every fragment instance and every caller of ProxyStatic or Proxy share the
		/// same event source and its subscriptions.
		/// </summary>
		public static ImportProgressFragmentProxy g_proxy = new ImportProgressFragmentProxy();
		public static ImportProgressFragmentProxy ProxyStatic { get { return g_proxy; } }
		public ImportProgressFragmentProxy Proxy { get { return g_proxy; } }

		/// <summary>
		/// Outcome of the import and whether it still has to be reported. DoFinish or OnCancel sets
		/// them, and OnPause consumes them once.
		/// </summary>
		bool m_importSuccess;
		bool m_importFinished;

		ApplicationViewModel m_applicationViewModel;

		ProgressBar m_progressBar;
		Button m_cancelButton;

		/// <summary>
		/// Blocks dismissal by the back button or an outside touch; the import can still be stopped
		/// through the dialog's Cancel button.
		/// </summary>
		public static GalleryImporterProgressFragment Create()
		{
			GalleryImporterProgressFragment fragment = new GalleryImporterProgressFragment();
			fragment.Cancelable = false;
			return fragment;
		}

		public GalleryImporterProgressFragment()
		{
		}

		protected GalleryImporterProgressFragment(IntPtr javaReference, JniHandleOwnership transfer) :
			base(javaReference, transfer)
		{
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog res = null;

			using (var viewDialog = Activity.LayoutInflater.Inflate(Resource.Layout.importprogressfragment, null))
			{
				using (var alertDialogBuilder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.Widget_Renmevik_Dialog))
				{
					m_progressBar = viewDialog.FindViewById<ProgressBar>(Resource.Id.progressBar);

					alertDialogBuilder.SetView(viewDialog);
					alertDialogBuilder.SetTitle(EasyCaptureStrings.IDS_VIDEO_IMPORTER_IMPORTING);
					alertDialogBuilder.SetCancelable(false);
					// No listener is given here. Clicks reach CancelButton_Clicked, which
					// RegisterUIHandler attaches once the dialog is showing, and that handler asks
					// the importer to cancel.
					alertDialogBuilder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (IDialogInterfaceOnClickListener)null);

					res = alertDialogBuilder.Create();
				}
			}

			if (res != null)
			{
				// Fetched only when a dialog was built. OnResume, OnPause and the event handlers
				// dereference m_applicationViewModel and rely on this having run.
				CreateViewModel();
			}

			return res;
		}


		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override void OnDismiss(IDialogInterface dialog)
		{
			base.OnDismiss(dialog);
		}

		public override void OnCancel(IDialogInterface dialog)
		{
			base.OnCancel(dialog);

			m_importSuccess = false;
			m_importFinished = true; // not completely true, but force UI notifications
			// Reports failure immediately instead of waiting for OnPause.
			Proxy.DoImportFinished(Activity, false);
		}

		public override void OnResume()
		{
			base.OnResume();
			m_applicationViewModel.SystemUIHandler.LogInfo("GalleryImporterProgressFragment --- OnResume");

			var viewModel = m_applicationViewModel.MultiVideoImporterViewModel;
			if (viewModel != null)
			{
				var state = viewModel.State;

				// The import ended while the fragment was not resumed, so its events were missed
				// and the outcome is replayed from the state. Interrupted ends like a
				// cancellation, with no toast.
				if (state == BackgroundWorkerState.Completed || state == BackgroundWorkerState.Error || state == BackgroundWorkerState.Interrupted)
				{
					// Deferred through the dispatcher, so DoFinish and its Dismiss run after
					// OnResume has returned.
					Renmevik.Common.ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
					{
						if (state == BackgroundWorkerState.Completed)
							DoFinish(true, EasyCaptureStrings.IDS_VIDEO_IMPORTER_SUCCESSES);
						else if (state == BackgroundWorkerState.Error)
							DoFinish(false, EasyCaptureStrings.IDS_VIDEO_IMPORTER_FAILED);
						else
							DoFinish(false, null);
					});
				}
				else
				{
					// Runs on every resume in which the importer is not in a finished state.
					viewModel.StartImport();
				}
			}

			// Paired with UnregisterUIHandler and UnregisterViewModel in OnPause, so handlers are
			// attached only while the fragment is resumed.
			RegisterViewModel();
			RegisterUIHandler();
		}

		public override void OnPause()
		{
			base.OnPause();
			m_applicationViewModel.SystemUIHandler.LogInfo("GalleryImporterProgressFragment --- OnPause");

			UnregisterUIHandler();
			UnregisterViewModel();

			// execute the success / failure handlers when we have '1' been destroyed/re-created and '2' are not in cancel stage
			if (m_importFinished)
			{
				// Clearing the flag means each finish is delivered once.
				Proxy.DoImportFinished(Activity, m_importSuccess);
				m_importFinished = false;
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override void OnDestroyView()
		{
			if (m_progressBar != null)
			{
				m_progressBar.Dispose();
				m_progressBar = null;
			}

			// Dropped here; OnCreateDialog fetches it again when the dialog is rebuilt.
			DestroyViewModel();
			base.OnDestroyView();
		}

		private void CreateViewModel()
		{
			var application = (RenmevikExpressApplication)Activity.Application;
			m_applicationViewModel = application.ApplicationController.ApplicationViewModel;
		}

		private void DestroyViewModel()
		{
			m_applicationViewModel = null;
		}

		private void RegisterViewModel()
		{
			if (m_applicationViewModel.MultiVideoImporterViewModel != null)
			{
				m_applicationViewModel.MultiVideoImporterViewModel.Progress += GalleryMultiImporterViewModel_Progress;
				m_applicationViewModel.MultiVideoImporterViewModel.Failed += GalleryMultiImporterViewModel_Failed;
				m_applicationViewModel.MultiVideoImporterViewModel.Success += GalleryMultiImporterViewModel_Success;
				m_applicationViewModel.MultiVideoImporterViewModel.Cancelled += MultiVideoImporterViewModel_Cancelled;
			}
		}

		private void UnregisterViewModel()
		{
			if (m_applicationViewModel.MultiVideoImporterViewModel != null)
			{
				m_applicationViewModel.MultiVideoImporterViewModel.Progress -= GalleryMultiImporterViewModel_Progress;
				m_applicationViewModel.MultiVideoImporterViewModel.Failed -= GalleryMultiImporterViewModel_Failed;
				m_applicationViewModel.MultiVideoImporterViewModel.Success -= GalleryMultiImporterViewModel_Success;
				m_applicationViewModel.MultiVideoImporterViewModel.Cancelled -= MultiVideoImporterViewModel_Cancelled;
			}
		}

		private void RegisterUIHandler()
		{
			// The dialog's negative button. If GetButton returns null, no click handler is
			// attached.
			m_cancelButton = ((AndroidX.AppCompat.App.AlertDialog)Dialog).GetButton((int)DialogButtonType.Negative);
			if (m_cancelButton != null)
				m_cancelButton.Click += CancelButton_Clicked;
		}

		private void UnregisterUIHandler()
		{
			if (m_cancelButton != null)
				m_cancelButton.Click -= CancelButton_Clicked;
			m_cancelButton = null;
		}

		/// <summary>
		/// Shared end path for success, failure and cancellation. It stores the result for OnPause
		/// to report, shows toastText when it is not null, then dismisses the dialog, which removes
		/// the fragment and so leads to OnPause.
		/// </summary>
		private void DoFinish(bool success, string toastText)
		{
			m_importSuccess = success;
			m_importFinished = true; // not completely true, but force UI notifications

			if (toastText != null)
			{
				var toast = Toast.MakeText(Activity.ApplicationContext, toastText, ToastLength.Short);
				toast.Show();
			}

			Dismiss();
		}

		private void GalleryMultiImporterViewModel_Success(object sender, EventArgs e)
		{
			DoFinish(true, EasyCaptureStrings.IDS_VIDEO_IMPORTER_SUCCESSES);
		}

		private void GalleryMultiImporterViewModel_Failed(object sender, EventArgs e)
		{
			DoFinish(false, EasyCaptureStrings.IDS_VIDEO_IMPORTER_FAILED);
		}

		private void MultiVideoImporterViewModel_Cancelled(object sender, EventArgs e)
		{
			DoFinish(false, null);
		}

		private void GalleryMultiImporterViewModel_Progress(object sender, MultiVideoImporterProgress e)
		{
			if (Dialog != null)
			{
				// Title gets the item counter, e.g. the importing prefix followed by (2/5) for
				// CurrentContractorNbr 2 and ContractorNbrs 5.
				Dialog.SetTitle(string.Format("{0} ({1}/{2})", EasyCaptureStrings.IDS_VIDEO_IMPORTER_IMPORTING, e.CurrentContractorNbr, e.ContractorNbrs));
			}
			if (m_progressBar != null)
			{
				// e.Progress is used as a fraction of the bar: 0.25 with Max 100 sets 25.
				m_progressBar.Progress = (int)(e.Progress * m_progressBar.Max);
			}
		}

		private void CancelButton_Clicked(object sender, EventArgs e)
		{
			// Only requests cancellation. The dialog closes when the importer raises Cancelled and
			// DoFinish runs.
			if (m_applicationViewModel.MultiVideoImporterViewModel != null)
				m_applicationViewModel.MultiVideoImporterViewModel.CancelImport();
		}

	}

}
