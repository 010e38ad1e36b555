using System;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Gives text-based tools a text attribute. It does not derive from IDrawingTool.
    /// </summary>
    public interface IBaseTextDrawingTool
    {
        /// <summary>
        /// Text Attribute to be applied 
        /// </summary>
        TextAttribute TextAttribute
        {
            get;
            set;
        }
    }
}
