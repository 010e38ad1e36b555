namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// The names of the <see cref="IPresenterItemSector"/> properties, as PropertyChanged raises them.
    /// </summary>
    public static class IPresenterItemSectorNames
    {
        public const string IsPlayable = nameof(IPresenterItemSector.IsPlayable);
    }
}
