using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Provider for an editable TextNode
    /// </summary>
    public interface IEditedTextNodeProvider
    {
        /// <summary>
        /// The EditedTextNode
        /// </summary>
        ITextNode EditedTextNode { get; set; }
    }
}
