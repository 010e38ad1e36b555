using System.Dynamic;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// DrawingDocumentOwner with annotatable item info
    /// </summary>
    public interface IDrawingDocumentOwnerExtended : IDrawingDocumentOwner
    {
        /// <summary>
        /// AnnotatableItem which DrawingDocument maps to
        /// </summary>
        IAnnotatableItem AnnotatableItem
        {
            get;
        }

        /// <summary>
        /// This DrawingDocument can Accept TimeCode Drawing Tool or not
        /// </summary>
        bool AcceptsTimeCodeDrawingTool
        {
            get;
        }
    }
}
