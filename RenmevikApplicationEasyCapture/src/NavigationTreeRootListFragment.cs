/*
 * Hosts a ListView of navigation tree root labels and re-raises each row click as ItemClicked with
 * the row's position. The owner pushes data through ChangeNavigationRootList, which only has an
 * effect once OnCreateView has found the list. The click handler is attached in OnStart and
 * detached in OnStop, so clicks are only forwarded while the fragment is started.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Renmevik.ViewModel.Organizer;


namespace Renmevik.Application.EasyCapture
{
	public class NavigationTreeRootListFragment : Fragment
	{
		#region Events

		public event Action<int> ItemClicked;

		#endregion

		public NavigationTreeRootListFragment(): base()
		{
		}

		protected NavigationTreeRootListFragment(IntPtr a, JniHandleOwnership b): base(a, b)
		{
		}

		public override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override Android.Views.View OnCreateView( LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState )
		{
			// The layout is inflated without a parent; the returned view is attached by the
			// fragment manager.
			View view = inflater.Inflate( Resource.Layout.NavigationTreeRootListLayout, null );
			m_navTreeRootListView = view.FindViewById( Resource.Id.NavigationTreeRootList ) as ListView;
			return view;
		}

		public override void OnStart()
		{
			base.OnStart();
			RegisterUIHandlers( true );
		}

		public override void OnStop()
		{
			base.OnStop();
			RegisterUIHandlers( false );
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();

			// The list reference is released with the view, and the next OnCreateView looks it up
			// again.
			if( m_navTreeRootListView != null )
			{
			        m_navTreeRootListView.Dispose();
			        m_navTreeRootListView = null;
			}

		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public void ChangeNavigationRootList( IList<NavigationTreeDefinitionViewModel> newList )
		{
			if( this.View != null && m_navTreeRootListView != null )
			{
				// The first call creates the adapter, and later calls update that same adapter in
				// place.
				if( m_navTreeRootListView.Adapter == null )
				{
					m_navTreeRootListView.Adapter = new NavigationTreeRootListAdapter( newList );
				}
				else
				{
					NavigationTreeRootListAdapter adapter = m_navTreeRootListView.Adapter as NavigationTreeRootListAdapter;
					if( adapter != null )
					{
						adapter.ChangeNavigationTreeRootList( newList );
					}
				}
			}
		}

		private void RegisterUIHandlers( bool register )
		{
			if( m_navTreeRootListView != null )
			{
				if( register )
				{
					m_navTreeRootListView.ItemClick += OnListViewItemClick;
				}
				else
				{
					m_navTreeRootListView.ItemClick -= OnListViewItemClick;
				}
			}
		}

		private void OnListViewItemClick( object sender, AdapterView.ItemClickEventArgs arg )
		{
			// With no subscriber, a click is simply dropped.
			if( ItemClicked != null )
			{
				ItemClicked( arg.Position );
			}
		}

		private ListView m_navTreeRootListView;
	}
}
