/*
 * Turns a content push notification into an application context that opens the referenced content.
 * A reference with a match id opens the player on that reference; otherwise the organizer opens on
 * a search with the requested sorting, limited to a collection when one is given.
 */
using Renmevik.Library.Base;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Library.Common
{
    public class PushNotificationToApplicationContext
    {
        public static IApplicationContext CreateApplicationContext(ContentPushNotification contentPushNotification, 
            SortingContext.SortOrderEnum sortOrder = SortingContext.SortOrderEnum.Date,
            bool isAscending = false)
        {
            // A missing notification, a missing reference or a non-positive pool id yields null.
            if ((contentPushNotification == null) || (contentPushNotification.DCPReference == null))
            {
                return null;
            }

            if (contentPushNotification.DCPReference.PoolId <= 0)
            {
                return null;
            }

            // Any positive MatchId selects player mode, and no content context is built in that
            // case.
            if (contentPushNotification.DCPReference.MatchId > 0)
            {
                PlayerContext playerContext = new PlayerContext(contentPushNotification.DCPReference);
                if (contentPushNotification.DCPReference.SegmentId > 0)
                {
                    playerContext.PlayerContentReference = contentPushNotification.DCPReference;
                }

                return new ApplicationContext(contentPushNotification.DCPReference.PoolId, ApplicationMode.ViewModeEnum.Player, null, playerContext);
            }

            // With the default arguments the search is sorted by date in descending order.
            SortingContextFactory sortingContextFactory = new SortingContextFactory();
            // 3. Sorting Context
            SortingContext sortingContext = sortingContextFactory.CreateSortingContext(sortOrder, isAscending);

            // 4. Search Context
            SearchContext searchContext = new SearchContext(sortingContext);

            // A CollectionId of zero or less is passed on as null.
            var contentContext = new ContentContext(searchContext, true, (contentPushNotification.DCPReference.CollectionId <= 0) ? null : ((long?)contentPushNotification.DCPReference.CollectionId));

            return new ApplicationContext(contentPushNotification.DCPReference.PoolId, ApplicationMode.ViewModeEnum.Organizer,
                                                    contentContext, null);
        }
    }
}
