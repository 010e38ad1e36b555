using Renmevik.Model.Presenter;
using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// Sector navigation filter that navigates to sectors with a non-zero duration.
    /// </summary>
    public class NonZeroDurationSectorNavigationFilter : ISectorNavigationFilter
    {
        ISectorNavigationFilter m_otherFilter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public NonZeroDurationSectorNavigationFilter(ISectorNavigationFilter otherFilter)
        {
            m_otherFilter = otherFilter;
        }

        /// <summary>Determines whether the navigation code should navigate to the specified sector.</summary>
        /// <param name="sector">The sector to check.</param>
        /// <returns>true if navigation should be performed, false if not.</returns>
        public bool AcceptsSector(IPresenterItemSector sector)
        {
            // The inner filter is checked first; a null inner filter accepts everything.
            if (m_otherFilter == null || m_otherFilter.AcceptsSector(sector))
            {
                if (sector != null)
                {
                    return sector.IsDurationNotZero;
                }
            }
            return false;
        }
    }
}
