/*
 * Callback taking the live document view model, a match and a persisted flag.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	public delegate void LiveDocumentClosingHandler(ILiveDocumentViewModel sender, IPresenterItemMatch match, bool persisted);
}
