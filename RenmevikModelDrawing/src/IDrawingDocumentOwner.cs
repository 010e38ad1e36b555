/*
 * An object that can hold a drawing document and can report whether it has one.
 */
namespace Renmevik.Model.Drawing
{
    public interface IDrawingDocumentOwner
    {
        IDocument DrawingDocument { get; set; }
        bool HasDrawingDocument { get; }
    }
}
