/*
 * Hosts the fragment that lists the branded navigation's trees and keeps it filled from the
 * navigation view model's NavigationTreeIndexList. The fragment is found by id, or added once in
 * OnCreate, so recreating the activity adds no duplicate. The click handler and the
 * PropertyChanged subscription live between OnStart and OnStop. A tapped tree becomes the
 * navigation root when that is allowed, and NavigationTreeActivity is started either way.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The branded app's first screen: the navigation trees of the branded navigation
    /// (NavigationTreeRootListFragment); picking one navigates to its root and opens the tree.
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class NavigationTreeRootActivity : AppCompatActivity
    {
        NavigationTreeRootListFragment m_rootListFragment;

        public NavigationTreeRootActivity()
        {
        }

        protected NavigationTreeRootActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.navigation_tree_root_activity);
            // A fragment restored by the fragment manager is reused, and only a missing one is
            // created.
            m_rootListFragment = SupportFragmentManager.FindFragmentById(Resource.Id.navigation_tree_root_fragment) as NavigationTreeRootListFragment;
            if (m_rootListFragment == null)
            {
                m_rootListFragment = new NavigationTreeRootListFragment();
                SupportFragmentManager.BeginTransaction().Add(Resource.Id.navigation_tree_root_fragment, m_rootListFragment).Commit();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            m_rootListFragment.ItemClicked += OnRootClicked;
            // Null when there is no branded navigation controller or its view model is not a
            // NavigationViewModel. In that case no list changes are followed.
            if (NavigationViewModel != null)
                NavigationViewModel.PropertyChanged += OnNavigationPropertyChanged;
        }

        protected override void OnResume()
        {
            base.OnResume();
            ShowList();
        }

        protected override void OnStop()
        {
            m_rootListFragment.ItemClicked -= OnRootClicked;
            if (NavigationViewModel != null)
                NavigationViewModel.PropertyChanged -= OnNavigationPropertyChanged;
            base.OnStop();
        }

        /// <summary>The trees arrive after the channel is chosen: the list follows them.</summary>
        private void OnNavigationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Renmevik.Common.BindableObject.IsProperty(sender, e, "NavigationTreeIndexList"))
                RunOnUiThread(ShowList);
        }

        private void ShowList()
        {
            var list = NavigationViewModel?.NavigationTreeIndexList;
            // A null list leaves the fragment showing what it already had.
            if (list != null)
                m_rootListFragment.ChangeNavigationRootList(list);
        }

        Renmevik.ViewModel.Organizer.NavigationViewModel NavigationViewModel
        {
            get { return ((RenmevikExpressApplication)Application).ApplicationController.FullBrandedNavigationController?.NavigationViewModel as Renmevik.ViewModel.Organizer.NavigationViewModel; }
        }

        private void OnRootClicked(int position)
        {
            var list = NavigationViewModel?.NavigationTreeIndexList;
            // The position is checked against the current list, and an out-of-range one does
            // nothing.
            if (list == null || position < 0 || position >= list.Count)
                return;
            // The tree's root (its definition; null: all videos).
            var tree = list[position].NavigationTreeDefinition;
            // NavigateRoot is skipped when CanNavigateRoot refuses, but the tree screen is still
            // opened.
            if (NavigationViewModel.CanNavigateRoot(tree))
                NavigationViewModel.NavigateRoot(tree);
            StartActivity(new Intent(this, typeof(NavigationTreeActivity)));
        }
    }
}
