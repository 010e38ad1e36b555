namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// ViewModel for match player settings.
    /// </summary>
    public class PlaybackSettings : IPlaybackSettings
    {
        private bool m_playListPlayAll;
        private bool m_autoPlay;
        private int m_previewVideoSource;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="playListPlayAll"><see cref="PlaylistPlayAll"/></param>
        /// <param name="autoPlay"><see cref="AutoPlay"/></param>
        /// <param name="previewVideoSource"><see cref="PreviewVideoSource"/></param>
        public PlaybackSettings(bool playListPlayAll, bool autoPlay, int previewVideoSource)
        {
            m_playListPlayAll = playListPlayAll;
            m_autoPlay = autoPlay;
            m_previewVideoSource = previewVideoSource;
        }

        /// <summary>
        /// <see cref="Renmevik.ViewModel.Media.IPlaybackSettings.PlaylistPlayAll"/>
        /// </summary>
        public bool PlaylistPlayAll { get { return m_playListPlayAll; } }

        /// <summary>
        /// <see cref="Renmevik.ViewModel.Media.IPlaybackSettings.AutoPlay"/>
        /// </summary>
        public bool AutoPlay { get { return m_autoPlay; } }

        /// <summary>
        /// <see cref="Renmevik.ViewModel.Media.IPlaybackSettings.PreviewVideoSource"/>
        /// </summary>
        public int PreviewVideoSource { get { return m_previewVideoSource; } }
    }
}
