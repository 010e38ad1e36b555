/*
 * Gives one settable slot per settings kind, so code reaches any settings object through a single
 * manager. The playback, tagger, drawing and auto-completion slots are typed only as ISettings, so
 * only ISettings members are visible through them.
 */
namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Holds the application's settings objects, one slot per kind.
    /// </summary>
    public interface ISettingsManager
    {
        IPresenterInitSettings PresenterInitSettings { get; set; }
        IPresenterViewSettings PresenterViewSettings { get; set; }
        IBrowsingViewSettings BrowsingViewSettings { get; set; }
        ISettings PlaybackSettings { get; set; }
        IFeatureSettings FeatureSettings { get; set; }
        ISettings TaggerSettings { get; set; }
        ISettings DrawingSettings { get; set; }
        IEasyCaptureSettings EasyCaptureSettings { get; set; }
        IRenmevikPlayerSettings RenmevikPlayerSettings { get; set; }
        ISettings AutoCompletionSettings { get; set; }
        ILoginSettings LoginSettings { get; set; }
    }
}
