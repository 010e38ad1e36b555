namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// An item of the server's content that is edited in a copy of its match's document, kept on
    /// the device and sent back with the match.
    /// </summary>
    public interface IPresenterItemRemotePersist
    {
        /// <summary>
        /// Binds the item to its part of the match's document (fetched if needed), so that its
        /// edits land there.
        /// </summary>
        void EnterEditMode();
    }
}
