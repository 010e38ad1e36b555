/*
 * Navigation group for the date range from StartDateQuery to EndDateQuery. It names itself from
 * the range length compared with midnight of the current UTC date, and it orders itself among
 * other groups. GroupName handles ranges of exactly 1 whole day, 7 whole days or more than 7 days.
 * CompareTo puts ranges longer than a week first, then week ranges, then day ranges, and within
 * the same length it orders by start date.
 */
using System;
using System.Globalization;
using Resources = Renmevik.ViewModel.Organizer.Resources;

using Renmevik.Common;

namespace Renmevik.ViewModel.Organizer
{
    public class LocalDateNavigationGroup : LocalNavigationGroupBase
    {
        private DateTime m_startDateQuery;
        private DateTime m_endDateQuery;

        public LocalDateNavigationGroup(DateTime startDateQuery, DateTime endDateQuery)
        {
            m_startDateQuery = Guard.ArgumentNull("startDateQuery", startDateQuery);
            m_endDateQuery = Guard.ArgumentNull("endDateQuery", endDateQuery);
        }

        public DateTime StartDateQuery
        {
            get { return m_startDateQuery; }
        }

        public DateTime EndDateQuery
        {
            get { return m_endDateQuery; }
        }

        public override string GroupName
        {
            get
            {
                // Only whole days count here, so a span of 1 day and 5 hours still takes the
                // one-day branch.
                TimeSpan span = m_endDateQuery - m_startDateQuery;

                if ((long)span.Days == 1)
                {
                    // Both anchors are midnight values built from the UTC date, so a day group
                    // matches Today or Yesterday only when its start is exactly that midnight.
                    DateTime startOfToday = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0);
                    DateTime startOfYesterday = startOfToday.Subtract(TimeSpan.FromDays(1));
                    if (m_startDateQuery == startOfToday)
                    {
                        return Resources.OrganizerViewModelStrings.IDS_GROUPNAME_TODAY;
                    }
                    else if (m_startDateQuery == startOfYesterday)
                    {
                        return Resources.OrganizerViewModelStrings.IDS_GROUPNAME_YESTERDAY;
                    }
                    else
                    {
                        // Any other single day is shown by its weekday name in the current
                        // culture.
                        return DataFormatter.FormatDateTime(m_startDateQuery, "{0:dddd}", CultureInfo.CurrentCulture);
                    }

                }
                else if ((long)span.Days == 7)
                {
                    DateTime startOfToday = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0);
                    DateTime startOfLastWeek = startOfToday.Subtract(TimeSpan.FromDays(7));
                    // A week range that contains today's midnight is This week. One that contains
                    // the midnight 7 days earlier is Last week, and any other week is labeled by
                    // its calendar week.
                    if (m_startDateQuery <= startOfToday && m_endDateQuery > startOfToday)
                    {
                        return Resources.OrganizerViewModelStrings.IDS_GROUPNAME_THISWEEK;
                    }
                    else if (m_startDateQuery <= startOfLastWeek && m_endDateQuery > startOfLastWeek)
                    {
                        return Resources.OrganizerViewModelStrings.IDS_GROUPNAME_LASTWEEK;
                    }
                    else
                    {
                        return DataFormatter.FormatCalendarWeek(m_startDateQuery, Resources.OrganizerViewModelStrings.IDS_GROUPNAME_WEEKFORMATTER, CultureInfo.CurrentCulture);
                    }
                }
                else if ((long)span.Days > 7)
                {
                    // Ranges longer than a week show the start date in the culture's year-month
                    // pattern.
                    return DataFormatter.FormatDateTime(m_startDateQuery, "{0:y}", CultureInfo.CurrentCulture);
                }

                // Spans of 0 or 2 to 6 whole days get no name.
                return null;
            }
        }

        public override int CompareTo(object obj)
        {
            // The cast requires the other object to be a LocalDateNavigationGroup.
            LocalDateNavigationGroup localDateNavigationGroup = (LocalDateNavigationGroup)obj;
            TimeSpan span = this.EndDateQuery - this.StartDateQuery;
            TimeSpan spanCompared = localDateNavigationGroup.EndDateQuery - localDateNavigationGroup.StartDateQuery;
            // Unlike GroupName, these branches compare exact TimeSpans, so a 1 day 5 hour range
            // does not count as one day here. A day group sorts after any longer group.
            if (span == TimeSpan.FromDays(1))
            {
                if (spanCompared == TimeSpan.FromDays(1))
                {
                    return this.StartDateQuery.CompareTo(localDateNavigationGroup.StartDateQuery);
                }
                else if (spanCompared > TimeSpan.FromDays(1))
                {
                    return 1;
                }
            }
            else if (span == TimeSpan.FromDays(7))
            {
                // A week group sorts before shorter groups and after longer ones.
                if (spanCompared < TimeSpan.FromDays(7))
                {
                    return -1;
                }
                else if (spanCompared == TimeSpan.FromDays(7))
                {
                    return this.StartDateQuery.CompareTo(localDateNavigationGroup.StartDateQuery);
                }
                else if (spanCompared > TimeSpan.FromDays(7))
                {
                    return 1;
                }
            }
            else if (span > TimeSpan.FromDays(7) && spanCompared <= TimeSpan.FromDays(7))
            {
                return -1;
            }

            // Combinations not decided above, such as two long ranges, fall back to ordering by
            // start date.
            return this.StartDateQuery.CompareTo(localDateNavigationGroup.StartDateQuery);
        }
    }
}
