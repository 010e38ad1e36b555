using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// A drawing tool that also carries arrow attributes, on top of the line and fill attributes.
    /// </summary>
    public interface IArrowDrawingTool : IDrawingTool
    {
        /// <summary>
        /// Arrow attribute to be applied
        /// </summary>
        ArrowAttribute ArrowAttribute
        {
            get;
            set;
        }
    }
}
