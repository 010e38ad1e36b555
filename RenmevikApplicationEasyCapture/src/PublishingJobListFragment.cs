/*
 * Shows the list of publishing jobs of a publisher view model, with a banner while the publisher
 * is in its error state. It listens weakly through PropertyChangedEventManager to the view model's
 * State and PublishingJobs and to every job's State and Progress. A State change toggles the
 * banner, a list change rebinds the adapter, and a job change refreshes only that job's visible
 * row. Tapping a failed job opens a dialog offering Retry, which reschedules the job, or Report
 * problem, which sends an intent carrying copies of the log files.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Renmevik.Platform.Common.NetAndroid;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Library.Publishing;
using Renmevik.ViewModel.Publisher;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Content.PM;
using Renmevik.Common;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.App;
using Android.Provider;
using Android.Content.Res;
using Android.Text.Style;
using System.IO;
using IDocumentPublisherViewModel = Renmevik.ViewModel.Publisher.IBasePublisherViewModel;


namespace Renmevik.Application.EasyCapture
{
    public class PublishingJobListFragment : AppCompatDialogFragment, IWeakEventListener
    {
        private IDocumentPublisherViewModel m_documentPublisherViewModel;
        private PublishingJobRecyclerAdapter m_adapter;
        private const int WRITE_EXTERNAL_STORAGE_REQUEST_PERMISSION = 302;

        public PublishingJobListFragment() : base() { }
        protected PublishingJobListFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Assigning a new view model stops listening to the old one, pushes the new one to the
        /// adapter and banner, and then subscribes to it and to each of its current jobs.
        /// </summary>
        public IDocumentPublisherViewModel DocumentPublisherViewModel
        {
            get
            {
                return m_documentPublisherViewModel;
            }
            set
            {
                // Listeners on the previous view model are removed first, so its events no longer
                // reach ReceiveWeakEvent.
                if (m_documentPublisherViewModel != null)
                {
                    PropertyChangedEventManager.RemoveListener(m_documentPublisherViewModel, this, "State");
                    PropertyChangedEventManager.RemoveListener(m_documentPublisherViewModel, this, "PublishingJobs");
                }
                m_documentPublisherViewModel = value;
                // These run before the subscriptions, so the adapter and banner show the new state
                // even if no event ever fires.
                UpdatePublishingJobs();
                UpdatePublisherState();
                if (m_documentPublisherViewModel != null)
                {
                    PropertyChangedEventManager.AddListener(m_documentPublisherViewModel, this, "State");
                    PropertyChangedEventManager.AddListener(m_documentPublisherViewModel, this, "PublishingJobs");

                    if (m_documentPublisherViewModel.PublishingJobs != null)
                    {
                        foreach (PublishingJobItem item in m_documentPublisherViewModel.PublishingJobs)
                        {
                            PropertyChangedEventManager.AddListener(item, this, "State");
                            PropertyChangedEventManager.AddListener(item, this, "Progress");
                        }
                    }
                }
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The activity's title is changed while this fragment creates its view.
            Activity.Title = EasyCaptureStrings.IDS_UPLOADING;
            View view = inflater.Inflate(Resource.Layout.PublishingJobList_Layout, container, false);

            using (var recyclerViewList = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.PublishingJobList_ItemRecyclerView))
            {
                if (recyclerViewList != null)
                {
                    recyclerViewList.SetLayoutManager(new LinearLayoutManager(Activity));

                    // The adapter is created once and kept across view recreation; later view
                    // model changes reach it through UpdatePublishingJobs.
                    if (m_adapter == null)
                    {
                        m_adapter = new PublishingJobRecyclerAdapter();
                        m_adapter.DocumentPublisherViewModel = DocumentPublisherViewModel;
                    }
                    recyclerViewList.SetAdapter(m_adapter);
                }
            }

            // setting the publish no connection text...
            using (var textView = view.FindViewById<TextView>(Resource.Id.PublishingJobList_ErrorTextView))
            {
                if (textView != null)
                    textView.Text = EasyCaptureStrings.IDS_PUBLISHING_NOCONNECTION;
            }

            using (var imageView = view.FindViewById<ImageView>(Resource.Id.PublishingJobList_LockedIcon))
            {
                if (imageView != null)
                {
                    imageView.SetColorFilter(new PorterDuffColorFilter(UIHelper.GetColor(Activity, Resource.Color.light_gray), PorterDuff.Mode.SrcAtop));
                }
            }
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            if (m_adapter != null)
            {
                // ItemClick is attached only while resumed and detached in OnPause, so each tap is
                // handled once.
                m_adapter.ItemClick += RecyclerViewAdapter_ItemClick;
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            if (m_adapter != null)
            {
                m_adapter.ItemClick -= RecyclerViewAdapter_ItemClick;
            }
        }

        /// <summary>
        /// Returns null when the view is gone, the list is missing, or no holder is laid out at
        /// that position.
        /// </summary>
        public AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder GetViewHolderByPosition(int position)
        {
            if (!IsViewValid())
                return null;

            using (var recyclerViewList = View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.PublishingJobList_ItemRecyclerView))
            {
                if (recyclerViewList != null)
                    return recyclerViewList.FindViewHolderForLayoutPosition(position);
            }
            return null;
        }

        /// <summary>
        /// Returns true only for events from the publisher view model; job events update a row but
        /// return false.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            bool result = false;
            if (managerType == typeof(PropertyChangedEventManager))
            {
                // The sender is compared by reference with the current view model, so late events
                // from a replaced view model fall through.
                if (sender != null && sender == DocumentPublisherViewModel)
                {
                    if (Common.BindableObject.IsProperty(sender, e as PropertyChangedEventArgs, "State"))
                        UpdatePublisherState();
                    else if (Common.BindableObject.IsProperty(sender, e as PropertyChangedEventArgs, "PublishingJobs") && DocumentPublisherViewModel.PublishingJobs != null)
                    {
                        // Jobs in the new list are subscribed for State and Progress so that their
                        // row updates reach this method.
                        foreach (PublishingJobItem item in DocumentPublisherViewModel.PublishingJobs)
                        {
                            PropertyChangedEventManager.AddListener(item, this, "State");
                            PropertyChangedEventManager.AddListener(item, this, "Progress");
                        }

                        // The list is redrawn only while the fragment's view still exists.
                        if (IsViewValid())
                        {
                            using (var recyclerViewList = View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.PublishingJobList_ItemRecyclerView))
                            {
                                if (recyclerViewList != null)
                                    recyclerViewList.GetAdapter().NotifyDataSetChanged();
                            }
                        }
                    }
                    result = true;
                }
                else if (sender != null && sender is PublishingJobItem)
                {
                    var publishingJobItem = sender as PublishingJobItem;
                    if (publishingJobItem != null)
                    {
                        // update the UI for the progress/state change (i.e. in the future we will want to USE the state to 
                        // show something in the ui - for now we just want to grab the progress so we know how
                        // the copying is going)
                        int positionToRefresh = -1;
                        // The index comes from the view model's job list, which is the list the
                        // adapter binds; if the job is not in it, the position stays -1.
                        if (DocumentPublisherViewModel != null && DocumentPublisherViewModel.PublishingJobs != null && DocumentPublisherViewModel.PublishingJobs.Contains(publishingJobItem))
                            positionToRefresh = DocumentPublisherViewModel.PublishingJobs.ToList().IndexOf(publishingJobItem);


                        // Only a row that is currently laid out is updated; off-screen jobs are
                        // drawn from the view model when they are bound later.
                        var vh = GetViewHolderByPosition(positionToRefresh) as PublishingJobListRecyclerViewHolder;
                        if (vh != null)
                        {
                            // The changed property name is passed along with the holder and the
                            // job.
                            PublishingJobListRecyclerViewHolder.UpdateRecyclerViewHolderWithPublishingJobItem(vh, publishingJobItem, ((PropertyChangedEventArgs)e).PropertyName);
                        }
                    }
                }
            }
            return result;
        }

        #region Private

        /// <summary>
        /// Checks that the fragment, its view and the view's Java object all still exist before any
        /// FindViewById call.
        /// </summary>
        private bool IsViewValid()
        {
            if (Handle != IntPtr.Zero && View != null && View.Handle != IntPtr.Zero)
                return true;
            return false;
        }

        private void UpdatePublishingJobs()
        {
            if (m_adapter != null)
                m_adapter.DocumentPublisherViewModel = DocumentPublisherViewModel;
        }

        /// <summary>
        /// The no-connection banner is visible only when the publisher's state is
        /// SchedulerState.Error and is removed from the layout otherwise, including when there is
        /// no view model.
        /// </summary>
        private void UpdatePublisherState()
        {
            if (IsViewValid())
            {
                using (var relativeLayout = View.FindViewById<RelativeLayout>(Resource.Id.PublishingJobList_NoConnectionLayout))
                {
                    if (relativeLayout != null)
                    {
                        if (DocumentPublisherViewModel != null && DocumentPublisherViewModel.State == SchedulerState.Error)
                        {
                            relativeLayout.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            relativeLayout.Visibility = ViewStates.Gone;
                        }
                    }
                }
            }
        }

        private bool WriteExternalStoragePermissionIsGranted()
        {
            bool retval = true;
            return retval;
        }

        /// <summary>
        /// Builds a send-multiple intent whose subject is the app name, its version name and
        /// "Error", attaches copies of the log files, and opens a chooser for the user to pick the
        /// sending app.
        /// </summary>
        private void ReportProblem()
        {
            string ApplicationName = Resources.GetString(Resource.String.app_name);
            var version = Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionName;

            Android.Content.Intent emailIntent = new Android.Content.Intent(Android.Content.Intent.ActionSendMultiple);
            // Lets the receiving app read the attached content URIs.
            emailIntent.SetFlags(Android.Content.ActivityFlags.GrantReadUriPermission);
            emailIntent.SetType("text/plain");

            emailIntent.PutExtra(Android.Content.Intent.ExtraEmail, new string[]
                {
                    "error.report@vendor.example"
                });
            emailIntent.PutExtra(Android.Content.Intent.ExtraSubject, ApplicationName + " " + version + " Error");
            emailIntent.PutExtra(Android.Content.Intent.ExtraText, "");

            // Copies go into a RenmevikLog folder under the app's external files directory, which
            // is created if it is missing.
            Java.IO.File externalCacheDir = Context.ApplicationContext.GetExternalFilesDir(null);
            string logDirectory = System.IO.Path.Combine(externalCacheDir.AbsolutePath, "RenmevikLog");
            if (!Directory.Exists(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }

            // Need to use Android's versions of File and Uri in order for this all to work
            List<Android.Net.Uri> fileUris = new List<Android.Net.Uri>();
            var presenterUiHandler = ((RenmevikExpressApplication)Activity.Application).ApplicationController.GlobalSystemUIHandler as PresenterUIHandler;
            if (presenterUiHandler != null)
            {
                // Every file in the directory of the current log file is attached, not only the
                // log file itself.
                if (!string.IsNullOrEmpty(presenterUiHandler.FileLoggerPath))
                {
                    var file = new FileInfo(presenterUiHandler.FileLoggerPath);
                    string logFileDir = file.DirectoryName;

                    string[] files = Directory.GetFiles(logFileDir);
                    foreach (string filePath in files)
                    {
                        FileInfo fileInfo = new FileInfo(filePath);
                        if (fileInfo.Exists)
                        {
                            string fileString = System.IO.Path.Combine(logDirectory, fileInfo.Name);
                            // Existing copies are overwritten, so repeated reports send the
                            // current log contents.
                            File.Copy(filePath, fileString, true);
                            // Each copy is exposed through the app's FileProvider, whose authority
                            // is read from resources, because the receiving app gets a content URI
                            // instead of a file path.
                            Android.Net.Uri fileUri = AndroidX.Core.Content.FileProvider.GetUriForFile(Context, Resources.GetString(Resource.String.fileProvider), new Java.IO.File(fileString));
                            fileUris.Add(fileUri);
                        }
                    }
                }
            }

            Android.OS.IParcelable[] imageArray = fileUris.ToArray();
            emailIntent.PutParcelableArrayListExtra(Android.Content.Intent.ExtraStream, imageArray);

            StartActivity(Intent.CreateChooser(emailIntent, EasyCaptureStrings.IDS_SETTINGS_REPORTPROBLEM));
        }

        private void RecyclerViewAdapter_ItemClick(object sender, int position)
        {
            // position is -1 (NO_POSITION) for a tap during a change of the list.
            if (!IsViewValid() || position < 0)
                return;

            using (var recyclerView = View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.PublishingJobList_ItemRecyclerView))
            {
                if (recyclerView != null)
                {
                    var layoutManager = recyclerView.GetLayoutManager() as LinearLayoutManager;
                    var firstVisibleItemPosition = layoutManager.FindFirstVisibleItemPosition();
                    int itemPosition = position + firstVisibleItemPosition;

                    // The job is looked up only when the computed index is inside the job list;
                    // otherwise the tap does nothing.
                    if (DocumentPublisherViewModel != null && DocumentPublisherViewModel.PublishingJobs != null && DocumentPublisherViewModel.PublishingJobs.Count > itemPosition)
                    {
                        var publishingJob = DocumentPublisherViewModel.PublishingJobs[itemPosition];
                        // Only jobs carrying an error open the dialog; taps on other jobs are
                        // ignored.
                        if (publishingJob != null && publishingJob.Error != null)
                        {
                            using (var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.RenmevikTheme))
                            {
                                builder.SetTitle(EasyCaptureStrings.IDS_PUBLISHING_ERROR_TITLE);
                                builder.SetMessage(EasyCaptureStrings.IDS_PUBLISHING_ERROR_NODETAIL);
                                builder.SetCancelable(true);
                                builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, delegate { });
                                builder.SetNeutralButton(EasyCaptureStrings.IDS_SETTINGS_REPORTPROBLEM, (sender2, e2) =>
                                {
                                    // The report is sent only when the permission check returns
                                    // true.
                                    if (WriteExternalStoragePermissionIsGranted())
                                        ReportProblem();
                                }
                                );
                                builder.SetPositiveButton(EasyCaptureStrings.IDS_RETRY, (sender2, e2) =>
                                    {
                                        // Retry hands the same job object back to the publisher's
                                        // scheduler.
                                        DocumentPublisherViewModel.PublisherScheduler.Reschedule(publishingJob);
                                    }
                                );
                                builder.Create().Show();
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
