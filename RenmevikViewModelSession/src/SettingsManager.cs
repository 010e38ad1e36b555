namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Implements ISettingsManager
    /// </summary>
    public class SettingsManager : ISettingsManager
    {
        /// <summary>
        /// Every slot starts null and is filled only through its setter, so a getter returns null
        /// until a caller assigns it.
        /// </summary>
        private IPresenterInitSettings m_presenterInitSettings;
        private IPresenterViewSettings m_presenterViewSettings;
        private IBrowsingViewSettings m_browsingViewSettings;
        /// <summary>
        /// Several slots share the plain ISettings type, so the compiler cannot tell a playback,
        /// tagger, drawing or auto-completion object apart if they are swapped.
        /// </summary>
        private ISettings m_playbackSettings;
        private IFeatureSettings m_featureSettings;
        private ISettings m_taggerSettings;
        private ISettings m_drawingSettings;
        private IEasyCaptureSettings m_easyCaptureSettings;
        private IRenmevikPlayerSettings m_renmevikPlayerSettings;
        private ISettings m_autoCompletionSettings;
        private ILoginSettings m_loginSettings;

        /// <summary>
        /// Builds an empty manager; the settings objects are supplied later through the setters.
        /// </summary>
        public SettingsManager ()
        {
        }

        /// <summary>
        /// Gets/sets a ISettings object for PresenterInit settings
        /// </summary>
        public IPresenterInitSettings PresenterInitSettings
        {
            get { return m_presenterInitSettings; }
            // Stores the reference as given, with no null check and no change notification, so
            // earlier readers keep their old reference.
            set { m_presenterInitSettings = value; }
        }

        /// <summary>
        /// Gets/sets a ISettings object for PresenterView settings
        /// </summary>
        public IPresenterViewSettings PresenterViewSettings
        {
            get { return m_presenterViewSettings; }
            // Replacing this object raises no event; views that already read it must read it again
            // to see the new layout.
            set { m_presenterViewSettings = value; }
        }

        /// <summary>
        /// Gets/sets a ISettings object for BrowsingView settings
        /// </summary>
        public IBrowsingViewSettings BrowsingViewSettings
        {
            get { return m_browsingViewSettings; }
            set { m_browsingViewSettings = value; }
        }
        
        /// <summary>
        /// Gets/sets a ISettings object for Playback settings
        /// </summary>
        public ISettings PlaybackSettings
        {
            get { return m_playbackSettings; }
            set { m_playbackSettings = value; }
        }

        /// <summary>
        /// Gets/sets a ISettings object for RenmevikFeature settings
        /// </summary>
        public IFeatureSettings FeatureSettings
        {
            get { return m_featureSettings; }
            set { m_featureSettings = value; }
        }

        /// <summary>
        /// Gets/sets a ISettings object for Tagger settings
        /// </summary>
        public ISettings TaggerSettings
        {
            get { return m_taggerSettings; }
            set { m_taggerSettings = value; }
        }

        /// <summary>
        /// Gets/sets a ISettings object for Drawing settings
        /// </summary>
        public ISettings DrawingSettings
        {
            get { return m_drawingSettings; }
            set { m_drawingSettings = value; }
        }

        /// <summary>
        /// Gets/sets a ISettings object for EasyCapture settings
        /// </summary>
        public IEasyCaptureSettings EasyCaptureSettings
        {
            get { return m_easyCaptureSettings; }
            set { m_easyCaptureSettings = value; }
        }

        /// <summary>
        /// Gets/sets a ISettings object for RenmevikPlayer settings
        /// </summary>
        public IRenmevikPlayerSettings RenmevikPlayerSettings
        {
            get { return m_renmevikPlayerSettings; }
            set { m_renmevikPlayerSettings = value; }
        }
        
        /// <summary>
        /// Gets/sets a ISettings object for AutoCompletion settings
        /// </summary>
        public ISettings AutoCompletionSettings
        {
            get { return m_autoCompletionSettings; }
            set { m_autoCompletionSettings = value; }
        }

        /// <summary>
        /// Gets/sets a ILoginSettings object for Login settings
        /// </summary>
        public ILoginSettings LoginSettings
        {
            get { return m_loginSettings; }
            // Like the other setters, this holds whatever reference it is given, including null.
            set { m_loginSettings = value; }
        }
    }

}
