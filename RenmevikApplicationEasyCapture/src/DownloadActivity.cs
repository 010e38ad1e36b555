using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Publisher;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Opened by a shared link to a video (the intent's data, an application link whose content
    /// reference is the document): the controller enters the download mode, the user chooses the
    /// destination collection (CollectionSelectionDialog), and the application's document importer
    /// brings the document into it. The download's state is kept in a DownloadViewModel; once it
    /// has finished the screen closes, to the organizer after a download that succeeded. The
    /// controller does not restart the organizer over it. Signed out, the user signs in first
    /// (LoginWhileInDownload). A link without a document, or a download that failed (a document
    /// the user may not read or the server does not have), ends with the app's message.
    /// </summary>
    [Activity(Label = "@string/app_name")]
    // The app's links (AppLinkBuilder's scheme: dcpl://host/Download?CR=...).
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataSchemes = new[] { "dcpl" })]
    public class DownloadActivity : AppCompatActivity
    {
        readonly DownloadViewModel m_downloadViewModel = new DownloadViewModel();
        IDocumentImporterViewModel m_importer;

        public DownloadActivity()
        {
        }

        protected DownloadActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DownloadViewModel DownloadViewModel
        {
            get { return m_downloadViewModel; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.simple_list_screen);
            FindViewById<TextView>(Resource.Id.screen_message).Text = Intent?.DataString ?? string.Empty;
            FindViewById<Button>(Resource.Id.screen_action_button).Visibility = Android.Views.ViewStates.Gone;
            m_downloadViewModel.DownloadFinished += OnDownloadFinished;

            try
            {
                m_downloadViewModel.m_appLinkParser = new AppLinkParser(Intent.DataString ?? string.Empty);
            }
            catch (ArgumentException)
            {
            }
            m_downloadViewModel.m_documentReferences = new[] { m_downloadViewModel.m_appLinkParser?.DCPReferenceCommandArg };
            var controller = ((RenmevikExpressApplication)Application).ApplicationController;
            controller.EnterDownloadMode(m_downloadViewModel.m_documentReferences);
            m_importer = controller.ApplicationViewModel.DocumentImporterViewModel;
        }

        protected override void OnStart()
        {
            base.OnStart();
            CollectionSelectionDialog.g_proxy.CollectionSelected += OnCollectionSelected;
            m_importer.PropertyChanged += Importer_PropertyChanged;
            if (m_downloadViewModel.m_documentReferences[0] == null)
            {
                DownloadFailed();
            }
            else if (!m_downloadViewModel.m_downloadStarted && LoginViewModel.IsUserLoggedIn && SupportFragmentManager.FindFragmentByTag("DownloadCollectionSelectionDialog") == null)
            {
                CollectionSelectionDialog.CreateDialog(EasyCaptureStrings.IDS_DOWNLOAD).Show(SupportFragmentManager, "DownloadCollectionSelectionDialog");
            }
        }

        /// <summary>
        /// Signed out, the sign-in comes first (the controller returns here after it); back from a
        /// sign-in that did not sign in, the download ends.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            var controller = ((RenmevikExpressApplication)Application).ApplicationController;
            if (LoginViewModel.IsUserLoggedIn || m_downloadViewModel.m_documentReferences[0] == null)
                return;
            if (controller.LoginWhileInDownload)
            {
                controller.LoginWhileInDownload = false;
                m_downloadViewModel.DoDownloadFinished(this, false);
                return;
            }
            controller.LoginWhileInDownload = true;
            controller.LoginDialog();
        }

        protected override void OnStop()
        {
            CollectionSelectionDialog.g_proxy.CollectionSelected -= OnCollectionSelected;
            m_importer.PropertyChanged -= Importer_PropertyChanged;
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            m_downloadViewModel.DownloadFinished -= OnDownloadFinished;
            base.OnDestroy();
        }

        /// <summary>
        /// The destination is chosen: the document is imported into it. No destination ends the
        /// download.
        /// </summary>
        private void OnCollectionSelected(FragmentActivity activity, IPresenterItemCollection collection)
        {
            if (collection == null)
            {
                m_downloadViewModel.DoDownloadFinished(this, false);
                return;
            }
            m_downloadViewModel.DestinationCollection = collection.Id;
            m_downloadViewModel.m_downloadStarted = true;
            m_importer.DestinationCollection = collection.Id;
            m_importer.Import(m_downloadViewModel.m_documentReferences[0]);
        }

        private void Importer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "ImportedMatch") && m_importer.ImportedMatch != null)
            {
                ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
                {
                    m_downloadViewModel.m_destinationMatch = m_importer.ImportedMatch;
                    m_downloadViewModel.m_downloadSuccess = true;
                    m_downloadViewModel.DoDownloadFinished(this, true);
                });
            }
            else if (BindableObject.IsProperty(sender, e, "State") && m_importer.State == BackgroundWorkerState.Error)
            {
                ExtendedDispatcher.Dispatcher.BeginInvoke(DownloadFailed);
            }
        }

        /// <summary>
        /// Tells the user that the document could not be downloaded; the download ends once the
        /// message is dismissed.
        /// </summary>
        private void DownloadFailed()
        {
            new AndroidX.AppCompat.App.AlertDialog.Builder(this).SetMessage(EasyCaptureStrings.IDS_ERROR_DOWNLOADING_NO_RIGHTS).SetCancelable(false)
                .SetNegativeButton(EasyCaptureStrings.IDS_OK, (s, e) => m_downloadViewModel.DoDownloadFinished(this, false)).Show();
        }

        private Renmevik.ViewModel.Session.ILoginViewModel LoginViewModel
        {
            get { return ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.LoginViewModel; }
        }

        private void OnDownloadFinished(FragmentActivity activity, bool result)
        {
            m_downloadViewModel.Reset();
            // After a download, the organizer lists the new local document.
            if (result)
            {
                ((RenmevikExpressApplication)Application).ApplicationController.BackToMainActivity();
            }
            Finish();
        }
    }
}
