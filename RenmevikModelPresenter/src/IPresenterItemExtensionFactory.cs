using Renmevik.Common;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Creates the extensions (view models) that presenter items carry.
    /// </summary>
    public interface IPresenterItemExtensionFactory
    {
        IAggregatedObject CreateExtension(IPresenterItem presenterItem);
    }
}
