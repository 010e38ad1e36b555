using Renmevik.Model.Data;
using Renmevik.Math;

namespace Renmevik.Model.Drawing
{
    /// <summary>
    /// Horizontal Text alaignments for TextAttribute
    /// </summary>
    public enum HorizontalAlignment
    {
        /// <summary>
        /// The numeric values are fixed explicitly.
        /// </summary>
        Left = 0,
        Center = 1,
        Right = 2,
    }

    /// <summary>
    /// Text Weight for TextAttribute
    /// </summary>
    public enum FontWeight
    {
        Light = 0,
        Regular = 1,
        Bold = 2,
    }

    public interface IDocument : IGroup
    {
        /// <summary>
        /// Visible area of the document.
        /// </summary>
        Rect2 ViewBox { get; set; }
    }
}
