using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// The publisher that the publish screen drives for the matches it was opened for (the
  /// application view model's PIMatchesToPublish): their destination, the keywords added, then
  /// Publish schedules one publishing job a match; its jobs list is the one the uploads list shows.
  /// </summary>
  public interface IPublisherWizardViewModel : IBasePublisherViewModel
  {
    IPresenterItemMatch[] MatchesToPublish { get; set; }
  }
}
