/*
 * Callback that receives the opened document as an IPresenterItemDocument, with no sender.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	public delegate void MedialessDocumentOpenedHandler(IPresenterItemDocument document);
}
