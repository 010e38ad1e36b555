namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Sorting criterion of the filter categories
    /// </summary>
    public enum CategoryOrder
    {
        /// <summary>
        /// Values are explicit, so the stored numbers stay stable if members are reordered.
        /// </summary>
        NameAscending = 0,
        CountDescending = 1,
    }
}
