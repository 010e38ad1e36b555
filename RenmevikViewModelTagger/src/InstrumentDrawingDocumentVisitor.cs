/*
 * Visitor whose Visit for audio annotation nodes has an empty body, so those nodes pass through
 * the traversal unchanged.
 */
using Renmevik.Common;
using Renmevik.Model.Drawing;
using Renmevik.Model.FileManager;
using Renmevik.Model.Instrument;

namespace Renmevik.ViewModel.Tagger
{
    public class InstrumentDrawingDocumentVisitor : GroupVisitor, IVisitor<IAudioAnnotationNode>
    {
        public InstrumentDrawingDocumentVisitor() { }

        public void Visit(IAudioAnnotationNode audioCommentNode)
        {
        }
    }
}
