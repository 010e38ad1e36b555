using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Renmevik.Library.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The content of a channel or collection on the server (the remote organizer's browsing list,
    /// loaded by the caller), titled with the subscription's name; tapping a video opens it in the
    /// tagger. Started with a TV context to restore (TvContextRecreationHelper) and, when asked,
    /// a refresh of the list (AddForceRefreshExtras).
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class RemoteContentActivity : TVContextRecreationActivityBase
    {
        private const string FORCE_REFRESH_KEY = "FORCE_REFRESH";

        ListView m_listView;
        IPresenterItemListerViewModel m_lister;

        /// <summary>Asks the started screen to refresh its list.</summary>
        public static void AddForceRefreshExtras(Intent intent)
        {
            intent.PutExtra(FORCE_REFRESH_KEY, true);
        }

        public RemoteContentActivity()
        {
        }

        protected RemoteContentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.simple_list_screen);
            Title = HetakusoNaVM.RemoteContentTitle;
            using (var title = FindViewById<TextView>(Resource.Id.screen_message))
                title.Text = HetakusoNaVM.RemoteContentTitle;
            FindViewById<Button>(Resource.Id.screen_action_button).Visibility = Android.Views.ViewStates.Gone;
            m_listView = FindViewById<ListView>(Resource.Id.screen_list);
            m_listView.ItemClick += ListView_ItemClick;
        }

        protected override void OnResume()
        {
            base.OnResume();
            TryHonorIntentAsTvContextRecreation();

            var browsing = ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.RemoteOrganizerViewModel.BrowsingViewModel;
            m_lister = browsing?.PresenterItemListerViewModel;
            if (Intent.GetBooleanExtra(FORCE_REFRESH_KEY, false) && browsing != null && browsing.CanRefresh)
            {
                Intent.PutExtra(FORCE_REFRESH_KEY, false);
                browsing.Refresh();
            }
            ShowList();
        }

        protected override void OnDestroy()
        {
            if (m_listView != null)
                m_listView.ItemClick -= ListView_ItemClick;
            base.OnDestroy();
        }

        protected override void TryHonorIntentAsTvContextRecreation()
        {
            if (!ShouldHonorTVContextRecreationIntent())
                return;
            IsRecreationIntentConsumed = true;
            DeferredRecreationContext = TvContextRecreationHelper.IntentToTvContext(Intent);
            if (DeferredRecreationContext != null)
                ((RenmevikExpressApplication)Application).ApplicationController.TryOrScheduleOpenTVContext(DeferredRecreationContext);
        }

        private void ShowList()
        {
            var items = m_lister?.PresenterItemList ?? new List<IPresenterItem>();
            m_listView.Adapter = new ArrayAdapter<string>(this, 0, items.Select(i => i.Name ?? string.Empty).ToList());
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var items = m_lister?.PresenterItemList;
            if (items == null || e.Position < 0 || e.Position >= items.Count)
                return;
            NavigationHelpers.EnterTaggerMode(this, items[e.Position]);
        }
    }
}
