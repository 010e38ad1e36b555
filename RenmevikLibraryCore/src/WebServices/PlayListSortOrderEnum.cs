namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// The order of a playlist search's answer: by id (the order of creation), by name, newest
    /// first, by name descending, by creation date, newest creation first.
    /// </summary>
    public enum PlayListSortOrderEnum
    {
        ID,
        Name,
        TimestampDesc,
        NameDesc,
        CreationDate,
        CreationDateDesc
    }
}
