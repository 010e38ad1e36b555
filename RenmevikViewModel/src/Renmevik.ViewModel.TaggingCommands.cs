/*
 * Exposes a single routed command, CreateEventCommand, named "CreateEvent" and owned by
 * TaggingCommands, which is created on the first read of its static property and returned from the
 * cache on every later read.
 */
using System.Windows.Input;

namespace Renmevik.ViewModel
{
    /// <summary>
    /// Commands handled by the tagging viewmodel
    /// </summary>
    public class TaggingCommands
    {

        #region Public Properties

        private static RoutedCommand m_CreateEventCommand;
        public static RoutedCommand CreateEventCommand {
            get {
                if( m_CreateEventCommand == null ) {
                    m_CreateEventCommand = new RoutedCommand("CreateEvent", typeof( TaggingCommands ));
                }
                return m_CreateEventCommand;
            }
        }

        #endregion

    }
}
