/*
 * Exposes the presenter's layout as read-only settings: whether it has the player and organizer
 * panels, integer panel sizes, and flags for panel placement, automatic sizing and automatically
 * showing the menu and match navigator.
 */
namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// The presenter's layout: which panels it has and their sizes.
    /// </summary>
    public interface IPresenterViewSettings : ISettings
    {
        bool HasPlayer { get; }
        bool HasOrganizer { get; }
        int VideoWidth { get; }
        int VideoHeight { get; }
        int ControlsHeight { get; }
        int NavigatorHeight { get; }
        int MatchPanelHeight { get; }
        int MatchNavigatorWidth { get; }
        int PlaylistWidth { get; }
        bool MatchPanelBelow { get; }
        bool AutoSize { get; }
        bool AutoShowMenu { get; }
        bool AutoShowMatchNavigator { get; }
    }
}
