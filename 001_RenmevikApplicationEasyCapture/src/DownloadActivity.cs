using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Opened by a shared link to a video (the intent's data): keeps the download's state in a
    /// DownloadViewModel and closes when the download has finished. The controller does not
    /// restart the organizer over it.
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class DownloadActivity : AppCompatActivity
    {
        readonly DownloadViewModel m_downloadViewModel = new DownloadViewModel();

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
        }

        protected override void OnDestroy()
        {
            m_downloadViewModel.DownloadFinished -= OnDownloadFinished;
            base.OnDestroy();
        }

        private void OnDownloadFinished(FragmentActivity activity, bool result)
        {
            m_downloadViewModel.Reset();
            Finish();
        }
    }
}
