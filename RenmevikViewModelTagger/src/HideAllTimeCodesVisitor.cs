/*
 * Visitor that hides every text node whose Text is TimeCodeData by clearing IsVisible; all other
 * text nodes keep their visibility.
 */
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    class HideAllTimeCodesVisitor : GroupVisitor, IVisitor<ITextNode>
    {
        public HideAllTimeCodesVisitor() { }

        public void Visit(ITextNode textNode)
        {
            if (textNode.Text is TimeCodeData)
            {
                textNode.IsVisible = false;
            }
        }
    }
}
