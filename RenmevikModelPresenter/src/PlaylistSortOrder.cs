namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Sort order of playlist lists.
    /// </summary>
    public enum PlaylistSortOrder
    {
        Id,
        IdDescending,
        PlaylistId,
        Name,
        NameAscending,
        NameDescending,
        CreationDate,
        CreationDateAscending,
        CreationDateDescending
    }
}
