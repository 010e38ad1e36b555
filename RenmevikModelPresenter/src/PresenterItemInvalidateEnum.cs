using System;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Parts of a presenter item's data to drop and fetch again; values combine bitwise.
    /// </summary>
    [Flags]
    public enum PresenterItemInvalidateEnum
    {
        None = 0,
        IsFavorite = 0x01,
        ExtendedInfo = 0x02,
        AudioCommentList = 0x04,
        FlagRolandData = 0x08
    }
}
