using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Makes the web updaters, which change content on the server and keep the cache in step.
	/// </summary>
	public class DataUpdaterFactory : IDataUpdaterFactory
	{
		private readonly PresenterCommon.ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;

		public DataUpdaterFactory(PresenterCommon.ICommonPresenterDataGlobalCache presenterDataGlobalCache)
		{
			m_presenterDataGlobalCache = presenterDataGlobalCache;
		}

		public IPresenterItemMatchListDataUpdater CreatePresenterItemMatchListDataUpdater()
		{
			return new PresenterItemMatchListDataUpdater(m_presenterDataGlobalCache);
		}
	}
}
