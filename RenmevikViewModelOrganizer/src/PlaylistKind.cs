/*
 * Flag values in which All is 3 (Static 1 | Smart 2). A default-initialized value is 0, which no
 * member names.
 */
using System;

namespace Renmevik.ViewModel.Organizer
{
    [Flags]
    public enum PlaylistKind
    {
        Static = 1,
        Smart = 2,
        All = Static | Smart
    }
}
