using System;
using Renmevik.ViewModel;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Paging settings for the item view. PageIndexCount values of -1 remove the page-button limit.
    /// </summary>
    public interface IBrowsingViewSettings : ISettings
    {
        /// <summary>
        /// Gets a value indicating whether the ItemView is paged.
        /// </summary>
        /// <value><c>true</c> if the ItemView is paged; otherwise, <c>false</c>.</value>
        bool IsItemViewPaged { get; }

        /// <summary>
        /// Gets the ItemPerPage value in the ItemView when displayed in 
        /// LargeLayout (reordered, names visible ...).
        /// </summary>
        /// <value>The Item per page large layout.</value>
        long ItemPerPage_LargeLayout { get; }

        /// <summary>
        /// Gets the ItemPerPage value in the ItemView when displayed in
        /// SmallLayout (default layout, no names).
        /// </summary>
        /// <value>The Item per page small layout.</value>
        long ItemPerPage_SmallLayout { get; }

        /// <summary>
        /// Gets the List of ItemPerPage available to choose in UI.
        /// </summary>
        /// <value>The Item per page list.</value>
        long[] ItemPerPageList { get; }

        /// <summary>
        /// Gets the number of Index button allowed in ItemView (in LargeLayout).
        /// A value of -1 disables the limit
        /// </summary>
        /// <value>The number of Index button.</value>
        int PageIndexCount_LargeLayout { get; }

        /// <summary>
        /// Gets the number of Index button allowed in ItemView (in SmallLayout).
        /// A value of -1 disables the limit
        /// </summary>
        /// <value>The number of Index button.</value>
        int PageIndexCount_SmallLayout { get; }
    }
}
