namespace Renmevik.Library
{
    /// <summary>
    /// Describes one change of a document (which kind of element, what was done to it, and the
    /// element's id or reference id), so the stored document can be updated without rewriting
    /// it whole. A change of the match itself carries no locator.
    /// </summary>
    public class DocumentFastUpdateHint
    {
        public enum UpdatedElementKind
        {
            Match,
            Scene,
            Segment
        }

        public enum UpdateOperationKind
        {
            Add,
            Modify,
            Delete
        }

        /// <summary>
        /// Whether Locator is the element's own id or its reference id in the collection that
        /// holds it.
        /// </summary>
        public enum LocatorKindKind
        {
            None,
            ElementId,
            CollectionId
        }

        public DocumentFastUpdateHint(UpdatedElementKind elementKind, UpdateOperationKind operation)
            : this(elementKind, operation, 0, LocatorKindKind.None)
        {
        }

        public DocumentFastUpdateHint(UpdatedElementKind elementKind, UpdateOperationKind operation, int locator, LocatorKindKind locatorKind)
        {
            ElementKind = elementKind;
            Operation = operation;
            Locator = locator;
            LocatorKind = locatorKind;
        }

        public UpdatedElementKind ElementKind { get; private set; }
        public UpdateOperationKind Operation { get; private set; }
        public int Locator { get; private set; }
        public LocatorKindKind LocatorKind { get; private set; }
    }
}
