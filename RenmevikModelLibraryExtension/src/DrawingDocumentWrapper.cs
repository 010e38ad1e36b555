namespace Renmevik.Model.LibraryExtension
{
    /// <summary>
    /// What a library Drawing holds as its live drawing document (Library.Base.Drawing
    /// .DrawingDocument): the drawing model document (Renmevik.Model.Drawing) being shown and
    /// edited over a view of a scene or a segment.
    /// </summary>
    public class DrawingDocumentWrapper
    {
        public Renmevik.Model.Drawing.IDocument DrawingDocument { get; set; }
    }
}
