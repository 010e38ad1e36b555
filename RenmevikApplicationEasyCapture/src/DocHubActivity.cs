/*
 * Shows the name of the lister's current item in the local organizer and one button that opens
 * that item in the tagger. The shared list layout is reused with its list hidden. The current item
 * is read again from the application's view models each time it is needed, and never kept. That
 * way OnResume and the button both see whatever is current at that moment. The screen closes
 * itself when nothing is current.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.App;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Model.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// On phone-sized screens, the document the organizer has current, over the organizer: its
    /// name and a button opening it in the tagger (larger screens show it beside the list).
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class DocHubActivity : AppCompatActivity
    {
        Button m_openButton;

        public DocHubActivity()
        {
        }

        protected DocHubActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Null when the local organizer has no browsing view model or no lister yet, as well as
        /// when nothing is current. The null-conditional steps keep each of those cases from
        /// throwing.
        /// </summary>
        IPresenterItem CurrentItem
        {
            get { return ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel?.PresenterItemListerViewModel?.CurrentItem; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.simple_list_screen);
            // Only the message text and the action button of the shared list screen are used here.
            FindViewById<ListView>(Resource.Id.screen_list).Visibility = Android.Views.ViewStates.Gone;
            m_openButton = FindViewById<Button>(Resource.Id.screen_action_button);
            m_openButton.Click += OpenButton_Click;
        }

        protected override void OnResume()
        {
            base.OnResume();
            var item = CurrentItem;
            if (item == null)
            {
                // Nothing is current any more: back to the list.
                Finish();
                return;
            }
            Title = item.Name;
            // A null name shows as empty text.
            FindViewById<TextView>(Resource.Id.screen_message).Text = item.Name ?? string.Empty;
            m_openButton.Text = "Open";
        }

        protected override void OnDestroy()
        {
            m_openButton.Click -= OpenButton_Click;
            base.OnDestroy();
        }

        private void OpenButton_Click(object sender, EventArgs e)
        {
            var item = CurrentItem;
            // The item is read again at click time, and nothing happens if it is gone by then.
            if (item != null)
                NavigationHelpers.EnterTaggerMode(this, item);
        }
    }
}
