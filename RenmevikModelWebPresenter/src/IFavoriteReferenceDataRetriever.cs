using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// Retrieves the references of the user's favorite matches.
    /// </summary>
    public interface IFavoriteReferenceDataRetriever
    {
        event FavoriteReferenceRetrievedHandler FavoriteReferenceListRetrieved;

        void RetrieveFavoriteReferenceList(ISessionManager sessionManager, QueryToken queryToken);
    }
}
