using System;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// The tagging template retriever of the web presenter, over the presenter items' cache (no
	/// screen lists tagging templates yet).
	/// </summary>
	public class TaggingTemplateListDataRetriever : IPresenterItemTaggingTemplateListDataRetriever
	{
		private ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;

		internal TaggingTemplateListDataRetriever(ICommonPresenterDataGlobalCache presenterDataGlobalCache)
		{
			if (presenterDataGlobalCache == null)
			{
				throw new ArgumentNullException("Cannot create a TaggingTemplateListDataRetriever with null IpresenterDataGlobalCache");
			}
			m_presenterDataGlobalCache = presenterDataGlobalCache;
		}
	}
}
