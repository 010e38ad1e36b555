using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The groups of the current level of a navigation tree (by name), with a loading indicator;
    /// tapping a row reports its position (a position past the groups asks for the next page).
    /// </summary>
    public class NavigationGroupListFragment : Fragment
    {
        ListView m_listView;
        ProgressBar m_loadingIndicator;

        /// <summary>Raised with the tapped row's position.</summary>
        public event Action<int> NavigationGroupClicked;

        public NavigationGroupListFragment() : base()
        {
        }

        protected NavigationGroupListFragment(IntPtr a, JniHandleOwnership b) : base(a, b)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.navigation_group_list, null);
            m_listView = view.FindViewById<ListView>(Resource.Id.NavigationGroupList);
            m_loadingIndicator = view.FindViewById<ProgressBar>(Resource.Id.NavigationGroupListLoading);
            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
            m_listView.ItemClick += OnListViewItemClick;
        }

        public override void OnStop()
        {
            base.OnStop();
            m_listView.ItemClick -= OnListViewItemClick;
        }

        /// <summary>Shows the groups; ignored while the fragment has no view.</summary>
        public void ChangeNavigationGroupList(IList<INavigationGroupViewModel> newList)
        {
            if (m_listView == null)
                return;
            var names = (newList ?? new List<INavigationGroupViewModel>()).Select(g => g.GroupName ?? string.Empty).ToList();
            m_listView.Adapter = new ArrayAdapter<string>(Activity, 0, names);
        }

        public void ChangeNavigationGroupLoadingIndicator(bool isLoading)
        {
            if (m_loadingIndicator != null)
                m_loadingIndicator.Visibility = isLoading ? ViewStates.Visible : ViewStates.Gone;
        }

        private void OnListViewItemClick(object sender, AdapterView.ItemClickEventArgs arg)
        {
            NavigationGroupClicked?.Invoke(arg.Position);
        }
    }
}
