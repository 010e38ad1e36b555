using Renmevik.Library.Base;
using Renmevik.Model.LibraryExtension;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// Reads and sets the drawing document of a view, kept in the library document: in the
    /// Drawing of the view's track property (or of the segment itself for its first view),
    /// wrapped in a DrawingDocumentWrapper.
    /// </summary>
    internal static class ViewDrawings
    {
        public static Renmevik.Model.Drawing.IDocument Get(DeviceTrackProperties properties, int viewIndex)
        {
            DeviceTrackProperty property = properties == null ? null : properties.FindTrackIndex(viewIndex);
            return property == null ? null : Get(property.Drawing);
        }

        public static Renmevik.Model.Drawing.IDocument Get(Library.Base.Drawing drawing)
        {
            DrawingDocumentWrapper wrapper = drawing == null ? null : drawing.DrawingDocument as DrawingDocumentWrapper;
            return wrapper == null ? null : wrapper.DrawingDocument;
        }

        /// <summary>
        /// Sets the document of a view; returns the drawing that holds it (created if need be).
        /// </summary>
        public static Library.Base.Drawing Set(Library.Base.Drawing drawing, Renmevik.Model.Drawing.IDocument document)
        {
            if (drawing == null)
            {
                drawing = new Library.Base.Drawing();
            }
            DrawingDocumentWrapper wrapper = drawing.DrawingDocument as DrawingDocumentWrapper;
            if (wrapper == null)
            {
                wrapper = new DrawingDocumentWrapper();
                drawing.DrawingDocument = wrapper;
            }
            wrapper.DrawingDocument = document;
            return drawing;
        }
    }
}
