/*
 * Checks how LocalDateNavigationGroup sorts and names date spans. Sorting puts month groups first,
 * then week groups, then day groups, each ordered by start date. One-day and seven-day spans near
 * today get relative names, a three-day span gets none, and an older week gets a calendar-week
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.ViewModel.Organizer;
using Xunit;

namespace Renmevik.Tests.Organizer
{
    public class LocalDateNavigationGroupTests
    {
        /// <summary>
        /// The UTC date at midnight, read once when the class loads; every offset below counts from
        /// it.
        /// </summary>
        private static readonly DateTime Today = DateTime.UtcNow.Date;

        private static LocalDateNavigationGroup Group(DateTime start, int days)
        {
            return new LocalDateNavigationGroup(start, start.AddDays(days));
        }

        [Fact]
        public void MonthsComeFirstThenWeeksThenDaysEachByStartDate()
        {
            var january = Group(new DateTime(2020, 1, 1), 31);
            var february = Group(new DateTime(2020, 2, 1), 29);
            var lastWeek = Group(Today.AddDays(-10), 7);
            var thisWeek = Group(Today.AddDays(-3), 7);
            var yesterday = Group(Today.AddDays(-1), 1);
            var today = Group(Today, 1);

            var groups = new List<LocalDateNavigationGroup> { today, thisWeek, february, yesterday, january, lastWeek };
            groups.Sort();

            Assert.Equal(new[] { january, february, lastWeek, thisWeek, yesterday, today }, groups);
        }

        [Theory]
        [InlineData(0, 1, "Today")]
        [InlineData(-1, 1, "Yesterday")]
        [InlineData(-3, 7, "This week")]
        [InlineData(-10, 7, "Last week")]
        [InlineData(-3, 3, null)]
        public void RecentSpansAreNamedRelativeToToday(int startOffsetDays, int days, string expectedName)
        {
            Assert.Equal(expectedName, Group(Today.AddDays(startOffsetDays), days).GroupName);
        }

        [Fact]
        public void OlderWeeksAreNamedByTheirCalendarWeek()
        {
            // Forty days back is past last week, so only the prefix is checked because the week
            // number depends on today.
            Assert.StartsWith("Week ", Group(Today.AddDays(-40), 7).GroupName);
        }
    }
}
