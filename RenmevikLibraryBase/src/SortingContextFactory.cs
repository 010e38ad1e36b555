/*
 * Builds the fixed sets of orderings the lists offer: a default set for the local organizer, a
 * larger set for remote match lists and a short one for remote segment lists. Every property
 * getter creates a new array and new SortingContext instances on each call, so a caller can change
 * what it receives without affecting other callers. Entries are matched through
 * SortingContext.Equals, not by reference.
 */
namespace Renmevik.Library.Base
{
    /// <summary>
    /// The sorting contexts that the lists offer. DefaultSortingList follows the organizer's sort
    /// menu: most recent, last modified, A-Z, Z-A; DefaultMatchSorting is its first entry.
    /// </summary>
    public class SortingContextFactory
    {
        public SortingContext CreateSortingContext(SortingContext.SortOrderEnum sortOrder, bool isAscending)
        {
            return new SortingContext(sortOrder, isAscending);
        }

        public SortingContext DefaultMatchSorting
        {
            // Equals DefaultSortingList[0] by value but is a separate instance: newest creation
            // date first.
            get { return CreateSortingContext(SortingContext.SortOrderEnum.SortByCreationDate, false); }
        }

        public SortingContext[] DefaultSortingList
        {
            get
            {
                // Name appears twice, ascending (true) for A-Z and descending (false) for Z-A; the
                // date entries are descending, so the newest comes first.
                return new SortingContext[]
                {
                    CreateSortingContext(SortingContext.SortOrderEnum.SortByCreationDate, false),
                    CreateSortingContext(SortingContext.SortOrderEnum.SortByLastModificationDate, false),
                    CreateSortingContext(SortingContext.SortOrderEnum.SortByName, true),
                    CreateSortingContext(SortingContext.SortOrderEnum.SortByName, false),
                };
            }
        }

        /// <summary>
        /// Orders a remote match list offers.
        /// </summary>
        public SortingContext[] MatchSortingList
        {
            get
            {
                return new SortingContext[]
                {
                    CreateSortingContext(SortingContext.SortOrderEnum.Date, false),
                    CreateSortingContext(SortingContext.SortOrderEnum.Name, true),
                    CreateSortingContext(SortingContext.SortOrderEnum.CreationDateTime, false),
                    CreateSortingContext(SortingContext.SortOrderEnum.ModificationDateTime, false),
                    CreateSortingContext(SortingContext.SortOrderEnum.PublishMatchesFirst, false),
                };
            }
        }

        /// <summary>
        /// Orders a remote segment list offers.
        /// </summary>
        public SortingContext[] SegmentSortingList
        {
            get
            {
                return new SortingContext[]
                {
                    CreateSortingContext(SortingContext.SortOrderEnum.Date, false),
                    CreateSortingContext(SortingContext.SortOrderEnum.Name, true),
                };
            }
        }
    }
}
