/*
 * Layout flags for a group. Default is an alias of None, so both mean no flag is set.
 */
using System;

namespace Renmevik.ViewModel.Organizer
{
    [Flags]
    public enum NavigationGroupLayoutEnum
    {
        None = 0,
        Default = None,
        ShowTopicRightThumbnail = 1,
    }
}
