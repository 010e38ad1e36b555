using System.Windows.Input;

namespace Renmevik.ViewModel
{
    /// <summary>
    /// Media flow related commands
    /// </summary>
    public class MediaFlowCommands
    {
        #region Fields

        /// <summary>
        /// Media flow command that does the equivalent to pressing the record button
        /// </summary>
        private static RoutedCommand m_startFlowCommand;

        /// <summary>
        /// Media flow command that does the equivalent to pressing the stop button
        /// </summary>
        private static RoutedCommand m_stopFlowCommand;

        /// <summary>
        /// Media flow command that toggle between start / stop. Basically does the 
        /// equivalent to a record button redundancy
        /// </summary>
        private static RoutedCommand m_toggleFlowCommand;

        /// <summary>
        /// Media flow command that (should) cancels the currently flow
        /// </summary>
        private static RoutedCommand m_cancelFlowCommand;

        /// <summary>
        /// Switch the current camera source to the next one in the list
        /// </summary>
        private static RoutedCommand m_switchSourceCommand;

        #endregion

        #region Properties

        /// <summary>
        /// StartFlowCommand 
        /// </summary>
        public static RoutedCommand StartFlowCommand
        {
            // Each getter here creates its command on the first read and returns that cached
            // instance afterwards.
            get
            {
                if (m_startFlowCommand == null)
                {
                    // All names in this class keep the "Command" suffix. The owner type is this
                    // class.
                    m_startFlowCommand = new RoutedCommand("StartFlowCommand", typeof(MediaFlowCommands));
                }
                return m_startFlowCommand;
            }
        }

        /// <summary>
        /// StopFlowCommand 
        /// </summary>
        public static RoutedCommand StopFlowCommand
        {
            get
            {
                if (m_stopFlowCommand == null)
                {
                    // Start and stop are separate commands, so each handler can act without
                    // checking the current state.
                    m_stopFlowCommand = new RoutedCommand("StopFlowCommand", typeof(MediaFlowCommands));
                }
                return m_stopFlowCommand;
            }
        }

        /// <summary>
        /// ToggleFlowCommand 
        /// </summary>
        public static RoutedCommand ToggleFlowCommand
        {
            get
            {
                if (m_toggleFlowCommand == null)
                {
                    // Toggle overlaps start and stop, so its handler has to read whether a flow is
                    // running before it acts.
                    m_toggleFlowCommand = new RoutedCommand("ToggleFlowCommand", typeof(MediaFlowCommands));
                }
                return m_toggleFlowCommand;
            }
        }

        /// <summary>
        /// CancelFlowCommand 
        /// </summary>
        public static RoutedCommand CancelFlowCommand
        {
            get
            {
                if (m_cancelFlowCommand == null)
                {
                    // Cancel is distinct from stop. The difference lies in whatever handles it,
                    // not in the command itself.
                    m_cancelFlowCommand = new RoutedCommand("CancelFlowCommand", typeof(MediaFlowCommands));
                }
                return m_cancelFlowCommand;
            }
        }

        /// <summary>
        /// SwitchSourceCommand
        /// </summary>
        public static RoutedCommand SwitchSourceCommand
        {
            get
            {
                if (m_switchSourceCommand == null)
                {
                    // The command carries no index or target, so the handler chooses which source
                    // comes next.
                    m_switchSourceCommand = new RoutedCommand("SwitchSourceCommand", typeof(MediaFlowCommands));
                }
                return m_switchSourceCommand;
            }
        }

        #endregion
    }
}
