namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Creates the updaters that change content where it is kept.
    /// </summary>
    public interface IDataUpdaterFactory
    {
        IPresenterItemMatchListDataUpdater CreatePresenterItemMatchListDataUpdater();
    }
}
