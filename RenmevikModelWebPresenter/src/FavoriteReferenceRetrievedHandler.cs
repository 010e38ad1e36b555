using Renmevik.Library.Base;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// The references of the user's favorite matches.
    /// </summary>
    public delegate void FavoriteReferenceRetrievedHandler(DCPReference[] favoriteReferences, QueryToken queryToken);
}
