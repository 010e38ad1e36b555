/*
 * Plain property bag that gathers the factories, settings, presenter document, session client and
 * panel a tagger view model is built from. No property checks its value, so any property left
 * unassigned stays null, and IsNewMode stays false. All properties are public and settable, so
 * callers fill in only the ones they need before handing the object on.
 */
namespace Renmevik.ViewModel.Tagger 
{
    //Used to provide necessary initializer objects to the viewmodelHolder constructore
    public class TaggerViewModelConfiguration
    {
        public bool IsNewMode { get; set; }
        public Renmevik.Component.Media.IVideoComponentFactory VideoComponentFactory { get; set; }
        public Renmevik.Component.Media.ICaptureComponentFactory CaptureComponentFactory { get; set; }
        public Renmevik.Component.Media.ICompositionView CompositionView { get; set; }
        public Renmevik.ViewModel.Tagger.ITaggerSettings TaggerSettings { get; set; }
        public Renmevik.ViewModel.Tagger.IDrawingSettings DrawingSettings { get; set; }
        public Renmevik.ViewModel.Media.IPlaybackSettings PlaybackSettings { get; set; }
        public Renmevik.Model.Presenter.IPresenterItemDocument PresenterItemDocument { get; set; }
        public Renmevik.Library.Base.DCPReference InitContentReference { get; set; }        
        public Renmevik.ViewModel.Tagger.TaggingPanel TaggingPanel { get; set; }
        public Renmevik.ViewModel.Tagger.IAutoCompletionSettings AutoCompletionSettings { get; set; }
        public Renmevik.ViewModel.Tagger.ITaggerViewModelStringProvider TaggerViewModelStringProvider { get; set; }
        public Renmevik.Model.Presenter.IDocumentFastUpdateHintFactory DocumentFastUpdateHintFactory { get; set; }
        public Renmevik.ViewModel.Tagger.IEditingToolFactory EditingToolFactory { get; set; }
        public Renmevik.Component.TaggingSession.ITaggingSessionClient TaggingSession { get; set; }
    }
}
