/*
 * Shows subscription groups in an expandable list and turns taps on them into navigation to remote
 * content. OnCreateView keeps the list view, and OnStart gives it an adapter that starts with no
 * data. OnStart also hooks the list and adapter events, and OnStop unhooks them. The host pushes
 * data through ChangeOrganizerDocItemViewModelList, which hands the groups to the adapter, expands
 * every group and updates the count label. A child tap loads a browsing context on the
 * application's remote organizer view model and starts RemoteContentActivity. The row's ellipsis
 * button opens a popup with a Share action.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Square.Picasso;

using Renmevik.Library.Base;
using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.Library.Common;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Organizer;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.Widget;

namespace Renmevik.Application.EasyCapture
{
	public class SubscriptionItemListFragment : AndroidX.Fragment.App.Fragment
	{
		private const int DELETE_MENU_ID = 21;
		/// <summary>
		/// Set in OnCreateView and cleared in OnDestroyView, so ChangeOrganizerDocItemViewModelList
		/// treats null as "no live view" and skips the update.
		/// </summary>
		private ExpandableListView m_listView;

		private static readonly MenuBuilder.MenuDesc[] TOOL_BAR_MENU = new[]
        {
            new MenuBuilder.MenuDesc(DELETE_MENU_ID, EasyCaptureStrings.IDS_ACTION_DELETE, Resource.Drawable.ic_menu_delete, ShowAsAction.Always)
		};

		/// <summary>
		/// strings used by the SortSpinner
		/// </summary>
		private static readonly string[] SORT_SPINNER_LIST = new string[]
        {
            EasyCaptureStrings.IDS_SORT_AZ,
            EasyCaptureStrings.IDS_SORT_ZA,
            EasyCaptureStrings.IDS_SORT_MOSTCONTENT,
		};

        /// <summary>
        /// default constructor without arguments
        /// </summary>
        public SubscriptionItemListFragment() { }

        /// <summary>
        /// Runtime constructor used when a managed peer has to be made for an existing Java object.
        /// </summary>
        protected SubscriptionItemListFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Called when a fragment is first created.
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without a parent; the framework attaches the returned root itself.
            View rootView = inflater.Inflate(Resource.Layout.subscriptions_list_layout_v2, null);
			m_listView = rootView.FindViewById(Resource.Id.listview) as ExpandableListView;
			return rootView;
        }

		/// <summary>
		/// Called when the Fragment is visible to the user.  
		/// </summary>
		public override void OnStart()
        {
            base.OnStart();

            View rootView = View;
            ExpandableListView listView = rootView.FindViewById(Resource.Id.listview) as ExpandableListView;
            // The adapter is created only the first time the view starts, so a stop/start cycle
            // keeps its data. It must exist before RegisterUIHandlers, which attaches
            // EllipsisClick to whatever adapter the list holds at that moment.
            if (listView.ExpandableListAdapter == null)
            {
                listView.SetAdapter(new SubscriptionItemListAdapter(null));
            }

			RegisterUIHandlers(true);
            RegisterViewModelHandlers(true);

            RenmevikExpressApplication app = Activity.Application as RenmevikExpressApplication;
            // Sent on every start, so returning to the fragment counts as a new page view.
            app.SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.RemoteHome.ToString());
        }

        /// <summary>
        /// Called when the Fragment is no longer started.  
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            // Mirrors OnStart so each start adds the handlers exactly once. Without this, every
            // restart would add them again and one tap would run a handler several times.
            RegisterUIHandlers(false);
            RegisterViewModelHandlers(false);
        }

        /// <summary>
        /// Called when the view previously created by OnCreateView has been detached from the fragment.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();

            if (m_listView != null)
            {
                m_listView.Dispose();
                m_listView = null;
            }
        }

        /// <summary>
        /// The final call you receive before your fragment is destroyed. 
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Called once when this fragment has been created in order for it to manage its options menu.
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="inflater"></param>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
        }

        /// <summary>
        /// This method will be called when one of the options menu items has been selected.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            return base.OnOptionsItemSelected(item);
        }

        public void FreezeUIInputForForeignActionMode(bool freeze)
        {
        }

        public void ChangeOrganizerDocItemViewModelList(IReadOnlyList<ISubscriptionGroup> newList, bool isRefreshing)
        {
            // View is null before OnCreateView and after the view is gone, and m_listView is null
            // after OnDestroyView; either case drops the update.
            if (View != null && m_listView != null)
            {
                using (ExpandableListView listView = View.FindViewById(Resource.Id.listview) as ExpandableListView)
                {
                    SubscriptionItemListAdapter adapter = listView.ExpandableListAdapter as SubscriptionItemListAdapter;
                    if (adapter != null) { adapter.ChangeSubscriptionList(newList); }
                    // A null list counts as zero groups. Every group is expanded, e.g. 3 groups
                    // give ExpandGroup(0), (1) and (2).
                    for (int i = 0; i < (newList == null ? 0 : newList.Count); i++)
                    {
                        listView.ExpandGroup(i);
					}
                }

                // The label shows the number of groups, not the number of items inside them.
                SetSubscriptionCountInUI(newList == null ? 0 : newList.Count);
			}
        }

		/// <summary>
		/// With true it adds the child, group and ellipsis handlers, and with false it removes the
		/// same three. The ellipsis handler is tied to the adapter the list holds at the call, so
		/// the adapter has to be set first.
		/// </summary>
		private void RegisterUIHandlers(bool register)
        {
            using (ExpandableListView listView = View.FindViewById(Resource.Id.listview) as ExpandableListView)
            {
                if (listView != null)
                {
                    if (register)
                    {
                        listView.ChildClick += OnListViewChildClicked;
                        listView.GroupClick += OnListViewGroupClicked;
                        SubscriptionItemListAdapter adapter = listView.ExpandableListAdapter as SubscriptionItemListAdapter;
                        if (adapter != null) { adapter.EllipsisClick += OnItemEllipsisClick; }
                    }
                    else
                    {
                        listView.ChildClick -= OnListViewChildClicked;
                        listView.GroupClick -= OnListViewGroupClicked;
                        SubscriptionItemListAdapter adapter = listView.ExpandableListAdapter as SubscriptionItemListAdapter;
                        if (adapter != null) { adapter.EllipsisClick -= OnItemEllipsisClick; }
                    }
                }
            }
        }
		private void RegisterViewModelHandlers(bool register)
        {
        }
		private void OnListViewGroupClicked(object sender, ExpandableListView.GroupClickEventArgs e)
		{
		}
		/// <summary>
		/// Reads the tapped item from the adapter by group and child position and picks a channel
		/// id and an optional content context from it. It sets the title and loads the browsing
		/// context, then starts RemoteContentActivity.
		/// </summary>
		private void OnListViewChildClicked(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            if (Activity != null && View != null)
            {
                using (ExpandableListView listView = View.FindViewById(Resource.Id.listview) as ExpandableListView)
                {
                    SubscriptionItemListAdapter adapter = listView.ExpandableListAdapter as SubscriptionItemListAdapter;
                    if (adapter != null)
                    {
                        ISubscribedContent subscriptionItem = adapter.GetSubscriptionItemAt(e.GroupPosition, e.ChildPosition);

                        LocationContext locationContext = null;
                        IContentContext contentContext = null;
                        long channelID = 0;

                        // A channel needs only its id, so contentContext stays null.
                        if (subscriptionItem is ISubscribedChannel)
                        {
                            ISubscribedChannel subscribedChannel = subscriptionItem as ISubscribedChannel;
                            channelID = subscribedChannel.Id;
                            HetakusoNaVM.RemoteContentTitle = subscribedChannel.Name; 
                        }
                        else
                        {
                            // Any item that is not an ISubscribedChannel takes this branch. Its
                            // channel id comes from the collection, and a ContentContext is built
                            // around the collection's Id.
                            ISubscribedCollection subscribedCollection = subscriptionItem as ISubscribedCollection;
                            channelID = subscribedCollection.ChannelId;
                            contentContext = new ContentContext(new SearchContext(), true, subscribedCollection.Id);
                            HetakusoNaVM.RemoteContentTitle = subscribedCollection.Name;
                        }
                        (Activity.Application as RenmevikExpressApplication).ApplicationController.ApplicationViewModel.RemoteOrganizerViewModel.LoadBrowsingContext(channelID, contentContext, true);
                        // Only collections activate the item lister, and only after
                        // LoadBrowsingContext has run for them.
                        if (subscriptionItem is ISubscribedCollection)
                        {
                            (Activity.Application as RenmevikExpressApplication).ApplicationController.ApplicationViewModel.RemoteOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel.Activate(true);
                        }

                        // Both application flags are set to false before StartActivity.
                        Intent intent = new Intent(Activity, typeof(RemoteContentActivity));
                        (Activity.Application as RenmevikExpressApplication).RemoteContentActivityIsTaskRoot = false;
                        (Activity.Application as RenmevikExpressApplication).RemoteContentActivityForNavigation = false;
                        StartActivity(intent);
                    }
                }
            }
        }

		/// <summary>
		/// Builds the popup on each tap and anchors it to that row's ellipsis button. The click
		/// handler compares the clicked item by reference with shareItem, so only the Share entry
		/// acts.
		/// </summary>
		private void OnItemEllipsisClick(object sender,  SubscriptionItemListAdapter.SubscriptionItemViewHolder e)
		{
            SubscriptionItemListAdapter.SubscriptionItemViewHolder subscriptionItemViewHolder = e as SubscriptionItemListAdapter.SubscriptionItemViewHolder;

			AndroidX.AppCompat.Widget.PopupMenu popupMenu = new AndroidX.AppCompat.Widget.PopupMenu(Context, (View)subscriptionItemViewHolder.EllipsisButton);

			Android.Views.IMenuItem shareItem = popupMenu.Menu.Add(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_ACTION_SHARE);
			popupMenu.MenuItemClick += (menuSender, menuArgs) =>
			{
                if (menuArgs.Item == shareItem)
				{
                    ShareSubscriptionCollection(subscriptionItemViewHolder.SubscribedContent);
				}
			};

			popupMenu.Show();
		}


        private void ShareSubscriptionCollection(ISubscribedContent content)
        {
            // Returns without doing anything for null content, a missing PresenterItem, or a
            // PresenterItem that is not an IPresenterItemCollection.
            if (content == null || content.PresenterItem == null || !(content.PresenterItem is IPresenterItemCollection)) { return; }

            ShareItemHelper.ShareItem(Activity, content.PresenterItem);
        }

        /// <summary>
        /// A count of 0 hides the label but keeps its space, because Invisible does not collapse
        /// the view. A count of 1, or any negative value, uses the singular string. A count of 4
        /// gives IDS_N_SUBSCRIPTIONSFormat(4).
        /// </summary>
        private void SetSubscriptionCountInUI(int count)
        {
            if (View != null)
            {
                using (TextView subscriptionCount = View.FindViewById(Resource.Id.subscription_count_textview) as TextView)
                {
                    if(subscriptionCount != null)
                    {
                        if(count == 0)
                        {
                            subscriptionCount.Visibility = ViewStates.Invisible;
                        }
                        else
                        {
                            // Set Text
                            subscriptionCount.Visibility = ViewStates.Visible;
                            subscriptionCount.Text = count <= 1 ? EasyCaptureStrings.IDS_1_SUBSCRIPTION : EasyCaptureStrings.IDS_N_SUBSCRIPTIONSFormat(count);
                        }
                    }
                }
            }
        }
    }
}
