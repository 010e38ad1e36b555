namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A presenter item whose changes are saved to where its content is kept.
    /// </summary>
    public interface IPresenterItemPersist
    {
        /// <summary>
        /// Saves the given properties of the item (flags combine).
        /// </summary>
        void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination);

        /// <summary>
        /// As UpdateDB, with a hint that names the one element changed, so that the store can
        /// update it alone.
        /// </summary>
        void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination, IDocumentFastUpdateHint hint);
    }
}
