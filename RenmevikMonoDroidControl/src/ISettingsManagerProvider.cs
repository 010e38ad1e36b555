using Renmevik.ViewModel.Session;

namespace Renmevik.MonoDroidControl
{
    /// <summary>
    /// Gives the application's settings manager to the screens that read or change settings.
    /// </summary>
    public interface ISettingsManagerProvider
    {
        ISettingsManager SettingsManager { get; }
    }
}
