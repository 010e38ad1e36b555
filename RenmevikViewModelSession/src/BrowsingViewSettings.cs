/*
 * Holds the browsing view's paging settings: whether the item view is paged, the items per page
 * and the page-index count for a large and a small layout, and a list of items-per-page choices.
 * The constructor sets every value once, without checks, and get-only properties expose them.
 */
namespace Renmevik.ViewModel.Session
{
	public class BrowsingViewSettings : Renmevik.ViewModel.Session.IBrowsingViewSettings, Renmevik.ViewModel.ISettings
	{
		private bool m_isItemViewPaged;
		private long m_itemPerPage_LargeLayout;
		private long m_itemPerPage_SmallLayout;
		/// <summary>
		/// The array is kept and returned by reference, so any change to its elements shows through
		/// ItemPerPageList.
		/// </summary>
		private long[] m_itemPerPageList;
		private int m_pageIndexCount_LargeLayout;
		private int m_pageIndexCount_SmallLayout;
		public BrowsingViewSettings(bool isItemViewPaged, long itemPerPage_LargeLayout, long itemPerPage_SmallLayout, long[] itemPerPageList, int pageIndexCount_LargeLayout, int pageIndexCount_SmallLayout)
		{
			m_isItemViewPaged = isItemViewPaged;
			m_itemPerPage_LargeLayout = itemPerPage_LargeLayout;
			m_itemPerPage_SmallLayout = itemPerPage_SmallLayout;
			m_itemPerPageList = itemPerPageList;
			m_pageIndexCount_LargeLayout = pageIndexCount_LargeLayout;
			m_pageIndexCount_SmallLayout = pageIndexCount_SmallLayout;
		}
		public bool IsItemViewPaged
		{
			get
			{
				return m_isItemViewPaged;
			}
		}
		public long ItemPerPage_LargeLayout
		{
			get
			{
				return m_itemPerPage_LargeLayout;
			}
		}
		public long ItemPerPage_SmallLayout
		{
			get
			{
				return m_itemPerPage_SmallLayout;
			}
		}
		public long[] ItemPerPageList
		{
			get
			{
				return m_itemPerPageList;
			}
		}
		public int PageIndexCount_LargeLayout
		{
			get
			{
				return m_pageIndexCount_LargeLayout;
			}
		}
		public int PageIndexCount_SmallLayout
		{
			get
			{
				return m_pageIndexCount_SmallLayout;
			}
		}
	}
}
