using Renmevik.Application.EasyCaptureBase;
using Renmevik.Component.ReporterLib;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// ApplicationController's settings readers: the login, drawing and auto-completion settings,
    /// loaded through the settings persister and saved automatically from then on, as
    /// ReadEasyCaptureSettingsInternal does for the easy capture settings.
    /// </summary>
    public partial class ApplicationController
    {
        /// <summary>
        /// Loads the login settings once; each call hands them to the login view model, which
        /// keeps the signed-in account in them.
        /// </summary>
        ILoginSettings ReadLoginSettingsInternal()
        {
            if (m_loginSettings == null)
            {
                var loginSettings = (LoginSettings)m_persister.LoadSettings(typeof(LoginSettings));
                loginSettings.ComponentLogger = (IComponentLogger)m_globalSystemUIHandler;
                m_persister.StartAutoSaveSettings(loginSettings);
                m_loginSettings = loginSettings;
            }
            m_applicationViewModel.LoginViewModel.LoginSettings = m_loginSettings;
            return m_loginSettings;
        }

        IDrawingSettings ReadDrawingSettingsInternal()
        {
            var drawingSettings = (DrawingSettings)m_persister.LoadSettings(typeof(DrawingSettings));
            m_persister.StartAutoSaveSettings(drawingSettings);
            return drawingSettings;
        }

        /// <summary>
        /// The settings that rest on the account TxManager now holds: the login settings' default
        /// channel, and the names the tagger's editors complete from.
        /// </summary>
        void InitializeSettingsPhase3()
        {
            m_settingsManager.LoginSettings.SetDefaultValueForChannelAndCollection();

            var autoCompletionSettings = (AutoCompletionSettings)m_persister.LoadSettings(typeof(AutoCompletionSettings));
            m_persister.StartAutoSaveSettings(autoCompletionSettings);
            m_settingsManager.AutoCompletionSettings = autoCompletionSettings;
        }
    }
}
