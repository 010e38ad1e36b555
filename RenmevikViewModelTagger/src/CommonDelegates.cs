using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Signature for the event raised when growing a document failed
    /// </summary>
    public delegate void DocumentGrowFailedHandler();

    /// <summary>
    /// Signature for the event raised when a document has grown
    /// </summary>
    /// <param name="newPresenterItems">The added presenter items</param>
    /// <param name="growPosition">Where the document has grown</param>
    public delegate void DocumentGrownHandler(List<IPresenterItem> newPresenterItems, PlaylistGrowPosition growPosition);

    /// <summary>
    /// Signature for the event raised when growing a document is requested
    /// </summary>
    /// <param name="growPosition">Where the document should grow</param>
    public delegate void GrowDocumentRequestedHandler(PlaylistGrowPosition growPosition);

    /// <summary>
    /// Signature for the event raised when an empty document is opened
    /// </summary>
    /// <param name="document">The opened document</param>
    public delegate void EmptyDocumentOpenedHandler(IPresenterItemDocument document);

    /// <summary>
    /// Signature for the event raised when an export is cancelled
    /// </summary>
    public delegate void ExportCancelledHandler();

    /// <summary>
    /// Signature for the event raised when an export failed
    /// </summary>
    public delegate void ExportFailedHandler();

    /// <summary>
    /// Signature for the event raised when an export is finished
    /// </summary>
    /// <param name="newMatch">The exported match</param>
    public delegate void ExportFinishedHandler(IPresenterItemMatch newMatch);
}
