/*
 * Supplies three WPF routed commands for a flyout menu: show, hide and toggle. Each command is
 * created on the first read of its property and cached in a static field, so every later read
 * returns that same object.
 */
using System.Windows.Input;

namespace Renmevik.ViewModel
{
    /// <summary>
    /// Define a set of routed UI commands
    /// </summary>
    public class ApplicationCommands
    {
        #region Fields
        /// <summary>
        /// Stays null until ShowFlyoutMenuCommand is first read, then holds the one shared
        /// instance.
        /// </summary>
        private static RoutedCommand m_ShowFlyoutMenuCommand;
        private static RoutedCommand m_HideFlyoutMenuCommand;
        private static RoutedCommand m_ToggleFlyoutMenuCommand;
        #endregion

        #region Properties

        /// <summary>
        /// ShowFlyoutMenuCommand 
        /// </summary>
        public static RoutedCommand ShowFlyoutMenuCommand
        {
            get
            {
                // The null check builds the command only once, so command bindings and the
                // controls that invoke the command refer to the same object.
                if (m_ShowFlyoutMenuCommand == null)
                {
                    // The name and the owner type identify the command.
                    m_ShowFlyoutMenuCommand = new RoutedCommand("ShowFlyoutMenu", typeof(ApplicationCommands));
                }
                return m_ShowFlyoutMenuCommand;
            }
        }
        /// <summary>
        /// HideFlyoutMenuCommand 
        /// </summary>
        public static RoutedCommand HideFlyoutMenuCommand
        {
            get
            {
                if (m_HideFlyoutMenuCommand == null)
                {
                    m_HideFlyoutMenuCommand = new RoutedCommand("HideFlyoutMenu", typeof(ApplicationCommands));
                }
                return m_HideFlyoutMenuCommand;
            }
        }

        /// <summary>
        /// ToggleFlyoutMenuCommand 
        /// </summary>
        public static RoutedCommand ToggleFlyoutMenuCommand
        {
            get
            {
                if (m_ToggleFlyoutMenuCommand == null)
                {
                    // Toggle is a separate instance from show and hide, so handlers must bind it
                    // on its own.
                    m_ToggleFlyoutMenuCommand = new RoutedCommand("ToggleFlyoutMenu", typeof(ApplicationCommands));
                }
                return m_ToggleFlyoutMenuCommand;
            }
        }
        #endregion
    }
}
