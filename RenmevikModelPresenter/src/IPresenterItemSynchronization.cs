using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// An item of the device's library that is synchronized with the server: whether it has been,
    /// whether it is in a collection that is synchronized, and its reference on the server.
    /// </summary>
    public interface IPresenterItemSynchronization
    {
        bool HasBeenSynchronized { get; }
        bool IsInSyncCollection { get; }
        DCPReference RemoteContentReference { get; }
    }
}
