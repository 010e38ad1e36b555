/*
 * Checks the sector navigation filters. The zero-duration filter accepts only sectors whose cue in
 * equals their cue out, the non-zero filter accepts only the rest, and both reject null. A filter
 * built around an inner filter asks the inner one first, and the tests record those calls to show
 * the order. A rejection by either filter means the sector is not accepted.
 */
using System.Collections.Generic;
using Renmevik.Component.Media;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;
using Xunit;

namespace Renmevik.Tests.MediaViewModel
{
    public class NavigationFilterTests
    {
        /// <summary>
        /// Builds a temporary segment with the given cues from a new PresenterData made on each
        /// call.
        /// </summary>
        static IPresenterItemSector Sector(long cueIn, long cueOut)
        {
            var context = new PresenterData("en-US", new string[0]);
            IPresenterItemSegment segment = context.GlobalCacheManager.PresenterItemFactory.CreateTempSegment(false);
            segment.CueIn = cueIn;
            segment.CueOut = cueOut;
            return segment;
        }

        [Fact]
        public void DurationFiltersSplitEventsFromSegments()
        {
            // 500 to 500 lasts nothing, so it is an event, while 100 to 200 lasts 100 units, so it
            // is a segment.
            IPresenterItemSector evt = Sector(500, 500), segment = Sector(100, 200);
            var events = new ZeroDurationSectorNavigationFilter(null);
            var segments = new NonZeroDurationSectorNavigationFilter(null);

            Assert.True(events.AcceptsSector(evt));
            Assert.False(events.AcceptsSector(segment));
            Assert.True(segments.AcceptsSector(segment));
            Assert.False(segments.AcceptsSector(evt));
            Assert.False(events.AcceptsSector(null));
            Assert.False(segments.AcceptsSector(null));
        }

        [Fact]
        public void InnerFilterGatesTheOuterOne()
        {
            IPresenterItemSector kept = Sector(100, 200), dropped = Sector(300, 400);
            var seen = new List<IPresenterItemSector>();
            ISectorNavigationFilter inner = new DelegateNavigationFilter(s => { seen.Add(s); return s == kept; }, null);
            var outer = new NonZeroDurationSectorNavigationFilter(inner);

            Assert.True(outer.AcceptsSector(kept));
            Assert.False(outer.AcceptsSector(dropped));
            // The inner delegate still sees kept, which is the third entry in seen, before the
            // zero-duration test rejects it, because kept lasts 100 units.
            Assert.False(new ZeroDurationSectorNavigationFilter(inner).AcceptsSector(kept));
            Assert.Equal(new[] { kept, dropped, kept }, seen);
        }

        [Fact]
        public void DelegateRunsOnlyAfterTheInnerFilterAccepts()
        {
            int calls = 0;
            var filter = new DelegateNavigationFilter(s => { calls++; return true; }, new ZeroDurationSectorNavigationFilter(null));

            // The inner zero-duration filter rejects 100 to 200, so the delegate is never reached
            // and calls stays 0.
            Assert.False(filter.AcceptsSector(Sector(100, 200)));
            Assert.Equal(0, calls);
            Assert.True(filter.AcceptsSector(Sector(300, 300)));
            Assert.Equal(1, calls);
            // Without an inner filter the delegate decides, and it may be handed null.
            Assert.True(new DelegateNavigationFilter(s => s == null, null).AcceptsSector(null));
        }
    }
}
