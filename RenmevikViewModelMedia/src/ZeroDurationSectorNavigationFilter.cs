using Renmevik.Model.Presenter;
using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// Sector navigation filter that navigates to sectors with a zero duration.
    /// </summary>
    public class ZeroDurationSectorNavigationFilter : ISectorNavigationFilter
    {
        ISectorNavigationFilter m_otherFilter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ZeroDurationSectorNavigationFilter(ISectorNavigationFilter otherFilter)
        {
            m_otherFilter = otherFilter;
        }

        /// <summary>Determines whether the navigation code should navigate to the specified sector.</summary>
        /// <param name="sector">The sector to check.</param>
        /// <returns>true if navigation should be performed, false if not.</returns>
        public bool AcceptsSector(IPresenterItemSector sector)
        {
            if (m_otherFilter == null || m_otherFilter.AcceptsSector(sector))
            {
                if (sector != null)
                {
                    return !sector.IsDurationNotZero;
                }
            }
            return false;
        }
    }
}
