/*
 * Tests the page cache of a remote list and the queue that pairs answers with their pending
 * queries. CacheOfFivePagesOfTwo sets the total to 10 items and then fills pages of two, so the
 * items at indices 2p and 2p+1 are named m2p and m2p+1. A range counts as cached only when the
 * total is known and every item in it has been received. The queue must hand out a stored state
 * once, under the internal token only, and drop the oldest pending states beyond a fixed count.
 */
using Renmevik.Library.Base;
using Renmevik.Model.WebPresenter;
using Xunit;

namespace Renmevik.Tests.RemotePresenter
{
    public class PageCacheTests
    {
        private static RemoteContentListPageCache<string> CacheOfFivePagesOfTwo(int receivedPages)
        {
            var cache = new RemoteContentListPageCache<string>();
            // The count is set first; without it no range counts as whole, as
            // WithoutTheCountNoRangeIsWhole shows.
            cache.UpdateWithNewItemCount(10);
            for (int page = 0; page < receivedPages; page++)
                cache.UpdateWithNewItemList(new[] { "m" + (2 * page), "m" + (2 * page + 1) }, 2 * page);
            return cache;
        }

        [Theory]
        [InlineData(0, 3, true)]    // two received pages
        [InlineData(2, 5, false)]   // runs into a page not received
        [InlineData(10, 20, true)]  // past the end: nothing to fetch
        public void ARangeIsServedFromTheCacheOnlyWhenAllOfItWasReceived(long start, long end, bool cached)
        {
            Assert.Equal(cached, CacheOfFivePagesOfTwo(2).HasCachedItemList(start, end));
        }

        [Fact]
        public void TheWholeListIsServedUpToItsLastItem()
        {
            var cache = CacheOfFivePagesOfTwo(5);

            // An end beyond the count reaches only as far as the last item, so reading from index
            // 8 gives m8 and m9.
            Assert.True(cache.HasCachedItemList(0, int.MaxValue));
            Assert.Equal(new[] { "m8", "m9" }, cache.GetCachedItemList(8, int.MaxValue));
        }

        [Fact]
        public void WithoutTheCountNoRangeIsWhole()
        {
            var cache = new RemoteContentListPageCache<string>();
            cache.UpdateWithNewItemList(new[] { "a", "b" }, 0);

            Assert.False(cache.HasCachedItemList(0, 1));
        }

        [Fact]
        public void ANewCountDropsThePagesAndTheSameCountKeepsThem()
        {
            var cache = CacheOfFivePagesOfTwo(1);
            // Setting the same count of 10 again keeps page 0, while 11 drops every page and
            // records the new count.
            cache.UpdateWithNewItemCount(10);
            Assert.True(cache.HasCachedItemList(0, 1));

            cache.UpdateWithNewItemCount(11);
            Assert.False(cache.HasCachedItemList(0, 1));
            Assert.Equal(11, cache.CachedItemCount);
        }

        [Fact]
        public void AnAnswerFindsItsRequestOnceUnderItsInternalToken()
        {
            var queue = new QueryTokenStateQueue();
            var clientToken = new QueryToken();
            var state = new QueryTokenStateListRetrieve { StartIndex = 20 };
            // The state keeps the client's token and hands back a new internal token, which is the
            // key the state is queued under.
            QueryToken internalToken = state.InitWithClientQueryToken(clientToken);
            queue.AddQueryTokenState(internalToken, state);

            var found = queue.GetQueryTokenState(internalToken) as QueryTokenStateListRetrieve;

            // The answer maps the internal token back to the exact client token object, and the
            // state keeps its start index.
            Assert.Same(clientToken, found.BuildClientQueryToken(internalToken));
            Assert.Equal(20, found.StartIndex);
            // A second lookup finds nothing, so each state is given out only once, and the client
            // token was never a key.
            Assert.Null(queue.GetQueryTokenState(internalToken));
            Assert.Null(queue.GetQueryTokenState(clientToken));
        }

        [Fact]
        public void RequestsWhoseAnswerNeverCameAreDroppedOldestFirst()
        {
            var queue = new QueryTokenStateQueue();
            var first = new QueryToken();
            queue.AddQueryTokenState(first, new QueryTokenState());
            var last = new QueryToken();
            // The first state plus MaxPendingCount more makes one over the limit, so the first one
            // added is evicted while the newest stays.
            for (int ii = 0; ii < QueryTokenStateQueue.MaxPendingCount; ii++)
            {
                last = new QueryToken();
                queue.AddQueryTokenState(last, new QueryTokenState());
            }

            Assert.Null(queue.GetQueryTokenState(first));
            Assert.NotNull(queue.GetQueryTokenState(last));
        }
    }
}
