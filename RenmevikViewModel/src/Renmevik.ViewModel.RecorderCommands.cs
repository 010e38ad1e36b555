/*
 * Provides the recording commands: start, stop, toggle, cancel and switch camera. Each is a static
 * property that creates its RoutedCommand, owned by RecorderCommands, on first read and then
 * returns the cached instance. Executing one raises routed events that a CommandBinding for the
 * same instance handles, and the class itself holds no recording state.
 */
using System.Windows.Input;

namespace Renmevik.ViewModel
{
    /// <summary>
    /// Commands handled by the recorder view model
    /// </summary>
    public class RecorderCommands
    {

        #region Public Properties

        private static RoutedCommand m_StartRecordCommand;
        public static RoutedCommand StartRecordCommand {
            get {
                if( m_StartRecordCommand == null ) {
                    m_StartRecordCommand = new RoutedCommand("StartRecordCommand", typeof( RecorderCommands ));
                }
                return m_StartRecordCommand;
            }
        }

        private static RoutedCommand m_StopRecordCommand;
        public static RoutedCommand StopRecordCommand {
            get {
                if( m_StopRecordCommand == null ) {
                    m_StopRecordCommand = new RoutedCommand("StopRecordCommand", typeof( RecorderCommands ));
                }
                return m_StopRecordCommand;
            }
        }

        private static RoutedCommand m_ToggleRecordCommand;
        /// <summary>
        /// ToggleRecordCommand is a third instance beside StartRecordCommand and StopRecordCommand.
        /// A binding for Start or Stop does not handle it, so it needs its own CommandBinding.
        /// </summary>
        public static RoutedCommand ToggleRecordCommand {
            get {
                if( m_ToggleRecordCommand == null ) {
                    m_ToggleRecordCommand = new RoutedCommand("ToggleRecordCommand", typeof( RecorderCommands ));
                }
                return m_ToggleRecordCommand;
            }
        }

        private static RoutedCommand m_CancelRecordCommand;
        public static RoutedCommand CancelRecordCommand {
            get {
                if( m_CancelRecordCommand == null ) {
                    m_CancelRecordCommand = new RoutedCommand("CancelRecordCommand", typeof( RecorderCommands ));
                }
                return m_CancelRecordCommand;
            }
        }

        private static RoutedCommand m_SwitchCameraCommand;
        /// <summary>
        /// The command object carries no camera choice. Any target camera has to arrive as the
        /// CommandParameter or live in the handler.
        /// </summary>
        public static RoutedCommand SwitchCameraCommand {
            get {
                if( m_SwitchCameraCommand == null ) {
                    m_SwitchCameraCommand = new RoutedCommand("SwitchCameraCommand", typeof( RecorderCommands ));
                }
                return m_SwitchCameraCommand;
            }
        }

        #endregion

    }
}
