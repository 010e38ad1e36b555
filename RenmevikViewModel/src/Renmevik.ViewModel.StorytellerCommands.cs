/*
 * Exposes XXXCommand and the add, play and clear storyboard commands as static properties. Each
 * property creates its RoutedCommand on first read, passes PlayerCommands as the owner type, and
 * caches the result for later reads.
 */
using System.Windows.Input;

namespace Renmevik.ViewModel
{
    /// <summary>
    /// Commands handled by the player view model
    /// </summary>
    public class StorytellerCommands {

        #region Public Properties

        private static RoutedCommand m_XXXCommand;
        public static RoutedCommand XXXCommand {
            get {
                if( m_XXXCommand == null ) {
                    m_XXXCommand = new RoutedCommand("XXX", typeof( PlayerCommands ));
                }
                return m_XXXCommand;
            }
        }

        private static RoutedCommand m_AddToStoryboardCommand;
        /// <summary>
        /// The name string is "AddToStoryboard", without the Command suffix. Routing matches this
        /// instance, not the string.
        /// </summary>
        public static RoutedCommand AddToStoryboardCommand {
            get {
                if( m_AddToStoryboardCommand == null ) {
                    m_AddToStoryboardCommand = new RoutedCommand("AddToStoryboard", typeof( PlayerCommands ));
                }
                return m_AddToStoryboardCommand;
            }
        }

        private static RoutedCommand m_PlayStoryboardCommand;
        public static RoutedCommand PlayStoryboardCommand {
            get {
                if( m_PlayStoryboardCommand == null ) {
                    m_PlayStoryboardCommand = new RoutedCommand("PlayStoryboard", typeof( PlayerCommands ));
                }
                return m_PlayStoryboardCommand;
            }
        }

        private static RoutedCommand m_ClearStoryboardCommand;
        /// <summary>
        /// ClearStoryboardCommand is separate from AddToStoryboardCommand and
        /// PlayStoryboardCommand. Each of the three needs its own CommandBinding.
        /// </summary>
        public static RoutedCommand ClearStoryboardCommand {
            get {
                if( m_ClearStoryboardCommand == null ) {
                    m_ClearStoryboardCommand = new RoutedCommand("ClearStoryboard", typeof( PlayerCommands ));
                }
                return m_ClearStoryboardCommand;
            }
        }

        #endregion
    }
}
