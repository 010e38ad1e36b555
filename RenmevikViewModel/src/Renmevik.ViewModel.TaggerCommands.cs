/*
 * Defines the commands for editing a list of scenes: add, delete, move up or down, present, set
 * the match thumbnail and delete the current item. Each static property creates its RoutedCommand,
 * owned by TaggerCommands, on first read and keeps it in a private static field. Handlers attach
 * through CommandBindings that must use these exact instances.
 */
using System.Windows.Input;

namespace Renmevik.ViewModel
{
    /// <summary>
    /// Commands handled by the Tagger's view model
    /// </summary>
    public class TaggerCommands {

        #region Public Properties

        private static RoutedCommand m_AddSceneCommand;
        /// <summary>
        /// The name string is "AddScene". Like the other commands here, it drops the Command suffix
        /// that the property carries.
        /// </summary>
        public static RoutedCommand AddSceneCommand {
            get {
                if( m_AddSceneCommand == null ) {
                    m_AddSceneCommand = new RoutedCommand("AddScene", typeof( TaggerCommands ));
                }
                return m_AddSceneCommand;
            }
        }

        private static RoutedCommand m_DeleteSceneCommand;
        public static RoutedCommand DeleteSceneCommand {
            get {
                if( m_DeleteSceneCommand == null ) {
                    m_DeleteSceneCommand = new RoutedCommand("DeleteScene", typeof( TaggerCommands ));
                }
                return m_DeleteSceneCommand;
            }
        }

        private static RoutedCommand m_MoveSceneUpCommand;
        /// <summary>
        /// Moving up and moving down are two instances, so each direction gets its own handler and
        /// CanExecute. For example, a command source for MoveSceneUpCommand is disabled whenever
        /// that binding's CanExecute reports false, even if moving down is still possible.
        /// </summary>
        public static RoutedCommand MoveSceneUpCommand {
            get {
                if( m_MoveSceneUpCommand == null ) {
                    m_MoveSceneUpCommand = new RoutedCommand("MoveSceneUp", typeof( TaggerCommands ));
                }
                return m_MoveSceneUpCommand;
            }
        }

        private static RoutedCommand m_MoveSceneDownCommand;
        public static RoutedCommand MoveSceneDownCommand {
            get {
                if( m_MoveSceneDownCommand == null ) {
                    m_MoveSceneDownCommand = new RoutedCommand("MoveSceneDown", typeof( TaggerCommands ));
                }
                return m_MoveSceneDownCommand;
            }
        }

        private static RoutedCommand m_PresenteSceneCommand;
        /// <summary>
        /// The property and the name string both use the spelling PresenteScene. Code must read the
        /// property by exactly that name.
        /// </summary>
        public static RoutedCommand PresenteSceneCommand {
            get {
                if( m_PresenteSceneCommand == null ) {
                    m_PresenteSceneCommand = new RoutedCommand("PresenteScene", typeof( TaggerCommands ));
                }
                return m_PresenteSceneCommand;
            }
        }

        private static RoutedCommand m_SetMatchThumbnailCommand;
        public static RoutedCommand SetMatchThumbnailCommand {
            get {
                if( m_SetMatchThumbnailCommand == null ) {
                    m_SetMatchThumbnailCommand = new RoutedCommand("SetMatchThumbnail", typeof( TaggerCommands ));
                }
                return m_SetMatchThumbnailCommand;
            }
        }

        private static RoutedCommand m_DeleteCurrentItemCommand;
        /// <summary>
        /// DeleteCurrentItemCommand is a different instance from DeleteSceneCommand, so binding one
        /// does not make the other executable.
        /// </summary>
        public static RoutedCommand DeleteCurrentItemCommand {
            get {
                if( m_DeleteCurrentItemCommand == null ) {
                    m_DeleteCurrentItemCommand = new RoutedCommand("DeleteCurrentItem", typeof( TaggerCommands ));
                }
                return m_DeleteCurrentItemCommand;
            }
        }
        #endregion
    }
}
