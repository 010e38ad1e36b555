/*
 * Wraps a library DocumentFastUpdateHint so it can be passed around as the presenter's
 * IDocumentFastUpdateHint; the value is stored as given.
 */
namespace Renmevik.Model.LocalPresenter
{
    public class LocalDocumentFastUpdateHint : Presenter.IDocumentFastUpdateHint
    {
        #region Public members
        public Library.DocumentFastUpdateHint LibraryDocumentFastUpdateHint
        {
            get;
            set;
        }

        public LocalDocumentFastUpdateHint(Library.DocumentFastUpdateHint libraryDocumentFastUpdateHint)
        {
            LibraryDocumentFastUpdateHint = libraryDocumentFastUpdateHint;
        }
        #endregion
    }
}
