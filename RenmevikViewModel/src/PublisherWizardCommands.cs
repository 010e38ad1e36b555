using System.Windows.Input;

namespace Renmevik.ViewModel
{
    /// <summary>
    /// Defines the commands associated with the Renmevik.PublisherWizard
    /// </summary>
    public class PublisherWizardCommands
    {
        #region Fields

        /// <summary>
        /// Command to enter publish mode
        /// </summary>
        private static RoutedCommand m_publishCommand;

        /// <summary>
        /// Command to display the channel list
        /// </summary>
        private static RoutedCommand m_displayChannelListCommand;

        /// <summary>
        /// Command to display the collection list
        /// </summary>
        private static RoutedCommand m_displayCollectionListCommand;

        /// <summary>
        /// Command to display the login view
        /// </summary>
        private static RoutedCommand m_displayLoginCommand;

        /// <summary>
        /// Command to hide the current channel or collection list
        /// </summary>
        private static RoutedCommand m_hideChannelOrCollectionListCommand;

        /// <summary>
        /// Command to display the upload destination selector
        /// </summary>
        private static RoutedCommand m_displayUploadDestinationViewCommand;

        #endregion

        #region Properties

        /// <summary>
        /// PublishCommand 
        /// </summary>
        public static RoutedCommand PublishCommand
        {
            // Every getter in this class creates its command on the first read and returns the
            // same instance afterwards, like the other command classes.
            get
            {
                if (m_publishCommand == null)
                {
                    // All names in this class keep the "Command" suffix. The owner type is this
                    // class, so these commands are grouped apart from the EasyNote ones.
                    m_publishCommand = new RoutedCommand("PublishCommand", typeof(PublisherWizardCommands));
                }
                return m_publishCommand;
            }
        }

        /// <summary>
        /// DisplayChannelListCommand 
        /// </summary>
        public static RoutedCommand DisplayChannelListCommand
        {
            get
            {
                if (m_displayChannelListCommand == null)
                {
                    // Channel and collection lists each have their own display command but share
                    // one hide command below.
                    m_displayChannelListCommand = new RoutedCommand("DisplayChannelListCommand", typeof(PublisherWizardCommands));
                }
                return m_displayChannelListCommand;
            }
        }

        /// <summary>
        /// DisplayCollectionListCommand 
        /// </summary>
        public static RoutedCommand DisplayCollectionListCommand
        {
            get
            {
                if (m_displayCollectionListCommand == null)
                {
                    // Same create-once pattern as PublishCommand.
                    m_displayCollectionListCommand = new RoutedCommand("DisplayCollectionListCommand", typeof(PublisherWizardCommands));
                }
                return m_displayCollectionListCommand;
            }
        }

        /// <summary>
        /// DisplayLoginCommand
        /// </summary>
        public static RoutedCommand DisplayLoginCommand
        {
            get
            {
                if (m_displayLoginCommand == null)
                {
                    // Same create-once pattern as PublishCommand.
                    m_displayLoginCommand = new RoutedCommand("DisplayLoginCommand", typeof(PublisherWizardCommands));
                }
                return m_displayLoginCommand;
            }
        }

        /// <summary>
        /// HideChannelOrCollectionListCommand 
        /// </summary>
        public static RoutedCommand HideChannelOrCollectionListCommand
        {
            get
            {
                if (m_hideChannelOrCollectionListCommand == null)
                {
                    // One command hides whichever of the two lists is showing, so its handler has
                    // to work out which list that is.
                    m_hideChannelOrCollectionListCommand = new RoutedCommand("HideChannelOrCollectionListCommand", typeof(PublisherWizardCommands));
                }
                return m_hideChannelOrCollectionListCommand;
            }
        }

        /// <summary>
        /// DisplayUploadDestinationViewCommand
        /// </summary>
        public static RoutedCommand DisplayUploadDestinationViewCommand
        {
            get
            {
                if (m_displayUploadDestinationViewCommand == null)
                {
                    // Same create-once pattern as PublishCommand.
                    m_displayUploadDestinationViewCommand = new RoutedCommand("DisplayUploadDestinationViewCommand", typeof(PublisherWizardCommands));
                }
                return m_displayUploadDestinationViewCommand;
            }
        }

        #endregion
    }
}
