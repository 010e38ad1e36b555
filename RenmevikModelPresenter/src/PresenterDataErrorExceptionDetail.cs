namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Why content of the server cannot be shown.
    /// </summary>
    public enum PresenterDataErrorExceptionDetail
    {
        /// <summary>The user may not read the content.</summary>
        AccessDenied,
        /// <summary>The content's media are not on the server.</summary>
        MediaNotFound
    }
}
