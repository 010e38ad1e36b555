/*
 * Holds a fixed set of presenter layout and behaviour values. The constructor copies its thirteen
 * arguments into private fields, and each read-only property returns one of them. Nothing can
 * change after construction, and no value is checked: zero, negative or inconsistent sizes are
 * passed on as given.
 */
namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Implements IPresenterViewSettings
    /// </summary>
    public class PresenterViewSettings : IPresenterViewSettings
    {
        /// <summary>
        /// Flags for whether the view includes a player and an organizer, as given to the
        /// constructor.
        /// </summary>
        private bool m_hasPlayer;
        private bool m_hasOrganizer;
        /// <summary>
        /// Layout sizes for the video area, controls, navigator, match panel, match navigator and
        /// playlist. The unit is left to the consumer of these settings.
        /// </summary>
        private int m_videoWidth;
        private int m_videoHeight;
        private int m_controlsHeight;
        private int m_navigatorHeight;
        private int m_matchPanelHeight;
        private int m_matchNavigatorWidth;
        /// <summary>
        /// Exposed as PlaylistWidth; the field and the parameter use a different capitalisation
        /// from the property.
        /// </summary>
        private int m_playListWidth;
        /// <summary>
        /// Layout and auto-show options: match panel placement, auto size, and automatic display of
        /// the menu and the match navigator.
        /// </summary>
        private bool m_matchPanelBelow;
        private bool m_autoSize;
        private bool m_autoShowMenu;
        private bool m_autoShowMatchNavigator;

        /// <summary>
        /// Every argument is positional, and ints and bools come in runs. Swapping two neighbours
        /// of the same type compiles without error and silently exchanges their meaning, so callers
        /// must keep this exact order.
        /// </summary>
        public PresenterViewSettings (bool hasPlayer, bool hasOrganizer, int videoWidth, int videoHeight,
                        int controlsHeight, int navigatorHeight, int matchPanelHeight, int matchNavigatorWidth,
                        int playListWidth, bool matchPanelBelow, bool autoSize, bool autoShowMenu, bool autoShowMatchNavigator)
        {
            m_hasPlayer = hasPlayer;
            m_hasOrganizer = hasOrganizer;
            m_videoWidth = videoWidth;
            m_videoHeight = videoHeight;
            m_controlsHeight = controlsHeight;
            m_navigatorHeight = navigatorHeight;
            m_matchPanelHeight = matchPanelHeight;
            m_matchNavigatorWidth = matchNavigatorWidth;
            m_playListWidth = playListWidth;
            m_matchPanelBelow = matchPanelBelow;
            m_autoSize = autoSize;
            m_autoShowMenu = autoShowMenu;
            m_autoShowMatchNavigator = autoShowMatchNavigator;
        }

        /// <summary>
        /// Has Player
        /// </summary>
        public bool HasPlayer { get { return m_hasPlayer; } }

        /// <summary>
        /// Has Organizer
        /// </summary>
        public bool HasOrganizer { get { return m_hasOrganizer; } }

        /// <summary>
        /// Video Width
        /// </summary>
        public int VideoWidth { get { return m_videoWidth; } }

        /// <summary>
        /// Video Height
        /// </summary>
        public int VideoHeight { get { return m_videoHeight; } }

        /// <summary>
        /// Controls Height
        /// </summary>
        public int ControlsHeight { get { return m_controlsHeight; } }

        /// <summary>
        /// Navigator Height
        /// </summary>
        public int NavigatorHeight { get { return m_navigatorHeight; } }

        /// <summary>
        /// Match Panel Height
        /// </summary>
        public int MatchPanelHeight { get { return m_matchPanelHeight; } }

        /// <summary>
        /// Match Navigator Width
        /// </summary>
        public int MatchNavigatorWidth { get { return m_matchNavigatorWidth; } }

        /// <summary>
        /// Playlist Width
        /// </summary>
        public int PlaylistWidth { get { return m_playListWidth; } }

        /// <summary>
        /// Match Panel Below
        /// </summary>
        public bool MatchPanelBelow { get { return m_matchPanelBelow; } }

        /// <summary>
        /// Auto Size
        /// </summary>
        public bool AutoSize { get { return m_autoSize; } }

        /// <summary>
        /// Auto Show Menu
        /// </summary>
        public bool AutoShowMenu { get { return m_autoShowMenu; } }

        /// <summary>
        /// Auto Show Match Navigator
        /// </summary>
        public bool AutoShowMatchNavigator { get { return m_autoShowMatchNavigator; } }
    }
}
