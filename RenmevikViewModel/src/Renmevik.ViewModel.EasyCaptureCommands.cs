/*
 * Holds the routed commands shared by views and view models across the pages. Each command is a
 * static property that builds its RoutedCommand on first read and keeps it in a private static
 * field. A RoutedCommand has no logic of its own. Executing it raises routed events from the
 * command target up the element tree, and an element with a CommandBinding for that same instance
 * runs the handler and answers CanExecute. Every reader must go through the property so that
 * sources and bindings hold one object. The getters share no state; each field is touched only by
 * its own property.
 */
using System.Windows.Input;

namespace Renmevik.ViewModel
{
    /// <summary>
    /// Commands handled by the easycapture view model across pages
    /// </summary>
    public class EasyCaptureCommands {

        #region Public Properties


        /// <summary>
        /// The first read creates the command. Every later read returns the object stored in
        /// m_SwitchNavigationRootCommand, so the button that raises it and the CommandBinding that
        /// handles it refer to one instance.
        /// </summary>
        public static RoutedCommand SwitchNavigationRootCommand
        {
            get {
                // The static field starts as null, so this test is true only on the first read.
                // Nothing in this class sets the field back to null once it is assigned.
                if( m_SwitchNavigationRootCommand == null ) {
                    // The string becomes the command's Name and typeof(EasyCaptureCommands) its
                    // OwnerType. Lookup of a CommandBinding goes by the instance, not by either
                    // value.
                    m_SwitchNavigationRootCommand = new RoutedCommand("SwitchNavigationRootCommand", typeof( EasyCaptureCommands ));
                }
                return m_SwitchNavigationRootCommand;
                }
        }
        /// <summary>
        /// The field is declared after the property that uses it, which C# allows for fields. Its
        /// default null is the value the getter tests for.
        /// </summary>
        private static RoutedCommand m_SwitchNavigationRootCommand;

        private static RoutedCommand m_NavigateByAllVideosCommand;
        /// <summary>
        /// First of five navigate-by commands: all videos, collections, favorites, subscriptions
        /// and branded channel. Each is a separate instance, so a CommandBinding for one never
        /// catches the execution of another.
        /// </summary>
        public static RoutedCommand NavigateByAllVideosCommand {
            get {
                if( m_NavigateByAllVideosCommand == null ) {
                    m_NavigateByAllVideosCommand = new RoutedCommand("NavigateByAllVideosCommand", typeof( EasyCaptureCommands ));
                }
                return m_NavigateByAllVideosCommand;
            }
        }

        private static RoutedCommand m_NavigateByCollectionsCommand;
        /// <summary>
        /// Two RoutedCommand objects built with the same name and owner type are still different
        /// commands to the routing system. Caching the object here is what lets every reader of
        /// NavigateByCollectionsCommand reach the same handler.
        /// </summary>
        public static RoutedCommand NavigateByCollectionsCommand {
            get {
                if( m_NavigateByCollectionsCommand == null ) {
                    m_NavigateByCollectionsCommand = new RoutedCommand("NavigateByCollectionsCommand", typeof( EasyCaptureCommands ));
                }
                return m_NavigateByCollectionsCommand;
            }
        }

        private static RoutedCommand m_NavigateByFavoritesCommand;
        /// <summary>
        /// If no element along the route has a CommandBinding for this instance, CanExecute reports
        /// false. Command sources such as buttons bound to it are then disabled.
        /// </summary>
        public static RoutedCommand NavigateByFavoritesCommand {
            get {
                if( m_NavigateByFavoritesCommand == null ) {
                    m_NavigateByFavoritesCommand = new RoutedCommand("NavigateByFavoritesCommand", typeof( EasyCaptureCommands ));
                }
                return m_NavigateByFavoritesCommand;
            }
        }

        private static RoutedCommand m_NavigateBySubscriptionsCommand;
        /// <summary>
        /// This command is distinct from ShowSubscriptionContentCommand and
        /// LeaveSubscriptionContentCommand further down, which are separate instances with bindings
        /// of their own.
        /// </summary>
        public static RoutedCommand NavigateBySubscriptionsCommand {
            get {
                if( m_NavigateBySubscriptionsCommand == null ) {
                    m_NavigateBySubscriptionsCommand = new RoutedCommand("NavigateBySubscriptionsCommand", typeof( EasyCaptureCommands ));

                }
                return m_NavigateBySubscriptionsCommand;
            }
        }

        private static RoutedCommand m_NavigateByBrandedChannelCommand;
        /// <summary>
        /// Last of the navigate-by set. ShowBrandedChannelContentCommand below is a different
        /// command with its own name string.
        /// </summary>
        public static RoutedCommand NavigateByBrandedChannelCommand {
            get {
                if( m_NavigateByBrandedChannelCommand == null ) {
                    m_NavigateByBrandedChannelCommand = new RoutedCommand("NavigateByBrandedChannelCommand", typeof( EasyCaptureCommands ));
                }
                return m_NavigateByBrandedChannelCommand;
            }
        }

        private static RoutedCommand m_ToggleFlyOutCommand;
        /// <summary>
        /// One command serves both directions. A RoutedCommand keeps no open or closed state, so
        /// whatever flips the fly-out has to track that state in its Executed handler.
        /// </summary>
        public static RoutedCommand ToggleFlyOutCommand {
            get {
                if( m_ToggleFlyOutCommand == null ) {
                    m_ToggleFlyOutCommand = new RoutedCommand("ToggleFlyOutCommand", typeof( EasyCaptureCommands ));
                }
                return m_ToggleFlyOutCommand;
            }
        }

        private static RoutedCommand m_EnterLiveRecorderModeCommand;
        /// <summary>
        /// The Enter and Leave commands come in separate pairs below: live recorder, tagger, match
        /// hub, publish, share, settings, introduction, split screen, move to collection and manage
        /// cloud. A handler bound to an Enter instance receives nothing when the matching Leave
        /// instance is executed, so each side needs its own binding.
        /// </summary>
        public static RoutedCommand EnterLiveRecorderModeCommand {
            get {
                if( m_EnterLiveRecorderModeCommand == null ) {
                    m_EnterLiveRecorderModeCommand = new RoutedCommand("EnterLiveRecorderModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterLiveRecorderModeCommand;
            }
        }

        private static RoutedCommand m_LeaveLiveRecorderModeCommand;
        public static RoutedCommand LeaveLiveRecorderModeCommand {
            get {
                if( m_LeaveLiveRecorderModeCommand == null ) {
                    m_LeaveLiveRecorderModeCommand = new RoutedCommand("LeaveLiveRecorderModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveLiveRecorderModeCommand;
            }
        }

        private static RoutedCommand m_EnterTaggerModeCommand;
        /// <summary>
        /// EnterTaggerModeCommand and EnterTaggerModeWithPlaylistCommand are two instances. A view
        /// that offers both ways into the tagger needs a CommandBinding for each.
        /// </summary>
        public static RoutedCommand EnterTaggerModeCommand {
            get {
                if( m_EnterTaggerModeCommand == null ) {
                    m_EnterTaggerModeCommand = new RoutedCommand("EnterTaggerModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterTaggerModeCommand;
            }
        }

        private static RoutedCommand m_LeaveTaggerModeCommand;
        public static RoutedCommand LeaveTaggerModeCommand {
            get {
                if( m_LeaveTaggerModeCommand == null ) {
                    m_LeaveTaggerModeCommand = new RoutedCommand("LeaveTaggerModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveTaggerModeCommand;
            }
        }

        private static RoutedCommand m_EnterTaggerModeWithPlaylistCommand;
        public static RoutedCommand EnterTaggerModeWithPlaylistCommand {
            get {
                if( m_EnterTaggerModeWithPlaylistCommand == null ) {
                    m_EnterTaggerModeWithPlaylistCommand = new RoutedCommand("EnterTaggerModeWithPlaylistCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterTaggerModeWithPlaylistCommand;
            }
        }

        private static RoutedCommand m_EnterMatchHubModeCommand;
        /// <summary>
        /// Like the rest, this command is routed twice. PreviewExecuted tunnels down to the target,
        /// then Executed bubbles up through its ancestors, and routing stops at the first handler
        /// that marks the event handled.
        /// </summary>
        public static RoutedCommand EnterMatchHubModeCommand {
            get {
                if( m_EnterMatchHubModeCommand == null ) {
                    m_EnterMatchHubModeCommand = new RoutedCommand("EnterMatchHubModeModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterMatchHubModeCommand;
            }
        }

        private static RoutedCommand m_LeaveMatchHubModeCommand;
        public static RoutedCommand LeaveMatchHubModeCommand {
            get {
                if( m_LeaveMatchHubModeCommand == null ) {
                    m_LeaveMatchHubModeCommand = new RoutedCommand("LeaveMatchHubModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveMatchHubModeCommand;
            }
        }

        private static RoutedCommand m_EnterPublishModeCommand;
        /// <summary>
        /// The instance is created lazily, so loading this class allocates no command until some
        /// view or handler reads the property.
        /// </summary>
        public static RoutedCommand EnterPublishModeCommand {
            get {
                if( m_EnterPublishModeCommand == null ) {
                    m_EnterPublishModeCommand = new RoutedCommand("EnterPublishModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterPublishModeCommand;
            }
        }

        private static RoutedCommand m_LeavePublishModeCommand;
        public static RoutedCommand LeavePublishModeCommand {
            get {
                if( m_LeavePublishModeCommand == null ) {
                    m_LeavePublishModeCommand = new RoutedCommand("LeavePublishModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeavePublishModeCommand;
            }
        }

        private static RoutedCommand m_EnterShareModeCommand;
        /// <summary>
        /// This constructor attaches no input gestures, unlike the RoutedUICommand overloads, so
        /// InputGestures stays empty. A keyboard shortcut for sharing must come from an
        /// InputBinding set elsewhere.
        /// </summary>
        public static RoutedCommand EnterShareModeCommand {
            get {
                if( m_EnterShareModeCommand == null ) {
                    m_EnterShareModeCommand = new RoutedCommand("EnterShareModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterShareModeCommand;
            }
        }

        private static RoutedCommand m_LeaveShareModeCommand;
        public static RoutedCommand LeaveShareModeCommand {
            get {
                if( m_LeaveShareModeCommand == null ) {
                    m_LeaveShareModeCommand = new RoutedCommand("LeaveShareModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveShareModeCommand;
            }
        }

        private static RoutedCommand m_EnterSettingsModeCommand;
        /// <summary>
        /// A RoutedCommand carries no display text. The string passed here is only its Name, so any
        /// label shown for settings must come from the view.
        /// </summary>
        public static RoutedCommand EnterSettingsModeCommand {
            get {
                if( m_EnterSettingsModeCommand == null ) {
                    m_EnterSettingsModeCommand = new RoutedCommand("EnterSettingsModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterSettingsModeCommand;
            }
        }

        private static RoutedCommand m_LeaveSettingsModeCommand;
        public static RoutedCommand LeaveSettingsModeCommand {
            get {
                if( m_LeaveSettingsModeCommand == null ) {
                    m_LeaveSettingsModeCommand = new RoutedCommand("LeaveSettingsModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveSettingsModeCommand;
            }
        }

        private static RoutedCommand m_ShowLoginDialogCommand;
        /// <summary>
        /// This command has the same owner type as every other command here. OwnerType alone
        /// therefore cannot tell it apart from the mode commands; compare the instance or its Name.
        /// </summary>
        public static RoutedCommand ShowLoginDialogCommand {
            get {
                if( m_ShowLoginDialogCommand == null ) {
                    m_ShowLoginDialogCommand = new RoutedCommand("ShowLoginDialogCommand", typeof( EasyCaptureCommands ));
                }
                return m_ShowLoginDialogCommand;
            }
        }

        private static RoutedCommand m_EnterIntroductionModeCommand;
        public static RoutedCommand EnterIntroductionModeCommand {
            get {
                if( m_EnterIntroductionModeCommand == null ) {
                    m_EnterIntroductionModeCommand = new RoutedCommand("EnterIntroductionModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterIntroductionModeCommand;
            }
        }

        private static RoutedCommand m_ShowLimitedAccessCommand;
        /// <summary>
        /// It sits between EnterIntroductionModeCommand and LeaveIntroductionModeCommand in the
        /// file but is an unrelated instance. The order of declaration has no effect on routing.
        /// </summary>
        public static RoutedCommand ShowLimitedAccessCommand {
            get {
                if( m_ShowLimitedAccessCommand == null ) {
                    m_ShowLimitedAccessCommand = new RoutedCommand("ShowLimitedAccessCommand", typeof( EasyCaptureCommands ));
                }
                return m_ShowLimitedAccessCommand;
            }
        }

        private static RoutedCommand m_LeaveIntroductionModeCommand;
        public static RoutedCommand LeaveIntroductionModeCommand {
            get {
                if( m_LeaveIntroductionModeCommand == null ) {
                    m_LeaveIntroductionModeCommand = new RoutedCommand("LeaveIntroductionModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveIntroductionModeCommand;
            }
        }

        private static RoutedCommand m_EnterSplitScreenModeCommand;
        public static RoutedCommand EnterSplitScreenModeCommand {
            get {
                if( m_EnterSplitScreenModeCommand == null ) {
                    m_EnterSplitScreenModeCommand = new RoutedCommand("EnterSplitScreenModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterSplitScreenModeCommand;
            }
        }

        private static RoutedCommand m_LeaveSplitScreenModeCommand;
        public static RoutedCommand LeaveSplitScreenModeCommand {
            get {
                if( m_LeaveSplitScreenModeCommand == null ) {
                    m_LeaveSplitScreenModeCommand = new RoutedCommand("LeaveSplitScreenModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveSplitScreenModeCommand;
            }
        }

        private static RoutedCommand m_EnterOrganizerModeCommand;
        public static RoutedCommand EnterOrganizerModeCommand {
            get {
                if( m_EnterOrganizerModeCommand == null ) {
                    m_EnterOrganizerModeCommand = new RoutedCommand("EnterOrganizerModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterOrganizerModeCommand;
            }
        }

        private static RoutedCommand m_EnterMoveToCollectionModeCommand;
        public static RoutedCommand EnterMoveToCollectionModeCommand {
            get {
                if( m_EnterMoveToCollectionModeCommand == null ) {
                    m_EnterMoveToCollectionModeCommand = new RoutedCommand("EnterMoveToCollectionModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterMoveToCollectionModeCommand;
            }
        }

        private static RoutedCommand m_LeaveMoveToCollectionModeCommand;
        public static RoutedCommand LeaveMoveToCollectionModeCommand {
            get {
                if( m_LeaveMoveToCollectionModeCommand == null ) {
                    m_LeaveMoveToCollectionModeCommand = new RoutedCommand("LeaveMoveToCollectionModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveMoveToCollectionModeCommand;
            }
        }

        private static RoutedCommand m_EditCollectionCommand;
        /// <summary>
        /// A CommandParameter set on the source travels with the routed event and reaches the
        /// handler as ExecutedRoutedEventArgs.Parameter. One instance can therefore act on
        /// whichever collection the source names.
        /// </summary>
        public static RoutedCommand EditCollectionCommand {
            get {
                if( m_EditCollectionCommand == null ) {
                    m_EditCollectionCommand = new RoutedCommand("EditCollectionCommand", typeof( EasyCaptureCommands ));
                }
                return m_EditCollectionCommand;
            }
        }

        private static RoutedCommand m_DeleteCollectionCommand;
        /// <summary>
        /// The handler gets the parameter the same way as for EditCollectionCommand. When the
        /// source sets no CommandParameter, that value is null.
        /// </summary>
        public static RoutedCommand DeleteCollectionCommand {
            get {
                if( m_DeleteCollectionCommand == null ) {
                    m_DeleteCollectionCommand = new RoutedCommand("DeleteCollectionCommand", typeof( EasyCaptureCommands ));
                }
                return m_DeleteCollectionCommand;
            }
        }

        private static RoutedCommand m_EnterManageCloudModeCommand;
        public static RoutedCommand EnterManageCloudModeCommand {
            get {
                if( m_EnterManageCloudModeCommand == null ) {
                    m_EnterManageCloudModeCommand = new RoutedCommand("EnterManageCloudModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_EnterManageCloudModeCommand;
            }
        }

        private static RoutedCommand m_ShowAttachmentCommand;
        /// <summary>
        /// ShowAttachmentCommand sits between the two manage-cloud commands but has its own field
        /// and its own name string.
        /// </summary>
        public static RoutedCommand ShowAttachmentCommand {
            get {
                if( m_ShowAttachmentCommand == null ) {
                    m_ShowAttachmentCommand = new RoutedCommand("ShowAttachmentCommand", typeof( EasyCaptureCommands ));
                }
                return m_ShowAttachmentCommand;
            }
        }

        private static RoutedCommand m_LeaveManageCloudModeCommand;
        public static RoutedCommand LeaveManageCloudModeCommand {
            get {
                if( m_LeaveManageCloudModeCommand == null ) {
                    m_LeaveManageCloudModeCommand = new RoutedCommand("LeaveManageCloudModeCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveManageCloudModeCommand;
            }
        }

        private static RoutedCommand m_ShowCollectionContentCommand;
        /// <summary>
        /// This command pairs by name with LeaveCollectionContentCommand. The subscription commands
        /// that follow use the same Show and Leave naming.
        /// </summary>
        public static RoutedCommand ShowCollectionContentCommand {
            get {
                if( m_ShowCollectionContentCommand == null ) {
                    m_ShowCollectionContentCommand = new RoutedCommand("ShowCollectionContentCommand", typeof( EasyCaptureCommands ));
                }
                return m_ShowCollectionContentCommand;
            }
        }

        private static RoutedCommand m_LeaveCollectionContentCommand;
        public static RoutedCommand LeaveCollectionContentCommand {
            get {
                if( m_LeaveCollectionContentCommand == null ) {
                    m_LeaveCollectionContentCommand = new RoutedCommand("LeaveCollectionContentCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveCollectionContentCommand;
            }
        }

        private static RoutedCommand m_ShowSubscriptionContentCommand;
        public static RoutedCommand ShowSubscriptionContentCommand {
            get {
                if( m_ShowSubscriptionContentCommand == null ) {
                    m_ShowSubscriptionContentCommand = new RoutedCommand("ShowSubscriptionContentCommand", typeof( EasyCaptureCommands ));
                }
                return m_ShowSubscriptionContentCommand;
            }
        }

        private static RoutedCommand m_LeaveSubscriptionContentCommand;
        public static RoutedCommand LeaveSubscriptionContentCommand {
            get {
                if( m_LeaveSubscriptionContentCommand == null ) {
                    m_LeaveSubscriptionContentCommand = new RoutedCommand("LeaveSubscriptionContentCommand", typeof( EasyCaptureCommands ));
                }
                return m_LeaveSubscriptionContentCommand;
            }
        }

        private static RoutedCommand m_ShowBrandedChannelContentCommand;
        public static RoutedCommand ShowBrandedChannelContentCommand {
            get {
                if( m_ShowBrandedChannelContentCommand == null ) {
                    m_ShowBrandedChannelContentCommand = new RoutedCommand("ShowBrandedChannelContentCommand", typeof( EasyCaptureCommands ));
                }
                return m_ShowBrandedChannelContentCommand;
            }
        }
 


        private static RoutedCommand m_NavigateForwardCommand;
        /// <summary>
        /// This name string is "NavigateForward", without the Command suffix used above. The
        /// command is still a different instance from the framework's built-in
        /// NavigationCommands.BrowseForward.
        /// </summary>
        public static RoutedCommand NavigateForwardCommand {
            get {
                if( m_NavigateForwardCommand == null ) {
                    m_NavigateForwardCommand = new RoutedCommand("NavigateForward", typeof( EasyCaptureCommands ));
                }
                return m_NavigateForwardCommand;
            }
        }

        private static RoutedCommand m_NavigateBackCommand;
        /// <summary>
        /// The name is only a label, so changing the string leaves existing CommandBindings for
        /// NavigateBackCommand working. Renaming the property breaks any code or XAML that reads
        /// it.
        /// </summary>
        public static RoutedCommand NavigateBackCommand {
            get {
                if( m_NavigateBackCommand == null ) {
                    m_NavigateBackCommand = new RoutedCommand("NavigateBack", typeof( EasyCaptureCommands ));
                }
                return m_NavigateBackCommand;
            }
        }

        private static RoutedCommand m_NavigateRootCommand;
        /// <summary>
        /// This is not the same command as SwitchNavigationRootCommand at the top of the class.
        /// Each has its own field, name and bindings.
        /// </summary>
        public static RoutedCommand NavigateRootCommand {
            get {
                if( m_NavigateRootCommand == null ) {
                    m_NavigateRootCommand = new RoutedCommand("NavigateRoot", typeof( EasyCaptureCommands ));
                }
                return m_NavigateRootCommand;
            }
        }

        #endregion


    }
}
