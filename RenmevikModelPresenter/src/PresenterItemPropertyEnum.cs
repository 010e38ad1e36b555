using System;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Which properties of a presenter item a change or a database update concerns; values combine bitwise.
    /// </summary>
    [Flags]
    public enum PresenterItemPropertyEnum
    {
        None = 0,
        Name = 0x00001,
        Description = 0x00002,
        ModifiedDate = 0x00004,
        Keywords = 0x00008,
        KeywordList = 0x00010,
        Media = 0x00020,
        MediaAreLocal = 0x00040,
        IsDirty = 0x00080,
        IsFavorite = 0x00100,
        Favorite = 0x00200,
        IsPromoted = 0x00400,
        TotalViewCount = 0x00800,
        UserId = 0x01000,
        CueIn = 0x02000,
        CueOut = 0x04000,
        HandledSequence = 0x08000,
        IPI = 0x10000,
        SubStructure = 0x20000,
        /// <summary>The thumbnails of the item and its parts.</summary>
        IPI_META_THUMBNAILS = 0x40000,
        AllProperties = 0x7FFFF
    }
}
