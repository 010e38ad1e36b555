using Renmevik.Model.Presenter;
using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// Sector navigation filter that wraps a delegate.
    /// </summary>
    public class DelegateNavigationFilter : ISectorNavigationFilter
    {
        AcceptSectorDelegate m_acceptSector;
        ISectorNavigationFilter m_otherFilter;

        /// <summary>
        /// Creates a new navigation filter that wraps a delegate.
        /// </summary>
        /// <param name="acceptSector">The delegate to wrap.</param>
        /// <param name="otherFilter">Another navigation filter that can be wrapped too (may be null).</param>
        public DelegateNavigationFilter(AcceptSectorDelegate acceptSector, ISectorNavigationFilter otherFilter)
        {
            m_acceptSector = acceptSector;
            m_otherFilter = otherFilter;
        }

        /// <summary>Determines whether the navigation code should navigate to the specified sector.</summary>
        /// <param name="sector">The sector to check.</param>
        /// <returns>true if navigation should be performed, false if not.</returns>
        public bool AcceptsSector(IPresenterItemSector sector)
        {
            // The delegate runs only after the inner filter accepts the sector, and it may receive
            // null.
            if (m_otherFilter == null || m_otherFilter.AcceptsSector(sector))
            {
                bool accepted = m_acceptSector(sector);
                return accepted;
            }
            return false;
        }
    }
}
