/*
 * Adapts navigation tree definition view models to a ListView by copying each one's Label into a
 * private string list. Each label is then shown in a row inflated from
 * NavigationTreeRootListRowLayout. ChangeNavigationTreeRootList replaces the labels and tells the
 * list to redraw.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Renmevik.ViewModel.Organizer;
using Android.Runtime;

namespace Renmevik.Application.EasyCapture
{
	public class NavigationTreeRootListAdapter : BaseAdapter<string>
	{
		public NavigationTreeRootListAdapter( IList<NavigationTreeDefinitionViewModel> navTreeRootList ): base()
		{
		        // The field is always null at this point, so a new list is created here. A null or
		        // empty argument gives an adapter with zero rows.
		        if( m_navTreeRootList == null )
		        {
		            m_navTreeRootList = new List<string>();
		        }

		        if ((navTreeRootList != null) && (navTreeRootList.Count > 0))
		        {
		        		foreach( var viewModel in navTreeRootList )
		            {
		                m_navTreeRootList.Add( viewModel.Label );
		            }
		        }

		}

		protected NavigationTreeRootListAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public void ChangeNavigationTreeRootList( IList<NavigationTreeDefinitionViewModel> navTreeRootList )
		{
		        if( m_navTreeRootList == null )
		        {
		            m_navTreeRootList = new List<string>();
		        }

		        if( (navTreeRootList != null) && (navTreeRootList.Count > 0) )
		        {
		            // The list is only cleared when new data is non-empty, so a null or empty
		            // argument keeps the previous labels, although the change notification still
		            // fires.
		            m_navTreeRootList.Clear();

		            foreach( var viewModel in navTreeRootList )
		            {
		                m_navTreeRootList.Add( viewModel.Label );
		            }
		        }

		        this.NotifyDataSetChanged();
		}

		public override string this[int index]
		{
			get
			{
				// An out-of-range index returns null instead of throwing.
				if( m_navTreeRootList == null || index >= m_navTreeRootList.Count )
				{
					return null;
				}

				return m_navTreeRootList[index];
			}
		}

		public override long GetItemId(int position)
		{
			// Every row reports id 0.
			return 0;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if( m_navTreeRootList == null || position >= m_navTreeRootList.Count )
			{
				return null;
			}

			View ret = convertView;

			// A recycled convertView is reused, and a row is only inflated when none is offered.
			if( ret == null )
			{
				ret = LayoutInflater.FromContext( parent.Context ).Inflate( Resource.Layout.NavigationTreeRootListRowLayout, null );
			}

			// The using block disposes the TextView wrapper once its text is set, while the row
			// view itself is returned.
			using( TextView row = ret.FindViewById( Resource.Id.NavigationTreeRootListRowTitle ) as TextView )
			{
				if( row != null )
				{
					row.Text = m_navTreeRootList[position];
				}
			}

			return ret;
		}


		public override int Count
		{
			get
			{
				if( m_navTreeRootList == null )
				{
					return 0;
				}
				return m_navTreeRootList.Count;
			}
		}

		private List<string> m_navTreeRootList;
	}
}
