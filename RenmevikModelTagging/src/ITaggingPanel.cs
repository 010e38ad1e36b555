using System.Collections.Generic;
using System.Xml.Linq;

namespace Renmevik.Model.Tagging
{
    /// <summary>
    /// A tagging panel of a tagging template, kept in its XML form (the elements of the panel).
    /// </summary>
    public interface ITaggingPanel
    {
        /// <summary>
        /// The panel's content, in order.
        /// </summary>
        List<XNode> Content { get; }

        /// <summary>
        /// An independent copy of the panel.
        /// </summary>
        ITaggingPanel Clone();
    }
}
