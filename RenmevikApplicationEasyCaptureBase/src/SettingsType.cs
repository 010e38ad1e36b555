namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// Which settings the settings mode opens; Global is the application's own settings.
    /// </summary>
    public enum SettingsType
    {
        Global
    }
}
