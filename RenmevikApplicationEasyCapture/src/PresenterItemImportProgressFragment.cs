/*
 * Shows a non-cancelable progress dialog for the sector import run held by the application view
 * model and reports its outcome. While resumed, the fragment listens to the importer's progress,
 * finished, failed and canceled events and lets the Cancel button ask the importer to stop. Each
 * end event records success or failure, shows a toast or an error alert as needed, and dismisses
 * the dialog. Leaving the screen runs OnPause, which passes the recorded result through a static
 * proxy shared by all instances and then clears the finished flag.
 */
using System;
using System.ComponentModel;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Android.Views;
using Android.Widget;
using Dialog = Android.App.Dialog;


using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCapture
{

    /// <summary>
    /// The result is true only after the importer's Finished event; failure and cancel both deliver
    /// false.
    /// </summary>
    public delegate void PresenterItemImportFinishedHandler(FragmentActivity activity, bool result);


    public class PresenterItemImportProgressFragmentProxy
    {
        public event PresenterItemImportFinishedHandler ImportFinished;

        public void DoImportFinished(FragmentActivity activity, bool result)
        {
            if (ImportFinished != null)
            {
                ImportFinished(activity, result);
            }
        }
    }

    public class PresenterItemImportProgressFragment : AppCompatDialogFragment
    {
        #region Proxy

        /// <summary>
        /// Shared by all instances and reachable through both properties, so subscribers can attach
        /// before any fragment exists.
        /// </summary>
        public static PresenterItemImportProgressFragmentProxy g_proxy = new PresenterItemImportProgressFragmentProxy();
        public static PresenterItemImportProgressFragmentProxy ProxyStatic
        {
            get
            {
                return g_proxy;
            }
        }
        public PresenterItemImportProgressFragmentProxy Proxy
        {
            get
            {
                return g_proxy;
            }
        }

        #endregion

        bool m_importSuccess = false;
        bool m_importFinished = false;

        EasyCaptureBase.ApplicationViewModel m_applicationViewModel = null;

        ProgressBar m_progressBar;
        Button m_cancelButton;

        /// <summary>
        /// Cancelable is set to false so back or an outside touch cannot dismiss the dialog; it
        /// ends only through the import events.
        /// </summary>
        public static PresenterItemImportProgressFragment Create()
        {
            PresenterItemImportProgressFragment dialog = new PresenterItemImportProgressFragment();
            dialog.Cancelable = false;
            return dialog;
        }

        public PresenterItemImportProgressFragment()
            : base()
        {
        }

        protected PresenterItemImportProgressFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Dialog dialog = null;

            using (var view = Activity.LayoutInflater.
                Inflate(Resource.Layout.organizer_import_running, null))
            {
                using (AlertDialog.Builder builder = new AlertDialog.Builder(this.Activity, Resource.Style.DLGTHEME_Light_MinWidth_60))
                {
                    m_progressBar = view.FindViewById<ProgressBar>(Resource.Id.collapsing_toolbar_layout_progress);

                    builder.SetView(view);
                    builder.SetTitle(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SAVING_EVENT);
                    builder.SetCancelable(false);
                    // Null listener; RegisterUIHandler attaches the click handler that asks the
                    // importer to cancel.
                    builder.SetNegativeButton(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_CANCEL, (Android.Content.IDialogInterfaceOnClickListener)null);

                    dialog = builder.Create();
                }
            }

            if (dialog != null)
            {
                // Caches the application view model only when a dialog was built; OnResume and
                // OnPause use it without a null check, so they rely on OnCreateDialog having run
                // first.
                CreateViewModel();
            }

            return dialog;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

        }

        public override void OnResume()
        {
            base.OnResume();
            m_applicationViewModel.SystemUIHandler.LogInfo("PresenterItemImportProgressFragment --- OnResume");

            ViewModel.Tagger.SectorImporterViewModel sectorImporterViewModel = m_applicationViewModel.SectorImporterViewModel;
            RegisterViewModel();
            RegisterUIHandler();
        }

        public override void OnPause()
        {
            base.OnPause();
            m_applicationViewModel.SystemUIHandler.LogInfo("PresenterItemImportProgressFragment --- OnPause");

            UnregisterUIHandler();
            UnregisterViewModel();

            // The Dismiss calls in the DismissWith methods remove the fragment, which passes
            // through OnPause, so the result is delivered here; the flag is then cleared so a
            // later pause does not report it again.
            if (m_importFinished)
            {
                Proxy.DoImportFinished(this.Activity, m_importSuccess);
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

            // Clears the cached application view model; the importer itself belongs to the
            // application and is not disposed here.
            DestroyViewModel();
            base.OnDestroyView();
        }

        #region Lifecycle management

        void CreateViewModel()
        {
            var app = (RenmevikExpressApplication)Activity.Application;
            m_applicationViewModel = app.ApplicationController.ApplicationViewModel;
        }

        void DestroyViewModel()
        {
            m_applicationViewModel = null;
        }

        /// <summary>
        /// Attaches to the importer that exists at resume time; if none exists, no progress or end
        /// events reach this dialog.
        /// </summary>
        void RegisterViewModel()
        {
            if (m_applicationViewModel.SectorImporterViewModel != null)
            {
                m_applicationViewModel.SectorImporterViewModel.PropertyChanged += OnSectorImporterViewModelPropertyChanged;
                m_applicationViewModel.SectorImporterViewModel.Failed += OnSectorImporterViewModelFailed;
                m_applicationViewModel.SectorImporterViewModel.Finished += OnSectorImporterViewModelSuccess;
                m_applicationViewModel.SectorImporterViewModel.Canceled += OnSectorImporterViewModelCanceled;
            }
        }

        void UnregisterViewModel()
        {
            if (m_applicationViewModel.SectorImporterViewModel != null)
            {
                m_applicationViewModel.SectorImporterViewModel.PropertyChanged -= OnSectorImporterViewModelPropertyChanged;
                m_applicationViewModel.SectorImporterViewModel.Failed -= OnSectorImporterViewModelFailed;
                m_applicationViewModel.SectorImporterViewModel.Finished -= OnSectorImporterViewModelSuccess;
                m_applicationViewModel.SectorImporterViewModel.Canceled -= OnSectorImporterViewModelCanceled;
            }
        }

        void RegisterUIHandler()
        {
            m_cancelButton = ((AlertDialog)this.Dialog).GetButton((int)DialogButtonType.Negative);
            if (m_cancelButton != null)
            {
                m_cancelButton.Click += CancelButton_Clicked;
            }
        }

        void UnregisterUIHandler()
        {
            if (m_cancelButton != null)
            {
                m_cancelButton.Click -= CancelButton_Clicked;
            }
            m_cancelButton = null;
        }

        #endregion

        #region Events Handling

        /// <summary>
        /// Records success before dismissing, because OnPause reads these flags during the
        /// dismissal.
        /// </summary>
        void DismissWithSuccess()
        {
            m_importSuccess = true;
            m_importFinished = true;

            var collectionId = m_applicationViewModel.SectorImporterViewModel.DestinationCollection;
            // Looks the destination up in the global cache by id; if it is not found, the cast
            // yields null and the name is formatted as an empty string.
            var collection = m_applicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindPresenterItem(new Library.Base.DCPReference(-1, collectionId)) as IPresenterItemCollection;

            // A destination id of -1 selects the plain success message; any other id selects the
            // message that names the collection.
            string message = collectionId == -1 ? Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SAVE_EVENT_SUCCESS : String.Format(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SAVE_EVENT_SUCCESSTO, collection?.Name);
            var t = Toast.MakeText(this.Activity.ApplicationContext, message, ToastLength.Short);
            t.Show();

            this.Dismiss();
        }

        void DismissWithCancel()
        {
            m_importSuccess = false;
            m_importFinished = true;

            this.Dismiss();
        }

        void DismissWithError(Exception error)
        {
            m_importSuccess = false;
            m_importFinished = true;

            // Uses a separate alert built on this fragment's Context, so the failure message stays
            // on screen after this dialog is dismissed.
            using (AlertDialog.Builder builder = new AlertDialog.Builder(this.Context, Resource.Style.DLGTHEME_Light_MinWidth_60))
            {
                builder.SetTitle(string.Empty);
                builder.SetMessage(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SAVE_EVENT_FAIL);
                builder.SetCancelable(true);
                builder.SetNegativeButton(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_OK, (Android.Content.IDialogInterfaceOnClickListener)null);
                builder.Create().Show();
            }

            this.Dismiss();
        }

        void OnSectorImporterViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "ConversionProgress"))
            {
                var viewModel = sender as SectorImporterViewModel;
                if (viewModel != null)
                {
                    // Passes one job of one, so ReportProgress keeps the plain title without a job
                    // counter.
                    ReportProgress(viewModel.ConversionProgress, 1, 1);
                }
            }
        }

        void OnSectorImporterViewModelSuccess(object sender, IPresenterItem presenterItem)
        {
            DismissWithSuccess();
        }

        void OnSectorImporterViewModelFailed(object sender, System.Exception error)
        {
            DismissWithError(error);
        }

        void OnSectorImporterViewModelCanceled(object sender, EventArgs e)
        {
            DismissWithCancel();
        }

        /// <summary>
        /// Reports false directly to the proxy and also sets the finished flag.
        /// </summary>
        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);

            m_importSuccess = false;
            m_importFinished = true;
            this.Proxy.DoImportFinished(this.Activity, false);
        }

        #endregion

        #region UI Handling

        /// <summary>
        /// Expects progress as a fraction from 0 to 1 of the bar's maximum; for example, 0.25 with
        /// Max 100 gives 25, and the int cast truncates 0.999 to 99.
        /// </summary>
        void ReportProgress(float progress, int currentJob, int numberOfJobs)
        {
            if (this.Dialog != null)
            {
                String title;

                // With several jobs the title gets a counter, for example job 2 of 3 gives the
                // title followed by (2/3); with one job the plain title is kept.
                if (numberOfJobs > 1)
                {
                    title = String.Format("{0} ({1}/{2})", Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SAVING_EVENT, currentJob, numberOfJobs);
                }
                else
                {
                    title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SAVING_EVENT;
                }

                this.Dialog.SetTitle(title);
            }

            if (m_progressBar != null)
            {
                m_progressBar.Progress = (int)(progress * m_progressBar.Max);
            }
        }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            if (m_applicationViewModel.SectorImporterViewModel != null)
            {
                // Only asks the importer to stop; the dialog closes once the importer raises
                // Canceled and DismissWithCancel runs.
                m_applicationViewModel.SectorImporterViewModel.Cancel();
            }
        }

        #endregion
    }
}
