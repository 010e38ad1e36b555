namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// The names of the <see cref="IPresenterItem"/> properties, as PropertyChanged raises them.
    /// </summary>
    public static class IPresenterItemNames
    {
        public const string Name = nameof(IPresenterItem.Name);
        public const string Description = nameof(IPresenterItem.Description);
        public const string KeywordList = nameof(IPresenterItem.KeywordList);
    }
}
