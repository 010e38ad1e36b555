using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Renmevik.Common;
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
            if (m_lister != null)
                m_lister.PropertyChanged += OnListerPropertyChanged;
            if (Intent.GetBooleanExtra(FORCE_REFRESH_KEY, false) && browsing != null && browsing.CanRefresh)
            {
                Intent.PutExtra(FORCE_REFRESH_KEY, false);
                browsing.Refresh();
            }
            ShowList();
        }

        protected override void OnPause()
        {
            if (m_lister != null)
                m_lister.PropertyChanged -= OnListerPropertyChanged;
            base.OnPause();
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
            // The caller (the subscriptions) loads the context's browsing before starting this
            // screen; a screen made again from its intent loads it here (opening the context
            // through the controller would start the subscriptions and this screen again).
            var context = TvContextRecreationHelper.IntentToTvContext(Intent);
            var organizer = ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.RemoteOrganizerViewModel;
            var location = organizer.PresenterContext.LocationManager.LocationContext;
            if (context != null && (location.ChannelId != context.ChannelId || location.CollectionId != (context.ContentContext?.ContentCollectionId ?? 0)))
                organizer.LoadBrowsingContext(context.ChannelId, context.ContentContext, true);
            // A player context (a match's link or notification) opens its match in the tagger.
            if (context?.ApplicationMode?.ViewMode == ApplicationMode.ViewModeEnum.Player && context.PlayerContext != null)
                OpenPlayerContext(context);
        }

        private async void OpenPlayerContext(IApplicationContext context)
        {
            var organizer = ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.RemoteOrganizerViewModel;
            IPresenterItem match = await new Renmevik.Application.EasyCaptureBase.RemoteBrowsingHelper(organizer).LoadPlayerContextAsync(context);
            if (match != null)
                NavigationHelpers.EnterTaggerMode(this, match);
        }

        private void ShowList()
        {
            var items = m_lister?.PresenterItemList ?? new List<IPresenterItem>();
            m_listView.Adapter = new ArrayAdapter<string>(this, 0, items.Select(i => i.Name ?? string.Empty).ToList());
        }

        private void OnListerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "PresenterItemList"))
                RunOnUiThread(ShowList);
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
