/*
 * Builds presenter-level fast update hints for a modified match or scene, and for an added,
 * deleted or modified segment. Each one constructs a library DocumentFastUpdateHint from an
 * element kind and an operation, then wraps it in LocalDocumentFastUpdateHint. Match hints carry
 * no locator; the others locate their element by an id.
 */
namespace Renmevik.Model.LocalPresenter
{
    public class LocalDocumentFastUpdateHintFactory : Presenter.IDocumentFastUpdateHintFactory
    {
        /// <summary>
        /// Carries only the element kind and the operation, with no locator.
        /// </summary>
        public Presenter.IDocumentFastUpdateHint CreateMatchModifiedHint()
        {
            var docUpdateHint = new Library.DocumentFastUpdateHint(Library.DocumentFastUpdateHint.UpdatedElementKind.Match, Library.DocumentFastUpdateHint.UpdateOperationKind.Modify);
            LocalDocumentFastUpdateHint localHint = new LocalDocumentFastUpdateHint(docUpdateHint);
            return localHint;
        }

        public Presenter.IDocumentFastUpdateHint CreateSceneModifiedHint(Presenter.IPresenterItemScene scene)
        {
            // The scene is located by its element Id, cast to int, using the ElementId locator
            // kind.
            var docUpdateHint = new Library.DocumentFastUpdateHint(Library.DocumentFastUpdateHint.UpdatedElementKind.Scene, Library.DocumentFastUpdateHint.UpdateOperationKind.Modify, (int)scene.Id, Library.DocumentFastUpdateHint.LocatorKindKind.ElementId);
            LocalDocumentFastUpdateHint localHint = new LocalDocumentFastUpdateHint(docUpdateHint);
            return localHint;
        }

        public Presenter.IDocumentFastUpdateHint CreateSegmentAddedHint(Presenter.IPresenterItemSegment segment)
        {
            // Unlike the delete and modify hints, an added segment is located by its ReferenceId
            // with the CollectionId locator kind. The segment must therefore be a PISegment, or
            // this cast throws InvalidCastException.
            var presenterSegment = (PISegment)segment;
            var docUpdateHint = new Library.DocumentFastUpdateHint(Library.DocumentFastUpdateHint.UpdatedElementKind.Segment, Library.DocumentFastUpdateHint.UpdateOperationKind.Add, presenterSegment.ReferenceId, Library.DocumentFastUpdateHint.LocatorKindKind.CollectionId);
            LocalDocumentFastUpdateHint localHint = new LocalDocumentFastUpdateHint(docUpdateHint);
            return localHint;
        }

        public Presenter.IDocumentFastUpdateHint CreateSegmentDeletedHint(Presenter.IPresenterItemSegment segment)
        {
            // Deleted and modified segments are both located by their element Id, cast to int,
            // using the ElementId locator.
            var docUpdateHint = new Library.DocumentFastUpdateHint(Library.DocumentFastUpdateHint.UpdatedElementKind.Segment, Library.DocumentFastUpdateHint.UpdateOperationKind.Delete, (int)segment.Id, Library.DocumentFastUpdateHint.LocatorKindKind.ElementId);
            LocalDocumentFastUpdateHint localHint = new LocalDocumentFastUpdateHint(docUpdateHint);
            return localHint;
        }

        public Presenter.IDocumentFastUpdateHint CreateSegmentModifiedHint(Presenter.IPresenterItemSegment segment)
        {
            var docUpdateHint = new Library.DocumentFastUpdateHint(Library.DocumentFastUpdateHint.UpdatedElementKind.Segment, Library.DocumentFastUpdateHint.UpdateOperationKind.Modify, (int)segment.Id, Library.DocumentFastUpdateHint.LocatorKindKind.ElementId);
            LocalDocumentFastUpdateHint localHint = new LocalDocumentFastUpdateHint(docUpdateHint);
            return localHint;
        }
    }
}
